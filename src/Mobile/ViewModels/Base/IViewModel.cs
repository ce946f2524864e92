/*
 * Marks a view model as able to raise property changes and be disposed.
 */
using System;
using Core.Tools.NotifyPropertyChanged;

namespace Mobile.ViewModels.Base;

public interface IViewModel : IRaisePropertyChanged, IDisposable
{
}
