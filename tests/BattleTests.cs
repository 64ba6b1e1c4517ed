// The battle pieces, built as a battle scene holds them, and driven as it would.
using UnityEngine;
using Xunit;

public class BattleTests
{
    // A piece on its own object with the children its script reads, in order: a one-letter name is
    // a child of the root, a two-letter one a child of child 0. Its Start runs on the next frame.
    static T Piece<T>(params string[] children) where T : MonoBehaviour
    {
        T piece = null;
        PlayerLoop.Run(() =>
        {
            var gameObject = new GameObject(typeof(T).Name, typeof(SpriteRenderer), typeof(Animator));
            foreach (string path in children)
            {
                var child = new GameObject(path);
                // A two-letter path always goes under child 0 whatever its letters, so it must
                // come after a one-letter path. For Teemo, "H" becomes child 0, "HF" its child and
                // "S" child 1.
                child.transform.SetParent(path.Length > 1 ? gameObject.transform.GetChild(0) : gameObject.transform);
            }
            // The script is added last, once its children, SpriteRenderer and Animator exist,
            // because Unity runs Awake as AddComponent returns.
            piece = gameObject.AddComponent<T>();
        });
        PlayerLoop.Frame();
        return piece;
    }

    static TeemoController Teemo()
    {
        var teemo = Piece<TeemoController>("H", "HF", "S");
        // These are set after Piece has already run Start and before any Move; the teleport test
        // reads both back through the effect and the sound source.
        teemo.teleportEffect = new GameObject("Effect").transform;
        teemo.teleportSound = new AudioClip { name = "teleport" };
        return teemo;
    }

    /// <summary>
    /// activeSelf reads the child's own flag, so a part counts as hidden only when it was itself
    /// switched off, not when its parent is.
    /// </summary>
    static bool Shown(Component piece, int child) => piece.transform.GetChild(child).gameObject.activeSelf;

