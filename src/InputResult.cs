/// <summary>
/// A keyboard or mouse input of one type. It starts active: an input is reported once it is
/// already pressed.
/// </summary>
public class InputResult : InteractionResult
{
    public InputType type;

    public InputResult(InputType type) : base(State.ACTIVE)
    {
        this.type = type;
    }
}
