// Several view model files were written against their project's global usings.
global using Core.Binding.Core;
global using Core.Container;
global using Core.Tools.Application.Instrumentation.Log;
global using Core.Tools.Extensions;
global using Core.Tools.NotifyPropertyChanged;
global using Mobile.Domain.Application.Configuration;
global using Mobile.Domain.Chart;
global using Mobile.LocalizedStrings;
global using Mobile.ViewModels.Base;
global using Mobile.ViewModels.Chart.Context;
global using Mobile.ViewModels.Commands;
global using Mobile.ViewModels.Commands.Navigation;
global using Mobile.ViewModels.Dialogs;
global using Mobile.ViewModels.Instrumentation.Collections;
global using Mobile.ViewModels.Services.Navigation;
