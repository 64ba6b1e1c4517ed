/*
 * Tests the User model directly: tier text from games played and LP, building a User from the
 * database's dictionary form, and SetProperty taking raw JSON text for one field.
 */
using System.Collections.Generic;
using Xunit;

public class UserTests
{
    [Fact]
    public void TierTextIsUnrankedUnderTenGamesThenOneTierEachFiveHundredLP()
    {
        Host.Start();
        // 5 wins and 4 losses make 9 games, which is Unranked; one more loss makes 10, and 1200 LP
        // then reads Gold.
        var user = new User("Bob") { Win = 5, Lose = 4, LP = 1200 };
        Assert.Equal("Unranked", user.GetTierText);
        user.Lose = 5;
        Assert.Equal("Gold", user.GetTierText);
        Assert.Equal("Gold 1200 LP", user.GetTierText + " " + user.GetLPText);
        user.LP = 9000;
        Assert.Equal("Challenger", user.GetTierText);
        // Negative LP still gives the lowest tier, and 9000 gives the highest.
        user.LP = -40;
        Assert.Equal("Bronze", user.GetTierText);
        Assert.Equal("Master 2700 LP", User.GetTierAndLPTextFromLP(2700));
    }

    [Fact]
    public void ReadsTheDatabasesValueOfAUser()
    {
        Host.Start();
        // The user is written through JsonUtility and read back in the dictionary form the
        // database returns; CompareName bob comes from Bo B with the space dropped and lowercased.
        Play.Write("users/u1", UnityEngine.JsonUtility.ToJson(new User("Bo B") { Gold = 70, SkinList = new List<int> { 0, 17 }, RemoveAds = true }));
        User user = User.GetUserFromDictionary((Dictionary<string, object>)Play.Value("users/u1"));
        Assert.Equal(("Bo B", "bob", 70, 0), (user.UserName, user.CompareName, user.Gold, user.LP));
        Assert.Equal(new List<int> { 0, 17 }, user.SkinList);
        Assert.True(user.RemoveAds);
    }

    [Fact]
    public void SetPropertyTakesARawJsonValue()
    {
        var user = new User("Bob");
        // Values are JSON literals, so a string needs its quotes and a list is a JSON array.
        user.SetProperty("Gold", "5000");
        user.SetProperty("UserName", "\"Ann\"");
        user.SetProperty("SkinList", "[0,3]");
        Assert.Equal((5000, "Ann"), (user.Gold, user.UserName));
        Assert.Equal(new List<int> { 0, 3 }, user.SkinList);
    }
}
