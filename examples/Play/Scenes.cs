// Unity's part of the start: builds the scenes "Office" (build index 0) and "SampleScene" (1) in code
// from the real scripts, setting the fields that Unity's scene loading would set. No art: models are
// empty objects with blank materials.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Register hands both builders to Engine; when a scene loads, Engine runs its builder with loading
/// counted up, so Awake and OnEnable wait until every object exists and every field below is set.
/// </summary>
public static class Scenes
{
    public const int PlayerLayer = 11;

    /// <summary>
    /// Each name becomes one Country; the third, at index 2, is the one whose StatShower gets
    /// countryName instead of a Country reference.
    /// </summary>
    public static readonly string[] CountryNames = { "Northland", "Eastmark", "Southia" };

    public static void Register()
    {
        // Array order is the build order, so Office is index 0 and SampleScene is 1; the names are
        // what LoadScene looks up.
        Engine.SetScenes(("Office", Office), ("SampleScene", Mission));
    }

    /// <summary>
    /// A null parent leaves a root object; the position is set after parenting, so x, y and z are
    /// relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// The Text sits on its own child object, and that object's name is what Program's screen
    /// printout shows before the text.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The label inside takes the panel's name, and the panel starts inactive, so its text is not
    /// printed until a script activates it.
    /// </summary>
    static GameObject Panel(string name, Transform parent, string text)
    {
        GameObject panel = Make(name, parent);
        Label(name, panel.transform, text);
        panel.SetActive(false);
        return panel;
    }

    static void Sounds(params string[] names)
    {
        // Every name becomes a Sound with an empty clip, volume 1 and pitch 1, on a new root
        // AudioManager object.
        Make("AudioManager", null).AddComponent<AudioManager>().sounds = names.Select(n => new Sound { name = n, clip = new AudioClip(), volume = 1, pitch = 1 }).ToArray();
    }

    /// <summary>Sets a private [SerializeField] field, as the scene file would.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField searches only the object's own type, so a misspelt name or a private field
        // declared in a base class gives null, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Office()
    {
        Transform canvas = Make("Canvas", null).AddComponent<Canvas>().transform;
        // Warning must stay the canvas's first child, because Program's warning and hide commands
        // take the Canvas's child 0 as the warning panel.
        Panel("Warning", canvas, "Start a mission? The day will be over.");
        // Unity keeps no fixed order of Start between objects; here the computer starts first.
        ComputerManager computer = Make("Computer", canvas).AddComponent<ComputerManager>();
        Sounds("song");
        foreach (string name in CountryNames)
        {
            // Each country's child 0 is its button label and child 1 is its panel; Program's
            // select, close and news commands take GetChild(1) as the panel, so this creation
            // order must hold.
            Country country = Make(name, canvas).AddComponent<Country>();
            Label(name + " button", country.transform, name);
            GameObject panel = Make(name + " panel", country.transform);
            Transform stats = Make(name + " stats", panel.transform).transform;
            // Four empty stat labels sit under one stats object, in the order economy, disease,
            // crime, happiness.
            foreach (string stat in new[] { "economy", "disease", "crime", "happiness" })
            {
                Label(name + " " + stat, stats);
            }
            Label(name + " name", panel.transform, name);
            Label(name + " news", panel.transform);
            StatShower leader = Make(name + " leader", panel.transform).AddComponent<StatShower>();
            // Five labels go under the leader object: the first reads Leader, and the other four
            // start empty.
            for (int i = 0; i < 5; i++)
            {
                Label(name + " leader", leader.transform, i == 0 ? "Leader" : "");
            }
            // The third country's StatShower gets only countryName; the first two get their
            // Country in c instead.
            if (name == CountryNames[2])
            {
                leader.countryName = name;
            }
            else
            {
                leader.c = country;
            }
            // The panel is deactivated only after all its children exist, so it starts hidden like
            // the other panels.
            panel.SetActive(false);
        }
        News news = Make("News", null).AddComponent<News>();
        news.realNews = new[] { "The harvest was the best in ten years.", "The central bank raised its rates." };
        news.fakeNews = new[] { "The leader can talk to birds.", "The moon now belongs to the opposition." };
        news.uselessNews = new[] { "It rained on Tuesday.", "A local cat turned twelve." };
        Transform pictures = Make("Pictures", canvas).AddComponent<PictureChooser>().transform;
        // Three inactive pictures, Picture 1 to Picture 3, become children of the PictureChooser
        // object.
        for (int i = 1; i <= 3; i++)
        {
            Make("Picture " + i, pictures).SetActive(false);
        }
        // Setting these fields after AddComponent still puts them in place before Awake and Start,
        // since Engine holds Awake back until the whole scene is built.
        computer.daysText = Label("Days", canvas);
        computer.gameOver = Panel("Game over", canvas, "Game over: the days are up.");
    }

