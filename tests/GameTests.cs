/*
 * Drives the game with the same command lines Program reads, one xUnit test per behaviour, and
 * checks scenes, objects, animator parameters, prefs and printed output. The constructor redirects
 * the console and starts a fresh game, so each test begins at scene 0. Helpers find the falling
 * pool copy, the playing track and animator parameters, and drag an item in small steps. Tests run
 * one at a time because the engine's state is static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is shared, static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game as Program does and drives it with the same commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Captures everything the game prints, so warnings and opened addresses can be checked.
    /// </summary>
    StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own output and a reset
    /// game.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        Program.StartGame();
    }

    static void Run(params string[] commands)
    {
        foreach(string command in commands){
            Program.Run(command);
        }
    }

    /// <summary>
    /// Pool items are Instantiate copies named with "(Clone)". The first active one in object order
    /// is returned, or null.
    /// </summary>
    static GameObject Item() => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name.EndsWith("(Clone)"));

    /// <summary>
    /// Single also asserts that exactly one source is playing.
    /// </summary>
    static string Track() => GameObject.Find("AudioManager").components.OfType<AudioSource>().Single(s => s.isPlaying).clip.name;

    /// <summary>
    /// A parameter never set reads as null. Find sees only active objects.
    /// </summary>
    static object Parameter(string obj, string name) => GameObject.Find(obj).GetComponent<Animator>().parameters.GetValueOrDefault(name);

    static Vector3 Position(GameObject obj) => obj.transform.position;
    /// <summary>
    /// Starts play and waits for the first item to fall.
    /// </summary>
    static GameObject Play()
    {
        Run("click LevelLoader.loadLevel 1");
        return NextItem();
    }

    static GameObject NextItem()
    {
        // Advances one frame at a time until a copy is active.
        while(Item() == null){
            Run("wait 1");
        }
        return Item();
    }

    /// <summary>
    /// Touches the item and drags it in steps shorter than its radius, down clear of the bins,
    /// then across into the bin.
    /// </summary>
    static void Drag(GameObject item, string bin)
    {
        Vector3 from = Position(item), to = Position(GameObject.Find(bin + " Bin"));
        Run("touch " + from.x + " " + from.y);
        // Example: from (1, 5) to a bin at (-2.4, 2), the first leg moves 0.1 in x and 0.15 in y
        // per step, inside the 0.4 radius.
        foreach(Vector3 stop in new[] { new Vector3(-1, to.y, 0), to }){
            for(int i = 1; i <= 20; i++){
                Run("drag " + (from.x + (stop.x - from.x) * i / 20) + " " + (from.y + (stop.y - from.y) * i / 20));
            }
            from = stop;
        }
    }

    /// <summary>
    /// belongsTo holds the bin name that BuildScene gave this item's prefab.
    /// </summary>
    static string BinOf(GameObject item) => item.GetComponent<WasteCollider>().belongsTo;

    [Fact]
    public void MusicPlaysAcrossScenes()
    {
        Assert.StartsWith("Princess Quest", Track());
        Run("click LevelLoader.loadLevel 1");
        Assert.StartsWith("Gameplay", Track());
        Run("click LevelLoader.MainMenuScene", "wait 1");
        Assert.Single(Engine.objects, o => o.name == "AudioManager");
        Assert.StartsWith("Princess Quest", Track());
        // 2300 frames are 46 s of unscaled time, longer than the 40 s and 45 s Princess Quest
        // clips.
        Run("wait 2300");
        Assert.StartsWith("Gameplay", Track());
        Run("click AudioManager.Play Nothing");
        Assert.Contains("Warning: Nothing audio clip not found!", output.ToString());
    }

    [Fact]
    public void MenuOpensEachScene()
    {
        Run("click LevelLoader.TutorialScene");
        Assert.Equal(4, Engine.scene);
        Run("click LevelLoader.CreditScene");
        Assert.Equal(3, Engine.scene);
        PlayerPrefs.SetInt("recyclableCtr", 3);
        Run("click LevelLoader.loadLevel 1");
        Assert.Equal(1, Engine.scene);
        // Starting play must clear the counters a finished game left.
        Assert.False(PlayerPrefs.HasKey("recyclableCtr"));
        Assert.StartsWith("Gameplay", Track());
        Run("click GameManager.pauseGame", "click LevelLoader.MainMenuScene");
        Assert.Equal(0, Engine.scene);
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("Princess Quest", Track());
    }

    [Fact]
    public void WasteFallsFromThePool()
    {
        GameObject item = Play();
        int objects = Engine.objects.Count;
        Assert.InRange(Position(item).x, -1.3f, 2.6f);
        float y = Position(item).y;
        // 100 frames are 2 s of play.
        Run("wait 100");
        Assert.True(Position(item).y < y);
        Run("wait 310");
        Assert.NotNull(Item());
        // An unchanged count shows items are reused, not newly instantiated.
        Assert.Equal(objects, Engine.objects.Count);
    }

    [Fact]
    public void DraggedItemFollowsTheFinger()
    {
        GameObject item = Play();
        Run("touch 0 0", "release");
        Assert.Equal(0.75f, item.GetComponent<CircleCollider2D>().sharedMaterial.bounciness);
        Vector3 start = Position(item);
        // The second frame applies the MovePosition requested while dragging, which Rigidbody2D
        // applies on its next physics step.
        Run("touch " + start.x + " " + start.y, "drag " + (start.x - 0.3f) + " " + start.y, "wait 1");
        Assert.Equal(start.x - 0.3f, Position(item).x, 3);
        Assert.Equal(0, item.GetComponent<Rigidbody2D>().gravityScale);
        Run("release", "wait 20");
        Assert.True(Position(item).y < start.y);
    }

    [Fact]
    public void SortingCountsOrPollutesAndBinsOpenWhileHeldOver()
    {
        GameObject item = Play();
        Drag(item, BinOf(item));
        Assert.Equal(true, Parameter(BinOf(item) + " Bin", "hasTrash"));
        Run("release", "wait 1");
        Assert.False(item.activeSelf);
        Assert.Equal(false, Parameter(BinOf(item) + " Bin", "hasTrash"));
        Assert.Null(Parameter("Earth", "trash_threshold"));

        item = NextItem();
        // Picks a bin other than the item's own: Biodegradable for a Recyclable item, Recyclable
        // otherwise.
        string wrong = BinOf(item) == "Recyclable" ? "Biodegradable" : "Recyclable";
        Drag(item, wrong);
        Vector3 at = Position(item);
        // Five steps of 0.3 move the item 1.5 units right, away from the wrong bin.
        for(int i = 1; i <= 5; i++){
            Run("drag " + (at.x + 0.3f * i) + " " + at.y);
        }
        Assert.Equal(false, Parameter(wrong + " Bin", "hasTrash"));
        Drag(item, wrong);
        Run("release", "wait 1");
        Assert.Equal(10, Parameter("Earth", "trash_threshold"));
    }

    [Fact]
    public void EarthSpinsAndEndsTheGameAtTenMisses()
    {
        Play();
        Assert.NotEqual(0, GameObject.Find("Earth").transform.rotation.eulerAngles.z);
        // Runs frames until the missed items end the game.
        while(Engine.scene == 1){
            Run("wait 1");
        }
        Assert.Equal(2, Engine.scene);
        Assert.Equal(0, Time.timeScale);
        Assert.True(PlayerPrefs.HasKey("biodegradableCtr"));
    }

    [Fact]
    public void ResultsShowTheCountsAndTotalOnceTheEarthReachesOneHundred()
    {
        GameObject item = Play();
        string bin = BinOf(item);
        Drag(item, bin);
        // After 99, the scene is still 1, and one more reaches 100.
        Run("release", "wait 1", "click EarthController.IncreaseWasteCounter 99");
        Assert.Equal(1, Engine.scene);
        Run("click EarthController.IncreaseWasteCounter 1");
        Assert.Equal("1", GameObject.Find(bin + " Score").GetComponent<Text>().text);
        Assert.Equal("TOTAL: 1", GameObject.Find("Total Score").GetComponent<Text>().text);
    }

    [Fact]
    public void PauseResumeAndRestart()
    {
        GameObject item = Play();
        Run("click GameManager.pauseGame");
        Vector3 at = Position(item);
        Run("wait 10");
        // A zero time scale makes Frame skip FixedUpdate and physics, so the item does not fall.
        Assert.Equal(at.y, Position(item).y);
        Run("click GameManager.resumeGame", "wait 10");
        Assert.True(Position(item).y < at.y);
        Run("click GameManager.pauseGame", "click GameManager.resetGame");
        Assert.Equal(1, Engine.scene);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Item());
    }

    [Fact]
    public void CreditsOpenTheMusicCredits()
    {
        Run("click LevelLoader.CreditScene", "click Hyperlink.AbstractionLink");
        Assert.Contains("Opening http://music-credits.example/", output.ToString());
    }

    [Fact]
    public void SpaceTogglesTheBins()
    {
        Play();
        Run("key space");
        Assert.Equal(true, Parameter("Biodegradable Bin", "hasTrash"));
        Run("key space");
        Assert.Equal(false, Parameter("Non-Biodegradable Bin", "hasTrash"));
    }

    [Fact]
    public void SpawnerSpeedsUpAtMilestones()
    {
        Play();
        WasteSpawner spawner = GameObject.Find("WasteSpawner").GetComponent<WasteSpawner>();
        // 1090 frames are 21.8 s, and 10 more make 22 s.
        Run("wait 1090");
        Assert.Equal(8, spawner.spawnTime);
        Run("wait 10");
        Assert.Equal(7, spawner.spawnTime);
        Run("click WasteSpawner.ResetAll", "wait 1");
        Assert.Equal(8, spawner.spawnTime);
    }

    [Fact]
    public void PoolReusesTheOldestAndWarnsOfUnknownTags()
    {
        Play();
        Func<string, GameObject> spawn = tag => ObjectPooler.Instance.SpawnFromPool(tag, new Vector3(), Quaternion.identity);
        GameObject first = spawn("Plate");
        spawn("Plate");
        spawn("Plate");
        // With 3 copies per pool, the fourth spawn returns the first again.
        Assert.Same(first, spawn("Plate"));
        Assert.Null(spawn("Tire"));
        Assert.Contains("Warning: tag Tire does not exist", output.ToString());
    }
}
