/*
 * Turns a title and icon into an alert message and hands it to MessageAdded listeners; one
 * exported instance serves both interfaces, so code that shows alerts and code that listens share
 * it.
 */
using System;
using Core.Container;
using Core.Tools.Extensions;

namespace Mobile.ViewModels.Chart.FullScreenChart.Alerts
{
	[Export(InstanceKind.Single, typeof(IChartAlertMessageService), typeof(IChartAlertMessageProvider))]
	public sealed class ChartAlertMessageService : IChartAlertMessageService, IChartAlertMessageProvider
	{
		/// <summary>
		/// Raised synchronously; with no subscribers the alert is dropped.
		/// </summary>
		public void ShowAlert(String title, ChartAlertMessageIcon icon)
		{
			var message = new ChartAlertMessage(title, icon);
			MessageAdded.Raise(message);
		}
		
		public event Action<IChartAlertMessage>? MessageAdded;
	}
}