    /// <summary>A body 1.6 high with a head above it and a model whose parts and materials NPCRandomize picks.</summary>
    static GameObject Person(string name, string tag, int layer, float x, float z, NPCRandomize.NPCType type)
    {
        // The person's child 0 is the model and child 1 is the head; Mission reads both by index,
        // taking the Animator from child 0 and the guard's shootPoint from child 1.
        GameObject person = Make(name, null, x, 0, z);
        person.tag = tag;
        person.layer = layer;
        person.AddComponent<Rigidbody>();
        person.AddComponent<NavMeshAgent>();
        GameObject model = Make(name + " model", person.transform);
        model.AddComponent<Animator>();
        model.AddComponent<Renderer>();
        NPCRandomize randomize = model.AddComponent<NPCRandomize>();
        randomize.type = type;
        // Each private part list of NPCRandomize gets one inactive object named after the list;
        // the strings must match those field names exactly, since Set finds them by reflection.
        foreach (string parts in new[] { "extraParts", "hairs", "workerParts", "guardParts", "presidentParts" })
        {
            GameObject part = Make(name + " " + parts, model.transform);
            part.SetActive(false);
            Set(randomize, parts, new[] { part });
        }
        foreach (string role in new[] { "worker", "guard", "president" })
        {
            // One Material per role, named worker, guard or president, goes into workerMats,
            // guardMats and presidentMats.
            Set(randomize, role + "Mats", new[] { new Material { name = role } });
        }
        // The head box sits at 1.75, above the 1.6 body, and carries the tag Head and the person's
        // layer.
        GameObject head = Make(name + " head", person.transform, 0, 1.75f, 0);
        head.tag = "Head";
        head.layer = layer;
        head.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        return person;
    }

    static void Capsule(GameObject person)
    {
        CapsuleCollider body = person.AddComponent<CapsuleCollider>();
        // A center of 0.8 and a height of 1.6 make the capsule reach from the feet at 0 up to 1.6.
        body.center = new Vector3(0, 0.8f, 0);
        body.radius = 0.4f;
        body.height = 1.6f;
    }

    static void Cone(GameObject watcher, float radius)
    {
        FieldOfView view = watcher.AddComponent<FieldOfView>();
        view.viewRadius = radius;
        view.viewAngle = 90;
        // 1 << 11 = 2048 selects only the player's layer; obstacleMask 1 is layer 0 alone.
        view.targetMask = 1 << PlayerLayer;
        view.obstacleMask = 1;
    }

    static GameObject Zone(string name, float x, float z, Vector3 size)
    {
        GameObject zone = Make(name, null, x, 0, z);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // With the center raised by 1, a size with height 4 spans from 1 below the zone's origin
        // to 3 above it; Engine sends OnTriggerEnter to the zone's scripts when another collider
        // starts to overlap it.
        box.center = new Vector3(0, 1, 0);
        box.size = size;
        return zone;
    }

    static Transform Spawn(string name, float x, float y, float z, float yaw)
    {
        Transform spawn = Make(name, null, x, y, z).transform;
        // Yaw turns about the y axis in degrees, so 180 faces toward -z and 270 faces toward -x.
        spawn.rotation = Quaternion.Euler(0, yaw, 0);
        return spawn;
    }

