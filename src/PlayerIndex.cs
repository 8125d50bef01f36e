/// <summary>
/// A player slot; None is no player, and Player1 is 1 so that index minus one is the array slot.
/// </summary>
public enum PlayerIndex
{
    None,
    Player1,
    Player2,
    Player3,
    Player4,
}
