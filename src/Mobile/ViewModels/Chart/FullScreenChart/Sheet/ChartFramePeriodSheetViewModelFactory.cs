/*
 * Builds a period sheet for one chart from the per-chart contexts passed to Create and the
 * services injected once into the factory. The factory keeps no state beyond those services, so
 * each Create call stands alone. The sheet then joins the favourite periods with a footer, sorts
 * them with the shared comparer, and builds its item view models through the two item factories.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet
{
	using AlgoModel.Chart;
	using Core.Container;
	using Domain.Chart;
	using Domain.Repositories.Collections.Joint;
	using Domain.Repositories.Collections.Sorting;
	using Instrumentation.Collections;

	/// <summary>
	/// Gathers the shared services so callers only supply the per-chart contexts.
	/// </summary>
	[Export(InstanceKind.PerDependency, typeof(IChartFramePeriodSheetViewModelFactory))]
	public sealed class ChartFramePeriodSheetViewModelFactory : IChartFramePeriodSheetViewModelFactory
	{
		/// <summary>
		/// The container makes a new factory per resolve; the services given here are kept as they
		/// are and handed to every sheet this factory creates.
		/// </summary>
		public ChartFramePeriodSheetViewModelFactory(
			IViewModelCollectionFactory viewModelCollectionFactory,
			IFavoriteChartFramePeriodPersistenceService favoriteChartFramePeriodPersistenceService,
			IJointRepositoryItemsCollectionFactory jointRepositoryItemsCollectionFactory,
			IFavoriteChartFramePeriodViewModelFactory favoriteChartFramePeriodViewModelFactory,
			IChartFramePeriodFooterViewModelFactory chartFramePeriodFooterViewModelFactory,
			IChartFramePeriodItemComparer chartFramePeriodItemComparer)
		{
			_viewModelCollectionFactory = viewModelCollectionFactory;
			_favoriteChartFramePeriodPersistenceService = favoriteChartFramePeriodPersistenceService;
			_jointRepositoryItemsCollectionFactory = jointRepositoryItemsCollectionFactory;
			_favoriteChartFramePeriodViewModelFactory = favoriteChartFramePeriodViewModelFactory;
			_chartFramePeriodFooterViewModelFactory = chartFramePeriodFooterViewModelFactory;
			_chartFramePeriodItemComparer = chartFramePeriodItemComparer;
		}

		/// <summary>
		/// Each call builds a new sheet with its own joint collection and footer; the caller must
		/// dispose it.
		/// </summary>
		public IChartFramePeriodSheetViewModel Create(
			IThreadSafeChartContext threadSafeChartContext,
			IChartFramePeriodContext chartFramePeriodContext,
			IChartJsonContext chartJsonContext)
		{
			// All sheets made by this factory read the same favourites persistence service, so
			// they list the same periods; only the contexts passed to Create differ between them.
			return new ChartFramePeriodSheetViewModel(
				threadSafeChartContext,
				chartFramePeriodContext,
				chartJsonContext,
				_viewModelCollectionFactory,
				_favoriteChartFramePeriodPersistenceService,
				_jointRepositoryItemsCollectionFactory,
				_favoriteChartFramePeriodViewModelFactory,
				_chartFramePeriodFooterViewModelFactory,
				_chartFramePeriodItemComparer);
		}
		
		/// <summary>
		/// Kept only to be passed along; the factory never calls these services itself.
		/// </summary>
		private readonly IChartFramePeriodFooterViewModelFactory _chartFramePeriodFooterViewModelFactory;
		private readonly IChartFramePeriodItemComparer _chartFramePeriodItemComparer;
		private readonly IFavoriteChartFramePeriodPersistenceService _favoriteChartFramePeriodPersistenceService;
		private readonly IFavoriteChartFramePeriodViewModelFactory _favoriteChartFramePeriodViewModelFactory;
		private readonly IJointRepositoryItemsCollectionFactory _jointRepositoryItemsCollectionFactory;
		private readonly IViewModelCollectionFactory _viewModelCollectionFactory;
	}
}
