/// <summary>
/// A touch or device gesture of one type. It starts detecting, until a detector makes it active,
/// finished or canceled.
/// </summary>
public class GestureResult : InteractionResult
{
    public GestureType type;

    public GestureResult(GestureType type) : base(State.DETECTING)
    {
        this.type = type;
    }
}
