/// <summary>
/// Keyboard and mouse inputs that can be listened for.
/// </summary>
public enum InputType
{
    /// <summary>
    /// Values for values at keyboard input.
    /// </summary>
    ENTER, SPACE, ESC, F1,

    /// <summary>
    /// Values for mouse input.
    /// </summary>
    PAUSE, SCROLL
}
