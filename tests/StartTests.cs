/*
 * Checks that a new account lands in Main and that its profile shows the name, Unranked and a 0%
 * win rate.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void ANewAccountSignsInToTheMainMenuAndItsProfile()
    {
        Play.SignedIn("Bob Kim");
        string shown = Play.Do("call MainGui.OnProfile", "show");
        Assert.Contains("scene: Main", shown);
        Assert.Contains("uUserName: Bob Kim", shown);
        Assert.Contains("uTierText: Unranked", shown);
        Assert.Contains("uWinRateText: 0%", shown);
    }
}
