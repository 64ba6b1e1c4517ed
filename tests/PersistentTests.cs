/*
 * Checks what is set at start-up and what survives scene loads: the language taken from the
 * system, falling back to English when the game lacks it, and each kept manager staying single.
 */
using UnityEngine;
using Xunit;

public class PersistentTests
{
    [Fact]
    public void LanguageComesFromTheSystemWhenTheGameOffersIt()
    {
        Host.Start(SystemLanguage.Korean);
        Assert.Equal(SystemLanguage.Korean, GameManager.Instance.Language);
        Assert.Equal("로그인", Play.Text("signinText"));
        Host.Start(SystemLanguage.Japanese);
        Assert.Equal(SystemLanguage.English, GameManager.Instance.Language);
    }
}

public class KeptManagersTests
{
    [Fact]
    public void TheManagersStayOneEachAcrossScenes()
    {
        Play.SignedIn();
        GameManager manager = GameManager.Instance;
        Play.Do("call MainGui.SignOut");
        Assert.Equal("Authentication", Play.Scene);
        Assert.Same(manager, GameManager.Instance);
        // After sign-out loads Authentication, the same GameManager instance remains, and exactly
        // one live object holds each manager type.
        foreach (System.Type type in new[] { typeof(GameManager), typeof(AdManager), typeof(SoundManager) })
            Assert.Single(PlayerLoop.Live(), g => g.GetComponent(type) != null);
    }
}
