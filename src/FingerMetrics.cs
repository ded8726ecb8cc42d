/// <summary>
/// A virtual finger, tracked from the moment a real finger touched the screen, as the finger
/// listeners and touch detectors receive it.
/// </summary>
public class FingerMetrics
{
}
