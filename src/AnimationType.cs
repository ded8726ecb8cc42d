/// <summary>
/// Selects an easing curve: linear, or in, out and in-out forms of plain, strong, reflex, strong
/// reflex and elastic easing.
/// </summary>
public enum AnimationType
{
    Linear,

    EaseIn,
    EaseOut,
    EaseInOut,

    EaseInStrong,
    EaseOutStrong,
    EaseInOutStrong,

    EaseInReflex,
    EaseOutReflex,
    EaseInOutReflex,

    EaseInStrongReflex,
    EaseOutStrongReflex,
    EaseInOutStrongReflex,

    EaseInElastic,
    EaseOutElastic,
    EaseInOutElastic,
}
