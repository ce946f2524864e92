/*
 * Wraps an observable collection in a UIThreadCollection through fluent extension syntax.
 */
using System.Collections.ObjectModel;

namespace Mobile.ViewModels.Instrumentation.Collections;

public static class UIThreadCollectionExtensions
{
    public static UIThreadCollection<T> AsUIThreadCollection<T>(this ObservableCollection<T> source)
    {
        return new UIThreadCollection<T>(source);
    }
}
