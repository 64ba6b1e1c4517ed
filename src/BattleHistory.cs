/*
 * Holds one battle record: UTC file-time stamp, BattleLog stored as int, user name and position
 * index.
 */
using System;
using UnityEngine;

public class BattleHistory
{
    public long ft;
    public int b; // BattleLog
    public string n;
    public int p; // POSItion

    public BattleHistory(BattleLog battleLog, string userName, int positionIndex)
    {
        ft = DateTime.UtcNow.ToFileTimeUtc();
        b = (int)battleLog;
        n = userName;
        p = positionIndex;
    }
}
