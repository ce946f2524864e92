namespace Mobile.ViewModels.Chart.Animations;

/// <summary>
/// The chart's inertial scroll after a swipe: it starts with its duration and then finishes.
/// </summary>
public sealed class FlingEffect
{
    public event Action<int> FlingStarted;
    public event Action FlingFinished;

    public void Start(int flingTimeMilliseconds)
    {
        FlingStarted.Raise(flingTimeMilliseconds);
    }

    public void Finish()
    {
        FlingFinished.Raise();
    }
}
