using System;

namespace Mobile.ViewModels.Dialogs;

public interface IDialogPostponeService
{
    /// <summary>
    /// Dialogs wait until every returned object is disposed.
    /// </summary>
    IDisposable PostponeDialogs();
}