    static void Mission()
    {
        Transform canvas = Make("Canvas", null).AddComponent<Canvas>().transform;
        Panel("Warning", canvas, "You are being watched!");
        GameObject ranAway = Panel("Ran away", canvas, "The politician got away, and so did you.");
        GameObject success = Panel("Success", canvas, "The politician is dead. His stats:");
        GameObject gameOver = Panel("Game over", canvas, "Game over.");
        Sounds("songloop", "Speach1", "Speach2", "Cheers", "PoliticScream", "Scream", "SilencedShot", "Headshot", "Hurt1", "Hurt2", "Hurt3", "BadHurt1", "BadHurt2", "gunSound1");

        GameObject player = Make("Player", null);
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        MovementController controller = player.AddComponent<MovementController>();
        controller.movementSpeed = 5;
        controller.shootRange = 100;
        // 1 | 1 << 8 | 1 << 9 | 1 << 10 = 1793: layer 0 plus the guard (8), politician (9) and
        // plebs (10) layers, which leaves out the player's own layer 11.
        controller.hitDetection = 1 | 1 << 8 | 1 << 9 | 1 << 10;
        controller.gameOverPanel = gameOver;
        GameObject eye = Make("Main Camera", player.transform, 0, 1.75f, 0);
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        eye.AddComponent<MouseLook>();
        // Program's shoot command finds PistolSounds and PistolParticles through
        // GetComponentInChildren on the player, so they must stay under it.
        GameObject gun = Make("Gun", player.transform, 0.3f, 1.5f, 0.5f);
        gun.AddComponent<Animator>();
        gun.AddComponent<PistolSounds>();
        Set(gun.AddComponent<PistolParticles>(), "particle", gun.AddComponent<ParticleSystem>());
        GameObject runner = Make("Runner", player.transform);
        runner.tag = "RunAway";
        // Layer 2 is Unity's built-in Ignore Raycast layer, and it is also outside hitDetection.
        runner.layer = 2;
        runner.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);

        GameObject escape = Zone("Escape point", 25, 10, new Vector3(4, 4, 4));
        escape.AddComponent<PolititianEscape>();
        GameObject politician = Person("Politician", "Politician", 9, 0, 10, NPCRandomize.NPCType.President);
        Capsule(politician);
        PoliticianBehaviour speaker = politician.AddComponent<PoliticianBehaviour>();
        speaker.escapePoint = escape.transform;
        speaker.anim = politician.transform.GetChild(0).GetComponent<Animator>();
        // The two plebs stand on either side of the politician, at x -2 and 2 and z 10.
        foreach (float x in new[] { -2f, 2f })
        {
            GameObject pleb = Person("Pleb", "Plebs", 10, x, 10, NPCRandomize.NPCType.Worker);
            Capsule(pleb);
            pleb.AddComponent<PlebBehaviour>();
        }
        RunAway runAway = Zone("Run-away zone", 0, -10, new Vector3(10, 4, 4)).AddComponent<RunAway>();
        runAway.presRunPanel = ranAway;
        runAway.successPanel = success;
        runAway.gameOverPanel = gameOver;
        runAway.corruption = Label("Corruption", success.transform);
        runAway.kindness = Label("Kindness", success.transform);
        runAway.intimidation = Label("Intimidation", success.transform);
        runAway.knowledge = Label("Knowledge", success.transform);

        // Prefab keeps the guard out of the scene; the components added below belong to the
        // original that Instantiate copies, and Engine's copy points shootPoint and anim at the
        // copy's own children.
        GameObject guard = Engine.Prefab(Person("Guard", "Enemies", 8, 0, 0, NPCRandomize.NPCType.Guard));
        BoxCollider guardBody = guard.AddComponent<BoxCollider>();
        guardBody.center = new Vector3(0, 0.8f, 0);
        guardBody.size = new Vector3(0.8f, 1.6f, 0.8f);
        GuardBehaviour guardBehaviour = guard.AddComponent<GuardBehaviour>();
        guardBehaviour.shootPoint = guard.transform.GetChild(1);
        guardBehaviour.anim = guard.transform.GetChild(0).GetComponent<Animator>();
        guardBehaviour.targetMask = 1 << PlayerLayer;
        guard.GetComponent<NavMeshAgent>().stoppingDistance = 2;
        Cone(guard, 8);
        GameObject securityCamera = Engine.Prefab(Make("Security camera", null));
        securityCamera.tag = "Cameras";
        securityCamera.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        // FreezeAll keeps the camera out of Engine's motion step, which moves only bodies with no
        // constraints.
        securityCamera.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        Cone(securityCamera, 7);

        GameManager manager = Make("GameManager", null).AddComponent<GameManager>();
        manager.guard = guard;
        manager.camera = securityCamera;
        // Ten guard spawn points run from x -4.5 to 4.5 in steps of 1 at z 18, facing -z toward
        // the politician at z 10.
        manager.guardSpawnPoints = Enumerable.Range(0, 10).Select(i => Spawn("Guard spawn", -4.5f + i, 0, 18, 180)).ToArray();
        // Ten camera spawn points sit at x 12 and height 1, running from z -4 to 14 in steps of 2
        // and facing -x.
        manager.cameraSpawnPoints = Enumerable.Range(0, 10).Select(i => Spawn("Camera spawn", 12, 1, -4 + 2 * i, 270)).ToArray();
    }
}
