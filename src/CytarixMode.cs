/// <summary>
/// Lists three modes, NORMAL, HIGHLIGHT and SHADOW, in this declaration order.
/// </summary>
public enum CytarixMode
{
    NORMAL,
    HIGHLIGHT,
    SHADOW,
}