    /// <summary>
    /// Each Frame is one player-loop step; waiting in frames rather than seconds lets the tests
    /// catch a piece mid-animation.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            PlayerLoop.Frame();
    }

    [Fact]
    public void TeemoIsPlacedThenWalksTurningAndTeleportsWithItsEffectAndSound()
    {
        Host.Start();
        TeemoController teemo = Teemo();
        // Child 0 is the bar ("H"), hidden until InitializeTeemo shows it along with the given
        // sprite and position.
        Assert.False(Shown(teemo, 0));
        var sprite = new Sprite { name = "skin3" };
        PlayerLoop.Run(() => teemo.InitializeTeemo(sprite, new Vector3(0, 0)));
        Assert.Equal(sprite, teemo.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Shown(teemo, 0));

        PlayerLoop.Run(() => teemo.Move(new Vector3(1, 1), 1, false));
        // Thirteen frames into a one-second walk from the origin to (1,1), Teemo is turned to 135
        // degrees about z. After the full second it stands at the target with its rotation reset.
        Frames(13);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 135)), teemo.transform.rotation);
        Host.Execute("wait 1");
        Assert.Equal(new Vector3(1, 1), teemo.transform.position);
        Assert.Equal(Quaternion.identity, teemo.transform.rotation);

        // With teleport true, the effect shows at the starting point (1,1) and the sound plays at
        // once through SoundManager's source. By 24 frames in, Teemo has shrunk to zero scale.
        // After a second it sits at (-1,0) at full scale, its alpha at the 0.5 passed, and the
        // effect is hidden.
        PlayerLoop.Run(() => teemo.Move(new Vector3(-1, 0), 0.5f, true));
        AudioSource sound = SoundManager.Instance.soundSource;
        Assert.True(teemo.teleportEffect.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 1), teemo.teleportEffect.position);
        Assert.Equal((teemo.teleportSound, true), (sound.clip, sound.isPlaying));
        Frames(24);
        Assert.Equal(Vector3.zero, teemo.transform.localScale);
        Host.Execute("wait 1");
        Assert.Equal(new Vector3(-1, 0), teemo.transform.position);
        Assert.Equal(Vector3.one, teemo.transform.localScale);
        Assert.Equal(0.5f, teemo.GetComponent<SpriteRenderer>().color.a, 4);
        Assert.False(teemo.teleportEffect.gameObject.activeSelf);
    }

    [Fact]
    public void TeemoHidesWithItsBarAndShieldTheShieldTakesOneHitAndItDiesAtZeroHP()
    {
        Host.Start();
        TeemoController teemo = Teemo();
        // fill is "HF", the bar's child; its x scale tracks HP over the 4 that Heal restores.
        Transform fill = teemo.transform.GetChild(0).GetChild(0);
        PlayerLoop.Run(() => teemo.InitializeTeemo(null, Vector3.zero));
        // The shield is child 1 ("S"). SetTeemoAlpha(0) clears the sprite's alpha and hides both
        // bar and shield, and alpha 1 shows them again.
        PlayerLoop.Run(teemo.GetShield);
        Assert.True(Shown(teemo, 1));
        PlayerLoop.Run(() => teemo.SetTeemoAlpha(0));
        Assert.Equal((0f, false, false), (teemo.GetComponent<SpriteRenderer>().color.a, Shown(teemo, 0), Shown(teemo, 1)));
        PlayerLoop.Run(() => teemo.SetTeemoAlpha(1));
        Assert.True(Shown(teemo, 0) && Shown(teemo, 1));

        // The shield takes the first 3 damage, so HP stays 4 and the shield goes. Then 4 − 3
        // leaves 1 HP and a fill of 1/4 = 0.25. A final 1 damage brings HP to 0, Attacked returns
        // true and the fill is 0.
        Assert.False(Attacked(teemo, 3));
        Assert.Equal((4f, false), (teemo.HP, Shown(teemo, 1)));
        Assert.False(Attacked(teemo, 3));
        Assert.Equal(0.25f, fill.localScale.x);
        Assert.True(Attacked(teemo, 1));
        Assert.Equal(0f, fill.localScale.x);
        // Heal brings HP back to 4 and the fill to full, even after death.
        PlayerLoop.Run(teemo.Heal);
        Assert.Equal((4f, 1f), (teemo.HP, fill.localScale.x));
    }

    /// <summary>
    /// Returns what TeemoController.Attacked gives back, true once HP reaches zero; the call runs
    /// on the player loop, like the game's own calls.
    /// </summary>
    static bool Attacked(TeemoController teemo, float damage)
    {
        bool dead = false;
        PlayerLoop.Run(() => dead = teemo.Attacked(damage));
        return dead;
    }

    [Fact]
    public void ABushBurnsOutAndShowsItsSelectArea()
    {
        Host.Start();
        var bush = Piece<BushController>("A");
        // A bush starts alive. Child "A" is its select area, switched by EnableSelect, and
        // OnBurnOut sets the Animator's Burn flag and marks the bush not alive.
        Assert.True(bush.IsAlive);
        PlayerLoop.Run(() => bush.EnableSelect(true));
        Assert.True(Shown(bush, 0));
        PlayerLoop.Run(() => bush.EnableSelect(false));
        Assert.False(Shown(bush, 0));
        PlayerLoop.Run(bush.OnBurnOut);
        Assert.True(bush.GetComponent<Animator>().GetBool("Burn"));
        Assert.False(bush.IsAlive);
    }

    [Fact]
    public void AnItemBoxFadesInOnItsBoardCellAndOpensAfterItsWait()
    {
        Host.Start();
        var box = Piece<ItemBox>();
        var renderer = box.GetComponent<SpriteRenderer>();
        // A new box is off the map with index -1. Index 0 places it at (-2,-2) and index 12 at the
        // origin; the second GenerateBox moves the same box.
        Assert.Equal((false, -1), (box.OnMap, box.PositionIndex));
        PlayerLoop.Run(() => box.GenerateBox(0, 1));
        Assert.Equal(new Vector3(-2, -2), box.transform.position);
        PlayerLoop.Run(() => box.GenerateBox(12, 1));
        Assert.Equal((true, 12, Vector3.zero), (box.OnMap, box.PositionIndex, box.transform.position));
        // Right after placing, the sprite is near transparent; a second later it is fully opaque
        // and at unit scale.
        Assert.True(renderer.color.a < 0.1f);
        Host.Execute("wait 1");
        Assert.Equal((1f, Vector3.one), (renderer.color.a, box.transform.localScale));

        // OpenBox sets the Open flag only after a delay: still false at 10 frames, true by 16.
        // Half a second later the box leaves the map, back to index -1 with Open cleared.
        PlayerLoop.Run(() => box.OpenBox(1, 0.3f));
        Frames(10);
        Assert.False(box.GetComponent<Animator>().GetBool("Open"));
        Frames(6);
        Assert.True(box.GetComponent<Animator>().GetBool("Open"));
        Host.Execute("wait 0.5");
        Assert.Equal((false, -1, false), (box.OnMap, box.PositionIndex, box.GetComponent<Animator>().GetBool("Open")));
    }
}
