/// <summary>
/// Lists the kinds of entries a battle log records, from Enter to CheckConnection.
/// </summary>
public enum BattleLog
{
    Enter,
    Generate,
    Move,
    Attack,
    Damaged,
    ItemBox,
    Ward,
    Ezreal,
    Veigar,
    Mushroom,
    Teleport,
    Shield,
    Heal,
    Surrender,
    CheckConnection
}
