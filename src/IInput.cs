/// <summary>
/// One player's input for the frame: the axes as steps, and the buttons.
/// </summary>
public interface IInput
{
    float h { get; }
    float v { get; }
    bool dig { get; }
    bool jump { get; }
    bool shoot { get; }

    void SetPlayerIndex(PlayerIndex pi);
}
