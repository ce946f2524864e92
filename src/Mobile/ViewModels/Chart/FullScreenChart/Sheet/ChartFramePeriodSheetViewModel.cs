/*
 * Builds the sheet of favourite chart periods. The persisted favourites are joined with one
 * placeholder object for the footer, and a sorted view turns each item into a view model.
 * ChartFramePeriod items become favourite entries and anything else becomes the footer, while the
 * comparer keeps entries in period order with the footer last. The initial selection is the first
 * favourite that reports itself selected, and the view reaches the UI as a UI-thread collection.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

using System;
using System.Linq;
using AlgoModel.Chart;
using Base;
using Domain.Chart;
using Domain.ChartFrames;
using Domain.Repositories.Collections;
using Domain.Repositories.Collections.Joint;
using Domain.Repositories.Collections.Sorting;
using Instrumentation.Collections;
using Core.Tools.Threading.SafeFields;
using Core.Tools.NotifyPropertyChanged;

public sealed class ChartFramePeriodSheetViewModel : ViewModel, IChartFramePeriodSheetViewModel
{
	#region Construction and Destruction

	public ChartFramePeriodSheetViewModel(
		IThreadSafeChartContext threadSafeChartContext,
		IChartFramePeriodContext chartFramePeriodContext,
		IChartJsonContext chartJsonContext,
		IViewModelCollectionFactory viewModelCollectionFactory,
		IFavoriteChartFramePeriodPersistenceService favoriteChartFramePeriodPersistenceService,
		IJointRepositoryItemsCollectionFactory jointRepositoryItemsCollectionFactory,
		IFavoriteChartFramePeriodViewModelFactory favoriteChartFramePeriodViewModelFactory,
		IChartFramePeriodFooterViewModelFactory chartFramePeriodFooterViewModelFactory,
		IChartFramePeriodItemComparer chartFramePeriodItemComparer)
	{
		// The single plain Object is not a ChartFramePeriod, so the mapping below turns it into
		// the footer; each extra object here would add another footer.
		_jointCollection = jointRepositoryItemsCollectionFactory.Create<Object>(
			favoriteChartFramePeriodPersistenceService.Items,
			new RepositoryItemsCollection<Object>(
				new[]
				{
					// footers
					new Object()
				}));

		var itemsView = viewModelCollectionFactory.CreateSorted(
			_jointCollection,
			item =>
			{
				if (item is ChartFramePeriod chartFramePeriod)
				{
					return favoriteChartFramePeriodViewModelFactory.Create(chartFramePeriod, threadSafeChartContext, chartFramePeriodContext);
				}
				else
				{
					return chartFramePeriodFooterViewModelFactory.Create(
						threadSafeChartContext,
						chartFramePeriodContext,
						chartJsonContext);
				}
			},
			chartFramePeriodItemComparer);
		// Stays null when no favourite matches the context's current period.
		_selectedItemViewModelField = this.CreateThreadSafeField<IViewModel>(
			itemsView.OfType<IFavoriteChartFramePeriodViewModel>().FirstOrDefault(i => i.IsSelected));

		Items = itemsView.AsUIThreadCollection();
	}
	
	#region Public properties

	public UIThreadCollection<IChartFramePeriodViewModelBase> Items { get; } 

	public IViewModel? SelectedItem
	{
		get => _selectedItemViewModelField.Get();
		set => _selectedItemViewModelField.Set(value);
	}
	
	#endregion
	
	/// <summary>
	/// The UI collection is disposed before the joint collection it was built from.
	/// </summary>
	public override void Dispose()
	{
		Items.Dispose();
		_selectedItemViewModelField.Dispose();
		_jointCollection.Dispose();
		base.Dispose();
	}
	#endregion

	#region Private fields

	private readonly IJointRepositoryItemsCollection<Object> _jointCollection;
	private readonly IThreadSafeField<IViewModel?> _selectedItemViewModelField;
	
	#endregion
}
