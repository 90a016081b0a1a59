/*
 * Plays the scenes registered by Program frame by frame through Engine.Frame, setting Input by
 * hand and reading the player script's fields dynamically. It checks movement, scoring, the
 * countdown, winning, losing and the enemy. Each test first calls Load, which queues a scene and
 * plays the frame that builds it. Play and Until then advance time in steps of dt. Touch drops a
 * tagged collider where the player stands, and Capture redirects Console output so that sounds and
 * log lines can be counted.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the scripts' lives are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes frame by frame.</summary>
public class GameTests
{
    /// <summary>
    /// 1/64 is exact in binary, so frame counts such as 5 / dt come out whole (320) and sums of dt
    /// add without rounding.
    /// </summary>
    const float dt = 1f / 64;

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. Register only
    /// overwrites dictionary entries, and clearing Input drops keys, axes and buttons that an
    /// earlier test left held.
    /// </summary>
    public GameTests()
    {
        Program.Register();
        Input.axes.Clear();
        Input.keys.Clear();
        Input.buttons.Clear();
    }

    static void Load(string scene)
    {
        // LoadScene only queues the name. The frame played next clears the old objects, builds the
        // new scene and runs its first Start and Update.
        SceneManager.LoadScene(scene);
        Engine.Frame(dt);
    }

    static void Play(float seconds)
    {
        // Plays seconds / dt frames, for example 64 for one second and 32 for half a second.
        for (int i = 0; i < seconds / dt; i++)
        {
            Engine.Frame(dt);
        }
    }

    /// <summary>Plays frames until done, at most 70 s of them, and counts them.</summary>
    static int Until(Func<bool> done)
    {
        int frames = 0;
        // A do-while, so at least one frame plays even when done already holds. The count includes
        // the frame after which done first held, and it stops at 70 / dt = 4480 frames if done
        // never holds.
        do
        {
            Engine.Frame(dt);
            frames++;
        }
        while (!done() && frames < 70 / dt);
        return frames;
    }

    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    /// <summary>
    /// In levels built by Program the player script is the only MonoBehaviour on Player, because
    /// Animator and AudioSource derive from Component here. The dynamic result lets tests read
    /// fields such as HUD_SCORE without naming the class.
    /// </summary>
    static dynamic Hero => Find("Player").GetComponent<MonoBehaviour>();

    /// <summary>Puts a tagged collider on the standing player and plays the frame that touches it.</summary>
    static GameObject Touch(string tag)
    {
        // The item sits at x = 0, y = 0 and at the player's z, within the one-unit contact
        // distance while the player is at its start, so the next frame reports it through
        // OnTriggerEnter.
        GameObject item = Program.Item(tag, Find("Player").transform.position.z);
        Engine.Frame(dt);
        return item;
    }

    /// <summary>Catches what the game writes from here on.</summary>
    static StringWriter Capture()
    {
        StringWriter log = new StringWriter();
        // Output is not restored afterwards, so it stays in this writer until another test calls
        // Capture.
        Console.SetOut(log);
        return log;
    }

    /// <summary>
    /// Splitting on the text gives one more piece than it has occurrences: a log with two matching
    /// lines splits into three pieces, giving 2.
    /// </summary>
    static int Count(StringWriter log, string line) => log.ToString().Split(line).Length - 1;

    [Fact]
    public void ScreensLoadTheirNextSceneOnTime()
    {
        // Each screen is expected to last exactly its time: it is still loaded after Play(seconds)
        // and has switched to next one frame later.
        foreach ((string scene, float seconds, string next) in new[] { ("Abertura", 22f, "fase01"), ("Camerafase01", 15f, "fase02"), ("Final", 6f, "Abertura") })
        {
            Load(scene);
            Play(seconds);
            Assert.Equal(scene, Engine.scene);
            Engine.Frame(dt);
            Assert.Equal(next, Engine.scene);
        }
        Load("fase01");
        // Turning Ganhou on by hand must not load another scene within 10 s, because a load would
        // clear Engine.objects and drop the panel.
        GameObject panel = Find("Ganhou");
        panel.SetActive(true);
        Play(10);
        Assert.Contains(panel, Engine.objects);
    }

    [Theory]
    [InlineData("fase01")]
    [InlineData("fase02")]
    public void PlayerWalksRunsJumpsAndLooks(string level)
    {
        // Cursor is static and outlives tests, so it is made visible first to show that loading
        // the level hides it.
        Cursor.visible = true;
        Load(level);
        Assert.False(Cursor.visible);
        Transform body = Find("Player").transform;
        Animator animator = Find("Player").GetComponent<Animator>();
        Input.axes["Mouse X"] = 45;
        Input.axes["Mouse Y"] = 100;
        Engine.Frame(dt);
        // A quarter turn right; the camera's pitch is clamped to 90 degrees, so it looks up.
        Assert.Equal(1, body.forward.x, 4);
        Assert.Equal(1, Camera.main.transform.forward.y, 4);
        // More of the same keeps it looking up: the total pitch is clamped too.
        Input.axes.Remove("Mouse X");
        Engine.Frame(dt);
        Assert.Equal(1, Camera.main.transform.forward.y, 4);
        Input.axes.Clear();
        Input.axes["Vertical"] = 1;
        Input.keys.Add(KeyCode.W);
        Play(1);
        // After 64 frames of walking along the turned forward axis the player is at x = 1, one
        // unit a second.
        Assert.Equal(1, body.position.x, 4);
        Assert.True(animator.GetBool("Andando"));
        Assert.False(animator.GetBool("Correndo"));
        Input.keys.Add(KeyCode.LeftShift);
        Play(0.5f);
        // Half a second of running adds 12 more, which is 24 units a second.
        Assert.Equal(13, body.position.x, 4);
        Assert.True(animator.GetBool("Correndo"));
        Input.buttons.Add("Jump");
        Engine.Frame(dt);
        Input.keys.Clear();
        Input.buttons.Clear();
        Input.axes.Clear();
        Assert.True(body.position.y > 0);
        // In the air the run goes on without input, until gravity brings the player down.
        Play(0.5f);
        // The run goes on over the jump frame and 32 more: 13 + 24 × (1/64 + 0.5) = 25.375.
        Assert.Equal(13 + 24 * (dt + 0.5f), body.position.x, 3);
        Play(1);
        // y is exactly 0 because CharacterController.Move clips y at the ground.
        Assert.Equal(0, body.position.y);
        Assert.False(animator.GetBool("Andando"));
    }

    [Theory]
    [InlineData("fase01", -1)]
    [InlineData("fase02", 0)]
    public void TagsChangeScoreAndLives(string level, int enemyCost)
    {
        Load(level);
        StringWriter log = Capture();
        foreach ((string tag, int score, int lives) in new[] { ("coletaveis", 1, 0), ("dano", 0, -1), ("vida", 0, 1), ("Inimigo", 0, enemyCost), ("Untagged", 0, 0) })
        {
            // Both values are read again each round, so each expected change is relative to the
            // previous round.
            int scoreBefore = int.Parse(Hero.HUD_SCORE.text), livesBefore = int.Parse(Hero.HUD_VIDA.text);
            GameObject item = Touch(tag);
            Engine.Frame(dt);
            Assert.Equal(scoreBefore + score, int.Parse(Hero.HUD_SCORE.text));
            Assert.Equal(livesBefore + lives, int.Parse(Hero.HUD_VIDA.text));
            // Only items whose tag changed score or lives must be gone; Untagged must stay.
            Assert.Equal(score != 0 || lives != 0, !Engine.objects.Contains(item));
        }
        // The dano sound plays once for dano, and once more in fase01, where an enemy costs a
        // life: 2 there, 1 in fase02.
        Assert.Equal(new[] { 1, 1 + -enemyCost, 1 }, new[] { Count(log, "(sound) coletavel"), Count(log, "(sound) dano"), Count(log, "(sound) vida") });
    }

    [Theory]
    [InlineData("fase01")]
    [InlineData("fase02")]
    public void CountdownShowsTimeAndRunsOut(string level)
    {
        Load(level);
        GameObject body = Find("Player");
        Assert.Equal("1:00", Hero.timeText.text);
        Play(1);
        // At this point 65 frames have played since the load, just over one second, and the
        // display must read 0:59.
        Engine.Frame(dt);
        Assert.Equal("0:59", Hero.timeText.text);
        Play(58);
        Assert.Equal("0:01", Hero.timeText.text);
        // After 59 s and two frames Perdeu is still off. One more second turns it on.
        Assert.False(Hero.Perdeu.activeSelf);
        Play(1);
        Assert.True(Hero.Perdeu.activeSelf);
        Play(5);
        // Five seconds later the old player object is gone from Engine.objects, and Engine.scene
        // still names the level.
        Assert.DoesNotContain(body, Engine.objects);
        Assert.Equal(level, Engine.scene);
    }

    [Theory]
    [InlineData("fase01", "Camerafase01")]
    [InlineData("fase02", "Final")]
    public void ThirtyCollectiblesWin(string level, string next)
    {
        Load(level);
        // With no mouse input the player runs along z, where Program puts the 30 collectibles at z
        // = 2, 4, … 60, with dano and vida among them.
        Input.axes["Vertical"] = 1;
        Input.keys.Add(KeyCode.LeftShift);
        Until(() => Hero.Ganhou.activeSelf);
        Assert.Equal("30", Hero.HUD_SCORE.text);
        // Counted from the frame on which Ganhou is seen on, the next scene appears after 5 / dt +
        // 1 = 321 frames.
        Assert.Equal(5 / dt + 1, Until(() => Engine.scene != level));
        Assert.Equal(next, Engine.scene);
    }

    [Theory]
    [InlineData("fase01")]
    [InlineData("fase02")]
    public void NoLivesLeftShowsPerdeuAndReloads(string level)
    {
        Load(level);
        GameObject body = Find("Player");
        // Touching agua must drop lives to 0 and show Perdeu at once, while the water object
        // stays.
        GameObject water = Touch("agua");
        Engine.Frame(dt);
        Assert.Equal("0", Hero.HUD_VIDA.text);
        Assert.True(Hero.Perdeu.activeSelf);
        Assert.Contains(water, Engine.objects);
        // One frame later the HUD already shows 5 lives.
        Engine.Frame(dt);
        Assert.Equal("5", Hero.HUD_VIDA.text);
        // The player object is then removed after exactly 320 frames (5 s), and Engine.scene still
        // names the level.
        Assert.Equal(5 / dt, Until(() => !Engine.objects.Contains(body)));
        Assert.Equal(level, Engine.scene);
    }

    [Fact]
    public void EnemyChasesAndAttacksAtMostOncePerSecond()
    {
        Load("fase01");
        GameObject enemy = Find("Inimigo");
        // Untagged, the player's contact leaves it in place.
        enemy.tag = "Untagged";
        enemy.transform.position = new Vector3(0, 0, 10.5f);
        Engine.Frame(dt);
        Assert.Equal(10.5f, enemy.transform.position.z);
        // At z = 10.5 the enemy did not move, but at z = 9 it moves 5 × dt = 0.078125 toward the
        // player in one frame.
        enemy.transform.position = new Vector3(0, 0, 9);
        Engine.Frame(dt);
        Assert.Equal(9 - 5 * dt, enemy.transform.position.z, 4);
        StringWriter log = Capture();
        // At 0.5 units the first attack logs at once. The 64 frames of the next second add none,
        // and the 65th adds the second attack.
        enemy.transform.position = new Vector3(0, 0, 0.5f);
        Engine.Frame(dt);
        Assert.Equal(1, Count(log, "Enemy attacking!"));
        Play(1);
        Assert.Equal(1, Count(log, "Enemy attacking!"));
        Engine.Frame(dt);
        Assert.Equal(2, Count(log, "Enemy attacking!"));
    }
}
