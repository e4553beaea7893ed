/*
 * Acts as the engine's host, turning one typed line into one step of play. StartGame installs
 * BuildScene as the scene builder, resets the engine, loads scene 0 and runs its first frame. Main
 * then hands each standard-input line to Run, which sets the Input state or queues a UI click and
 * advances one or more frames. Show prints the active objects, and BuildScene creates and wires
 * each scene's objects before any of them wakes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the scripts: builds the objects of each scene and runs frames from the
/// commands typed on standard input, one a line.
/// </summary>
public class Program
{
    /// <summary>
    /// Reads until end of input, and a failing command never stops the loop.
    /// </summary>
    public static void Main()
    {
        StartGame();
        string line;
        while((line = Console.ReadLine()) != null){
            // As in Unity, an error is reported and the game goes on.
            try{
                Run(line);
            }catch(Exception e){
                // Invoke wraps an exception thrown by the called script in a
                // TargetInvocationException, so the inner message is the script's own.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// A fresh game: scene 0 and its first frame.
    /// </summary>
    public static void StartGame()
    {
        // Makes float.Parse and ToString use a dot as the decimal point on any machine, so "touch
        // 1.5 2" parses the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Must be set before LoadScene, which calls BuildScene.
        Engine.BuildScene = BuildScene;
        // Lets StartGame be called again, as each test does, without objects, prefs or a paused
        // time scale left over.
        Engine.Reset();
        Engine.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// One command; each is one frame of 0.02 s, and wait N is N frames.
    /// </summary>
    public static void Run(string line)
    {
        // Splitting into at most three parts keeps everything after the method name as one
        // argument. For example, "click AudioManager.Play Nothing" gives click, AudioManager.Play
        // and Nothing. A blank line gives an empty first word and falls to the help text.
        string[] words = line.Trim().Split(' ', 3);
        int frames = 1;
        Action events = null;
        switch(words[0]){
            case "wait":
                // "wait 0" or a negative count runs no frame, and a non-number throws and is
                // reported by Main.
                frames = int.Parse(words[1]);
            break;
            case "touch":
            case "drag":
                Vector2 position = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                // Replaces any earlier touches with one finger. After each frame, Input.EndFrame
                // turns a Began or Moved touch into Stationary.
                Input.touches = new[] { new Touch { position = position, phase = words[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved } };
            break;
            case "release":
                // With no finger down, release changes nothing but still runs a frame.
                if(Input.touchCount > 0){
                    Input.touches[0].phase = TouchPhase.Ended;
                }
            break;
            case "key":
                // The key's name is not read, so any "key" command lifts Space.
                Input.keysUp.Add(KeyCode.Space);
            break;
            case "click":
                // The click runs inside Frame after Update, once, since frames stays 1.
                events = () => Click(words[1], words.Length > 2 ? words[2] : null);
            break;
            case "show":
                // frames stays 1, so show also advances time by one frame.
                Show();
            break;
            default:
                Console.WriteLine("Commands: wait N, touch X Y, drag X Y, release, key space, click TYPE.METHOD [ARG], show");
                // Unknown commands leave time where it is.
                frames = 0;
            break;
        }
        // Each frame is 0.02 s of unscaled time, so "wait 50" is one second.
        for(int i = 0; i < frames; i++){
            Engine.Frame(events);
        }
    }

    /// <summary>
    /// What a UI button does: calls the public method on the active component of that type.
    /// </summary>
    static void Click(string target, string arg)
    {
        // Only components on active objects are searched, by simple type name, and the first match
        // wins. For example, "GameManager.pauseGame" gives GameManager and pauseGame.
        string[] names = target.Split('.');
        Component component = Engine.All<Component>().First(c => c.GetType().Name == names[0]);
        MethodInfo method = component.GetType().GetMethod(names[1]);
        // At most one argument, converted to the first parameter's type, so "99" becomes an int
        // for a method taking int.
        object[] args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType) };
        method.Invoke(component, args);
    }

    /// <summary>
    /// "0.##" rounds to two decimals and drops trailing zeros, so -4 prints as -4 and 1.499 as 1.5.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene + ", time scale " + Time.timeScale);
        foreach(GameObject obj in Engine.objects.Where(o => o.activeSelf)){
            Transform transform = obj.transform;
            string line = obj.name + " at (" + transform.position.x.ToString("0.##") + ", " + transform.position.y.ToString("0.##") + ")";
            if(transform.rotation.eulerAngles.z != 0){
                line += " rotated " + transform.rotation.eulerAngles.z;
            }
            Animator animator = obj.GetComponent<Animator>();
            if(animator != null){
                line += string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + p.Value));
            }
            Text text = obj.GetComponent<Text>();
            if(text != null){
                line += " \"" + text.text + "\"";
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// The GameObject constructor registers the object with the engine, and z is always 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// The objects that the scripts look up or are wired to, by build index; art and sound are
    /// blank placeholders.
    /// </summary>
    static void BuildScene(int index)
    {
        // Every scene gets a LevelLoader, so scene-changing clicks always have a target.
        Make("LevelLoader", 0, 0).AddComponent<LevelLoader>();
        switch(index){
            case 0:
                string[] tracks = {"Gameplay 1", "Gameplay 2", "Gameplay 3", "Gameplay 4", "Princess Quest", "Princess Quest (No Boing)"};
                // Gives clip i a length of 20 + 5 * i seconds: Gameplay 1 is 20 s, Princess Quest
                // 40 s and Princess Quest (No Boing) 45 s. Only scene 0 builds the AudioManager.
                Make("AudioManager", 0, 0).AddComponent<AudioManager>().sounds = tracks.Select((track, i) => new Sound {
                    name = track, clip = new AudioClip { name = track, length = 20 + 5 * i }, volume = 1, pitch = 1 }).ToArray();
            break;
            case 1:
                GameObject earth = Make("Earth", 0, 0, "Earth");
                // Adding a RectTransform removes the plain Transform, so Earth's position becomes
                // (0.65, -4) and Make's (0, 0) is discarded.
                earth.AddComponent<RectTransform>().position = new Vector3(0.65f, -4, 0);
                earth.AddComponent<Animator>();
                earth.AddComponent<CircleCollider2D>().radius = 2;
                GameManager gameManager = Make("GameManager", 0, 0).AddComponent<GameManager>();
                // While BuildScene runs, Awake is held back, so these cross references are set
                // before any script wakes.
                gameManager.earthController = earth.AddComponent<EarthController>();
                gameManager.earthController.gameManager = gameManager.gameObject;
                gameManager.wasteSpawner = Make("WasteSpawner", 0, 5).AddComponent<WasteSpawner>();
                string[] bins = {"Biodegradable", "Recyclable", "Non-Biodegradable"};
                string[][] waste = {
                    new[] {"Apple", "Banana", "Chicken", "Fish Bone"},
                    new[] {"Bottle", "Newspaper", "Soda Can", "Plate"},
                    new[] {"Shake", "Plastic Bag", "Styrofoam", "Broken Window"}};
                ObjectPooler pooler = Make("ObjectPooler", 0, 0).AddComponent<ObjectPooler>();
                pooler.pools = new System.Collections.Generic.List<ObjectPooler.Pool>();
                for(int i = 0; i < 3; i++){
                    // Bins sit at x -2.4 and y 2, 0.5 and -1 (2 - 1.5 * i), tagged with the bin's
                    // name.
                    GameObject bin = Make(bins[i] + " Bin", -2.4f, 2 - 1.5f * i, bins[i]);
                    bin.AddComponent<Animator>();
                    bin.AddComponent<CircleCollider2D>();
                    bin.AddComponent<TrashBinController>();
                    foreach(string item in waste[i]){
                        GameObject prefab = Make(item, 0, 0);
                        // Inactive prefabs are left out of Engine.All, so they neither fall nor
                        // collide. Their copies start inactive too.
                        prefab.SetActive(false);
                        // Effective gravity is -9.81 * 0.025 ≈ -0.245 units per second squared.
                        prefab.AddComponent<Rigidbody2D>().gravityScale = 0.025f;
                        prefab.AddComponent<CircleCollider2D>().radius = 0.4f;
                        prefab.AddComponent<DragScript>();
                        WasteCollider wasteCollider = prefab.AddComponent<WasteCollider>();
                        wasteCollider.points = 10;
                        wasteCollider.belongsTo = bins[i];
                        wasteCollider.wasteObject = prefab;
                        // Twelve pools, one per item, each tagged with the item's name and holding
                        // 3 copies.
                        pooler.pools.Add(new ObjectPooler.Pool { tag = item, prefab = prefab, size = 3 });
                    }
                }
            break;
            case 2:
                GameManager results = Make("GameManager", 0, 0).AddComponent<GameManager>();
                results.biodegradableScore = Make("Biodegradable Score", -1, 1).AddComponent<Text>();
                results.recyclableScore = Make("Recyclable Score", 0, 1).AddComponent<Text>();
                results.nonBiodegradableScore = Make("Non-Biodegradable Score", 1, 1).AddComponent<Text>();
                results.totalScore = Make("Total Score", 0, 0).AddComponent<Text>();
            break;
            case 3:
                Make("Hyperlink", 0, -2).AddComponent<Hyperlink>();
            break;
        }
    }
}
