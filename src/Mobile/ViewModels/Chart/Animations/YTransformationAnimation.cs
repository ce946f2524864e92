/*
 * Interpolates a panel's YTransformation linearly from its current value to a target, using a
 * timer that ticks every 16 ms. Each tick computes progress from elapsed wall time and hands the
 * step to Apply. Only one animation runs per instance: starting a new one or calling StopAnimation
 * clears the current timer, and Apply drops any step whose timer is no longer current.
 */
using Mobile.ViewModels.Chart.Panels;

namespace Mobile.ViewModels.Chart.Animations;

/// <summary>
/// Moves a panel's price mapping to a target one step at a time over the given time. Each step is
/// applied on the app thread that started the animation.
/// </summary>
public sealed class YTransformationAnimation
{
    private const int StepMilliseconds = 16;

    private readonly IPanelViewModel _panelViewModel;
    private Timer _timer;

    public YTransformationAnimation(IPanelViewModel panelViewModel)
    {
        _panelViewModel = panelViewModel;
    }

    public void AnimateTo(IYTransformation target, int animationTimeMilliseconds)
    {
        StopAnimation();

        // With 16 ms or less there would be at most one tick, so the target is set directly and no
        // timer is created.
        if (animationTimeMilliseconds <= StepMilliseconds)
        {
            _panelViewModel.PanelContext.YTransformation = target;
            return;
        }

        var start = _panelViewModel.PanelContext.YTransformation;
        var context = SynchronizationContext.Current;
        var startedAt = DateTime.UtcNow;
        // Declared before construction so the callback can pass its own timer to Apply, which
        // compares it with _timer.
        Timer timer = null;
        timer = new Timer(_ =>
        {
            // Progress comes from elapsed time, not from counting ticks, so a late tick skips
            // ahead. For example, with 200 ms a tick at 50 ms gives 0.25, which moves PixelPrice
            // from 1.0 toward 2.0 to 1.25.
            var progress = Math.Min(1, (DateTime.UtcNow - startedAt).TotalMilliseconds / animationTimeMilliseconds);
            // The final step uses the target itself, so the panel ends exactly on it rather than
            // on an interpolated value.
            var step = progress >= 1
                ? target
                : new YTransformation(
                    start.PixelPrice + (target.PixelPrice - start.PixelPrice) * progress,
                    start.PriceOnTop + (target.PriceOnTop - start.PriceOnTop) * progress);
            Apply(timer, step, progress >= 1, context);
        });
        _timer = timer;
        // The timer is created without a due time and started only after _timer holds it. The
        // first tick therefore already passes the identity check in Apply.
        timer.Change(StepMilliseconds, StepMilliseconds);
    }

    public void StopAnimation()
    {
        // Exchange hands the current timer to exactly one caller, so it is disposed at most once
        // even when the timer thread and the caller stop it together.
        Interlocked.Exchange(ref _timer, null)?.Dispose();
    }

    private void Apply(Timer timer, IYTransformation step, bool isLast, SynchronizationContext context)
    {
        void SetStep()
        {
            // Drops steps from a timer that was stopped or replaced, including steps already
            // posted before the stop.
            if (_timer != timer)
            {
                return;
            }

            _panelViewModel.PanelContext.YTransformation = step;

            if (isLast)
            {
                StopAnimation();
            }
        }

        // Without a captured context, the step is applied on the timer's thread-pool thread.
        if (context == null)
        {
            SetStep();
        }
        else
        {
            context.Post(_ => SetStep(), null);
        }
    }
}
