using Core.Tools.NotifyPropertyChanged;

namespace Core.Tools.Threading.SafeFields;

public static class ThreadSafeFieldExtensions
{
    /// <summary>
    /// A field of the owner that any thread may read and write; see IThreadSafeField.
    /// </summary>
    public static IThreadSafeField<T> CreateThreadSafeField<T>(this IRaisePropertyChanged owner, T initialValue)
    {
        return ThreadSafeFields.CreateMutable(owner, initialValue);
    }
}
