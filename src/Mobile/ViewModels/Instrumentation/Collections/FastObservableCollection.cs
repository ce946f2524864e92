using System.Collections.ObjectModel;

namespace Mobile.ViewModels.Instrumentation.Collections;

/// <summary>
/// The observable list that view models fill; views read it through AsUIThreadCollection.
/// </summary>
public class FastObservableCollection<T> : ObservableCollection<T>
{
}
