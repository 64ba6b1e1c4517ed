/// <summary>
/// Distinguishes the local player, Me, from the Opponent.
/// </summary>
public enum PlayerSort
{
    Me,
    Opponent
}
