/*
 * Refreshes a list of symbols one at a time in round-robin order. A periodic main-thread timer
 * ticks every 500 ms; when no refresh is pending, it raises RefreshSymbolModel for the current
 * symbol and waits. The consumer must call TryMoveNext when finished, which moves on and lets the
 * next tick fire. Without that call the loop stays on the same symbol and raises nothing more.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Mobile.Domain.Symbols.MarketDepth;

[Export(InstanceKind.PerDependency, typeof(IRefreshMarketDepthLoop))]
public sealed class RefreshMarketDepthLoop : IRefreshMarketDepthLoop
{
    private static readonly TimeSpan Interval = TimeSpan.FromMilliseconds(500);

    private readonly List<ISymbol> _symbols = new();
    private readonly IPowerConsumingMainThreadTimer _timer;
    private int _nextIndex;
    private bool _isRefreshing;

    public RefreshMarketDepthLoop(IPowerConsumingMainThreadTimerFactory timerFactory)
    {
        _timer = timerFactory.Create(ScheduleMode.Periodic);
        _timer.Interval = Interval;
        _timer.Tick += OnTick;
        _timer.Start();
    }

    public event Action<ISymbol> RefreshSymbolModel;

    public void AddSymbol(ISymbol symbol)
    {
        _symbols.Add(symbol);
    }

    public void RemoveSymbol(ISymbol symbol)
    {
        _symbols.Remove(symbol);
    }

    public void Clear()
    {
        _symbols.Clear();
        _nextIndex = 0;
        _isRefreshing = false;
    }

    public void TryMoveNext()
    {
        _isRefreshing = false;
        _nextIndex++;
    }

    public void Dispose()
    {
        _timer.Dispose();
    }

    private void OnTick()
    {
        if (_isRefreshing || _symbols.Count == 0)
        {
            return;
        }

        // The modulo wraps the index and keeps it in range after removals; with 3 symbols, index 3
        // becomes 0.
        _nextIndex %= _symbols.Count;
        _isRefreshing = true;
        RefreshSymbolModel?.Invoke(_symbols[_nextIndex]);
    }
}
