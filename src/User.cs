/*
 * A player's record, as GameManager stores it at users/<id> through JsonUtility: only the public
 * fields are written. A new user owns the classic skin (0) and starts with no gold, LP or games.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class User
{
    public string UserName;
    public string CompareName;  // UserName without spaces, in lower case
    public int Gold;
    public int LP;
    public int Win;
    public int Lose;
    public List<int> SkinList;
    public int EquipedSkin;
    public bool RemoveAds;

    public User(string userName)
    {
        UserName = userName;
        CompareName = userName.Replace(" ", string.Empty).ToLower();
        SkinList = new List<int>() { 0 };
    }

    /// <summary>
    /// Reads a snapshot's Value, where whole numbers come as long and SkinList as a list.
    /// </summary>
    public static User GetUserFromDictionary(Dictionary<string, object> dic)
    {
        return new User((string)dic["UserName"]) {
            CompareName = (string)dic["CompareName"],
            Gold = Convert.ToInt32(dic["Gold"]),
            LP = Convert.ToInt32(dic["LP"]),
            Win = Convert.ToInt32(dic["Win"]),
            Lose = Convert.ToInt32(dic["Lose"]),
            SkinList = ((List<object>)dic["SkinList"]).Select(Convert.ToInt32).ToList(),
            EquipedSkin = Convert.ToInt32(dic["EquipedSkin"]),
            RemoveAds = Convert.ToBoolean(dic["RemoveAds"])
        };
    }

    /// <summary>
    /// Sets one field from its raw JSON value, e.g. ("Gold", "5000") or ("UserName", "\"bob\"").
    /// </summary>
    public void SetProperty(string name, string rawJsonValue)
    {
        JsonUtility.FromJsonOverwrite("{\"" + name + "\":" + rawJsonValue + "}", this);
    }

    /// <summary>
    /// Unranked under 10 games; otherwise one tier each 500 LP, from Bronze up to Challenger.
    /// </summary>
    public string GetTierText {
        get {
            return Win + Lose < 10 ? Strings.Unranked.value : Strings.Tier[Mathf.Clamp(LP / 500, 0, 6)].value;
        }
    }

    public string GetLPText {
        get { return LP + " LP"; }
    }

    public static string GetTierAndLPTextFromLP(int lp) {
        return Strings.Tier[Mathf.Clamp(lp / 500, 0, 6)].value + " " + lp + " LP";
    }
}
