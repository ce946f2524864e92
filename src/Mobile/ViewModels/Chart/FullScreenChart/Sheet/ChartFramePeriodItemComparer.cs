/*
 * Orders the entries of the chart period sheet: footer buttons sink to the end, and period entries
 * are grouped by kind, then sorted by value within a kind. Compare first ranks each period's kind
 * through ToOrder. Only when both kinds match does it compare the values: by minutes for standard
 * and Heikin Ashi time frames, and by the values' own ordering for tick, range and Renko periods.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet;

using System;
using Core.Container;
using Domain.ChartFrames;
using Domain.Repositories.Collections.Sorting;
using Domain.TrendBars;

[Export(InstanceKind.PerDependency, typeof(IChartFramePeriodItemComparer))]
public sealed class ChartFramePeriodItemComparer : IChartFramePeriodItemComparer
{
	#region IComparer

	public int Compare(IChartFramePeriodViewModelBase x, IChartFramePeriodViewModelBase y)
	{
		// Any item that does not carry a period is treated as a footer, whichever side of the
		// comparison it is on.
		if (x is not IViewModelWithChartFramePeriod framePeriodViewModel1)
		{
			// Always place Buttons (footers) at the end of the list;
			return 1;
		}

		if (y is not IViewModelWithChartFramePeriod framePeriodViewModel2)
		{
			// Always place Buttons (footers) at the end of the list;
			return -1;
		}

		var chartFramePeriod1 = framePeriodViewModel1.ChartFramePeriod;
		var chartFramePeriod2 = framePeriodViewModel2.ChartFramePeriod;
		var order1 = ToOrder(chartFramePeriod1);
		var order2 = ToOrder(chartFramePeriod2);
		// Example: a tick period (order 1) against a Renko period (order 2) gives -1, so the tick
		// entry comes first whatever their values; kind outranks value.
		if (order1 != order2)
		{
			return order1.CompareTo(order2);
		}

		// Both orders are equal here, so both periods are the same kind and the casts of the
		// second period match the first's type.
		return chartFramePeriod1 switch
		{
			StandardTimeFramePeriod timeFramePeriod1 =>
				timeFramePeriod1.Value.CompareByMinutesTo(((StandardTimeFramePeriod) chartFramePeriod2).Value),

			HeikinAshiTimeFramePeriod heikinAshiTimeFramePeriod1 =>
				heikinAshiTimeFramePeriod1.Value.CompareByMinutesTo(((HeikinAshiTimeFramePeriod) chartFramePeriod2).Value),

			TickFramePeriod tickFramePeriod =>
				tickFramePeriod.Value.CompareTo(((TickFramePeriod) chartFramePeriod2).Value),

			RangeFramePeriod rangeFramePeriod =>
				rangeFramePeriod.Value.CompareTo(((RangeFramePeriod) chartFramePeriod2).Value),

			RenkoFramePeriod renkoFramePeriod1 =>
				renkoFramePeriod1.Value.CompareTo(((RenkoFramePeriod) chartFramePeriod2).Value),

			_ => 0
		};
	}
	
	private static Int32 ToOrder(ChartFramePeriod chartFramePeriod)
	{
		// Any other period type throws, so an unknown kind surfaces as InvalidOperationException
		// during sorting.
		return chartFramePeriod switch
		{
			StandardTimeFramePeriod => TimeFramePeriodOrderValue,
			HeikinAshiTimeFramePeriod => HeikinAshiTimeFramePeriodOrderValue,
			TickFramePeriod => TickFramePeriodOrderValue,
			RenkoFramePeriod => RenkoFramePeriodOrderValue,
			RangeFramePeriod => RangeFramePeriodOrderValue,
			_ => throw new InvalidOperationException($"Error while sorting chart frames {chartFramePeriod.ToNameForLogs()} ")
		};
	}
	
	#endregion

	#region Private fields

	private const Int32 TimeFramePeriodOrderValue = 0;
	private const Int32 TickFramePeriodOrderValue = 1;
	private const Int32 RenkoFramePeriodOrderValue = 2;
	private const Int32 RangeFramePeriodOrderValue = 3;
	private const Int32 HeikinAshiTimeFramePeriodOrderValue = 4;

	#endregion
}
