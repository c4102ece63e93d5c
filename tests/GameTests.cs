// The game's jobs, played through the scenes that examples/Play builds and the commands it takes.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts here. The saves are wiped
    /// because PlayerPrefs is a static dictionary that outlives a test. The seed is fixed at 7 so
    /// the generated stats repeat from run to run. LoadScene only marks the scene as pending, so
    /// Program.Run(0) follows it before any test reads the scene.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        SceneManager.LoadScene("Office");
        Program.Run(0);
    }

    /// <summary>
    /// T must be a component type, because FindObjectsOfType searches only components. The result
    /// is null when nothing matches.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static Country[] Countries => Object.FindObjectsOfType<Country>();

    /// <summary>
    /// Gives the texts of every Text whose object has this name. An empty result is how Shows
    /// reports a panel as hidden.
    /// </summary>
    static string[] Texts(string name) => Object.FindObjectsOfType<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();

    /// <summary>
    /// Single throws on zero matches or on more than one, so this also asserts that exactly one
    /// Text has the name.
    /// </summary>
    static string Text(string name) => Texts(name).Single();

    static bool Shows(string name) => Texts(name).Any();

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // The command is passed as the assert message, so a command that returns false fails
            // the test under its own text.
            Assert.True(Program.Command(command), command);
        }
    }

    /// <summary>Starts a mission against the first country, with a leader of these stats, saved as the game saves them.</summary>
    static void Mission(int corruption, int kindness, int intimidation, int knowledge)
    {
        Country country = Countries[0];
        // The key is the country name plus "polititian", which gives "Northlandpolititian" for the
        // first country. The array order is corruption, kindness, intimidation, knowledge.
        PlayerPrefsX.SetIntArray(country.name + "polititian", new[] { corruption, kindness, intimidation, knowledge });
        // The live country gets the same values as the save before "mission 1" runs.
        country.curroption = corruption;
        country.kindness = kindness;
        country.intimidation = intimidation;
        country.knowledge = knowledge;
        Do("mission 1");
    }

    /// <summary>What the action prints, the stand-in's messages of scripts that threw included.</summary>
    static string Printed(System.Action action)
    {
        var console = new System.IO.StringWriter();
        System.Console.SetOut(console);
        action();
        // Output goes back to a new auto-flushing stdout writer, not to the writer that was in
        // place before.
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        return console.ToString();
    }

    static bool Playing(string sound) => System.Array.Find(AudioManager.instance.sounds, s => s.name == sound).source.isPlaying;

    static int[] LeaderStats(Country c) => new[] { c.curroption, c.kindness, c.intimidation, c.knowledge };

    /// <summary>
    /// Reads the first child of the country's second child. Collect walks depth first and includes
    /// inactive texts, so the order is economy, disease, crime, happiness, matching the stat arrays
    /// compared below.
    /// </summary>
    static string[] StatTexts(Country c) => c.transform.GetChild(1).GetChild(0).GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();

    /// <summary>Puts the target 5 ahead of the player, at that height, and shoots.</summary>
    static void ShootAt(Component target, float height = 0)
    {
        target.transform.position = new Vector3(0, height, 5);
        Do("shoot");
    }

    [Fact]
    public void TheStrategyScreenOpensWithThirtyDaysAndEachCountrysSavedStats()
    {
        Assert.Equal("Days Left: 30", Text("Days"));
        foreach (Country c in Countries)
        {
            int[] stats = { c.economy, c.desease, c.crime, c.happiness };
            Assert.Equal(stats.Select(s => s.ToString()), StatTexts(c));
            Assert.Equal(stats, PlayerPrefsX.GetIntArray(c.name));
            // The economy must be a multiple of 10000 inside 100000 to 490000.
            Assert.Equal(0, c.economy % 10000);
            Assert.InRange(c.economy, 100000, 490000);
            Assert.InRange(c.desease, 200, 980);
            Assert.InRange(c.crime, 100, 490);
            Assert.InRange(c.happiness, 10, 49);
            Assert.All(LeaderStats(c), s => Assert.InRange(s, 0, 10));
        }
    }

    [Fact]
    public void NextDayCountsDownMovesTheStatsAndEndsTheGameOnTheLastDay()
    {
        // Copied so that the later NotEqual compares against the values from before the day
        // passed.
        int[] before = Countries[0].GetStats().ToArray();
        Do("next");
        Assert.Equal("Days Left: 29", Text("Days"));
        Assert.Equal(29, PlayerPrefs.GetInt("daysLeft"));
        Assert.NotEqual(before, Countries[0].GetStats());
        foreach (Country c in Countries)
        {
            // With kindness and knowledge at 10 for every country, the remaining days must still
            // leave disease and crime at zero or above.
            c.kindness = c.knowledge = 10;
        }
        // Runs 29 times, from 29 down to 1, so the 30th "next" overall is the one that must show
        // "Game over".
        for (int day = 29; day > 0; day--)
        {
            Assert.False(Shows("Game over"));
            Do("next");
        }
        Assert.True(Shows("Game over"));
        Assert.All(Countries, c => Assert.True(c.desease >= 0 && c.crime >= 0));
        Assert.Equal(Countries[0].GetStats().Select(s => s.ToString()), StatTexts(Countries[0]));
    }

    [Fact]
    public void SelectingACountryShowsItsPanelWithTheLeaderAndClosingHidesIt()
    {
        // Command numbers are 1-based, so 1 and 3 select Countries[0] and Countries[2].
        foreach (int n in new[] { 1, 3 })
        {
            Country c = Countries[n - 1];
            Do("select " + n);
            // The panel texts are named "<country> economy", "disease", "crime" and "happiness".
            // They are joined in that order to match StatTexts.
            Assert.Equal(StatTexts(c), Texts(c.name + " economy").Concat(Texts(c.name + " disease")).Concat(Texts(c.name + " crime")).Concat(Texts(c.name + " happiness")));
            // All five leader lines share the name "<country> leader": a header, then the four
            // stats.
            Assert.Equal(new[] { "Leader", "Corruption: " + c.curroption, "Kindness: " + c.kindness, "Intimidation: " + c.intimidation, "Knowledge: " + c.knowledge }, Texts(c.name + " leader"));
            Do("close " + n);
            Assert.False(Shows(c.name + " leader"));
        }
        Do("warning");
        Assert.True(Shows("Warning"));
        Do("hide");
        Assert.False(Shows("Warning"));
    }

    [Fact]
    public void AMissionSavesTheLeaderAndSpawnsACameraPerKnowledgeAndAGuardPerIntimidation()
    {
        Mission(1, 2, 3, 4);
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { "Corruption", "Kindness", "Intimidation", "Knowledge" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal("Northlandpolititian", PlayerPrefs.GetString("CountryName"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // With knowledge 4 and intimidation 3, the mission must hold four Cameras-tagged cones and
        // three guards.
        Assert.Equal(4, Object.FindObjectsOfType<FieldOfView>().Count(f => f.CompareTag("Cameras")));
        Assert.Equal(3, Object.FindObjectsOfType<GuardBehaviour>().Length);
    }

    [Fact]
    public void RestartWipesTheSaveFromTheOfficeAndFromTheMission()
    {
        // The first pass restarts from the office. The second restarts from inside a mission. Each
        // pass first spends a day, so the return to 30 shows.
        foreach (string[] restart in new[] { new[] { "restart" }, new[] { "mission 1", "restart" } })
        {
            Do("next");
            int[] before = Countries[0].GetStats().ToArray();
            Do(restart);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("", PlayerPrefs.GetString("CountryName"));
            Assert.Equal("Days Left: 30", Text("Days"));
            Assert.Equal(30, PlayerPrefs.GetInt("daysLeft"));
            // The stats must be regenerated, not restored.
            Assert.NotEqual(before, Countries[0].GetStats());
        }
    }

    [Fact]
    public void AHeadshotOnANewGamesFirstMissionThenRunningAwayShowsTheSuccessPanelAndANewLeader()
    {
        // Saved so the last asserts can check that a mission leaves the country's own stats
        // untouched.
        int[] countryStats = Countries[0].GetStats().ToArray();
        Mission(1, 2, 3, 4);
        Do("shoot");
        PoliticianBehaviour politician = Find<PoliticianBehaviour>();
        Assert.True(politician.isDead);
        // One headshot leaves health at 100 - 250 = -150.
        Assert.Equal(100 - 250, politician.health);
        Assert.True(politician.playerShot && Find<PlebBehaviour>().playerShot);
        Assert.DoesNotContain("Exception", Printed(() => Do("wait 0.1")));
        Assert.All(Object.FindObjectsOfType<GuardBehaviour>(), g => Assert.True(g.playerShot));
        Do("move 0 -1 2");
        Assert.True(Shows("Success"));
        Assert.False(Shows("Game over"));
        // The success panel shows the leader's saved stats 1, 2, 3, 4 in texts named after each
        // stat.
        Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { "Corruption", "Kindness", "Intimidation", "Knowledge" }.Select(Text));
        Assert.Equal(29, PlayerPrefs.GetInt("daysLeft"));
        Do("back");
        Assert.Equal("Days Left: 29", Text("Days"));
        Assert.Equal(countryStats, Countries[0].GetStats());
        // A new leader replaces the killed one, and it is saved under the same key the mission
        // read.
        Assert.NotEqual(new[] { 1, 2, 3, 4 }, LeaderStats(Countries[0]));
        Assert.Equal(LeaderStats(Countries[0]), PlayerPrefsX.GetIntArray("Northlandpolititian"));
    }

    [Fact]
    public void AShotGuardAlertsEverybodyAndDiesOfThreeBodyShotsAPlebOfOneAndAShotCameraStopsWatching()
    {
        // Intimidation 1 and knowledge 1 give one guard and one camera.
        Mission(0, 5, 1, 1);
        Do("look 0 -1");
        GuardBehaviour guard = Find<GuardBehaviour>();
        ShootAt(guard);
        Assert.True(Find<PoliticianBehaviour>().playerShot);
        Assert.All(Object.FindObjectsOfType<PlebBehaviour>(), p => Assert.True(p.playerShot));
        // The second body shot must leave the guard alive and the third must kill it.
        ShootAt(guard);
        Assert.False(guard.isDead);
        ShootAt(guard);
        Assert.True(guard.isDead);
        PlebBehaviour pleb = Find<PlebBehaviour>();
        ShootAt(pleb);
        Assert.True(pleb.isDead);
        Vector3 fallen = pleb.transform.position;
        Do("wait 0.5");
        // A dead pleb must stay exactly where it fell through half a second of updates.
        Assert.Equal(fallen, pleb.transform.position);
        FieldOfView camera = Object.FindObjectsOfType<FieldOfView>().Single(f => f.CompareTag("Cameras"));
        // Turned to face -z, toward the player, and shot at height 0.4. The position is set again
        // after the shot, so a false canSeePlayer after the wait comes from the shot, not from the
        // camera's angle or place.
        camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        ShootAt(camera, 0.4f);
        camera.transform.position = new Vector3(0, 0.4f, 5);
        Do("wait 0.5");
        Assert.False(camera.canSeePlayer);
    }

    [Fact]
    public void AConeThatSeesThePlayerWarnsAndAShotWhileWatchedAlertsEverybody()
    {
        // Knowledge 0 gives no Cameras-tagged cones by the rule checked above, so the cone that
        // warns here belongs to another object in the scene.
        Mission(0, 5, 1, 0);
        Do("wait 0.5");
        Assert.False(Shows("Warning"));
        Do("move 0 1 2.4", "wait 0.5");
        Assert.True(Shows("Warning"));
        Assert.True(Find<MovementController>().isBeingWatched);
        Do("look 0 5", "shoot");
        Assert.True(Find<GuardBehaviour>().playerShot && Find<PoliticianBehaviour>().playerShot);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AfterTheSpeechTheGuardsFollowTheLeaderWhoEscapesAndRunningAwayShowsTheRanAwayPanel(bool onlyTheHeadCollides)
    {
        Mission(0, 5, 2, 0);
        // With the capsule disabled, only the politician's remaining colliders can be hit. The
        // test must pass both ways.
        Find<PoliticianBehaviour>().GetComponent<CapsuleCollider>().enabled = !onlyTheHeadCollides;
        // The speech ends between 59.5 and 60.5 seconds of game time, which is when "Cheers" must
        // start.
        Do("wait 59.5");
        Assert.False(Playing("Cheers"));
        Do("wait 1");
        Assert.True(Playing("Cheers"));
        // The last argument is the precision, so every guard's destination z must round to 10.00.
        Assert.All(Object.FindObjectsOfType<GuardBehaviour>(), g => Assert.Equal(10, g.GetComponent<UnityEngine.AI.NavMeshAgent>().destination.z, 2));
        Do("wait 8");
        Assert.True(GameManager.instance.polititianEscaped);
        // Null here means the escaped politician's component is gone from the active scene.
        Assert.Null(Find<PoliticianBehaviour>());
        Do("move 0 -1 2");
        Assert.True(Shows("Ran away"));
        Assert.Equal(29, PlayerPrefs.GetInt("daysLeft"));
    }

    [Fact]
    public void AlertedGuardsShootThePlayerALifeAHitUntilTheGameIsOver()
    {
        Mission(0, 5, 10, 0);
        Do("look 0 -0.3", "shoot");
        MovementController player = Find<MovementController>();
        // Capped at 100 waits of 0.1 s, so the test fails rather than loops forever if the guards
        // never hit the player.
        for (int i = 0; i < 100 && player.lives > 0; i++)
        {
            Assert.False(Shows("Game over"));
            Do("wait 0.1");
        }
        Assert.True(player.lives <= 0);
        Assert.True(Shows("Game over"));
    }

    [Fact]
    public void LookingTurnsTheCameraAndWalkingFollowsItsView()
    {
        Mission(0, 5, 0, 0);
        // As the asserts expect, each look unit turns 15 degrees with the vertical inverted: 6
        // gives a yaw of 90 and -1 gives a pitch of 15.
        Do("look 6 -1");
        Transform eye = Camera.main.transform;
        Assert.Equal(90, eye.eulerAngles.y, 2);
        Assert.Equal(15, eye.eulerAngles.x, 2);
        // At a yaw of 90, forward points along +x, so walking must raise x into 4..7 while z stays
        // at 0.
        Do("move 0 1 1");
        Vector3 position = Find<MovementController>().transform.position;
        Assert.InRange(position.x, 4, 7);
        Assert.Equal(0, position.z, 2);
    }

    [Fact]
    public void RunningAwayWithOneDayLeftEndsTheGame()
    {
        // 29 "next" commands leave one day, so the run-away that follows must end the game instead
        // of showing Success.
        for (int day = 30; day > 1; day--)
        {
            Do("next");
        }
        Mission(0, 5, 0, 0);
        Do("shoot", "move 0 -1 2");
        Assert.True(Shows("Game over"));
        Assert.False(Shows("Success"));
    }

    [Fact]
    public void EachRoleWearsItsOwnPartsMaterialAndAnimatorLayer()
    {
        Mission(0, 5, 1, 0);
        foreach ((NPCRandomize.NPCType type, int part, int layer) in new[] { (NPCRandomize.NPCType.Worker, 2, 2), (NPCRandomize.NPCType.Guard, 3, 3), (NPCRandomize.NPCType.President, 4, 1) })
        {
            NPCRandomize npc = Object.FindObjectsOfType<NPCRandomize>().First(n => n.type == type);
            // Of children 0, 2, 3 and 4, only the role's part is active. Child 0 must be inactive
            // for every role.
            Assert.Equal(new[] { 0, 2, 3, 4 }.Select(i => i == part), new[] { 0, 2, 3, 4 }.Select(i => npc.transform.GetChild(i).gameObject.activeSelf));
            // The material is named after the role in lower case, for example "guard".
            Assert.Equal(type.ToString().ToLower(), npc.GetComponent<Renderer>().material.name);
            // Of animator layers 1 to 3, only the role's layer has weight 1; the others must read
            // 0.
            Assert.Equal(new[] { 1, 2, 3 }.Select(i => i == layer ? 1f : 0f), new[] { 1, 2, 3 }.Select(i => npc.GetComponent<Animator>().GetLayerWeight(i)));
        }
    }

    [Fact]
    public void TheAudioManagerPlaysAndStopsANamedSoundAndOnlyWarnsOfAnUnknownOne()
    {
        // "song" is already playing when the Office scene starts.
        Assert.True(Playing("song"));
        AudioManager.instance.Stop("song");
        Assert.False(Playing("song"));
        // An unknown sound name must only log the warning text, not throw.
        Assert.Contains("Sound: anthem not found!", Printed(() => AudioManager.instance.Play("anthem")));
        AudioManager.instance.Play("song");
        Assert.True(Playing("song"));
    }

    [Fact]
    public void ConesSeeNothingBehindAWallOrOutsideTheirAngleAndTheWarningStaysWhileAnotherSees()
    {
        Mission(0, 5, 0, 2);
        FieldOfView[] cameras = Object.FindObjectsOfType<FieldOfView>();
        // Camera 0 stands at (3, 0, 3) facing (-3, 0, -3), toward the player near the origin, so
        // it sees the player. Camera 1 at (0, 0, 4) faces +z, away from the player, so it does
        // not.
        cameras[0].transform.position = new Vector3(3, 0, 3);
        cameras[0].transform.rotation = Quaternion.LookRotation(new Vector3(-3, 0, -3));
        cameras[1].transform.position = new Vector3(0, 0, 4);
        cameras[1].transform.rotation = Quaternion.identity;
        Do("wait 0.5");
        Assert.True(cameras[0].canSeePlayer);
        Assert.False(cameras[1].canSeePlayer);
        Assert.True(Shows("Warning"));
        cameras[1].transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        // The GameObject constructor adds the object to the scene at once. The default unit box at
        // z = 2 spans z 1.5 to 2.5, between camera 1 at z = 4 and the player. It sits on layer 0.
        new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 2);
        Do("wait 0.5");
        Assert.False(cameras[1].canSeePlayer);
        Assert.True(Shows("Warning"));
        // Once camera 0 turns away, no cone sees the player, and the warning and isBeingWatched
        // must both clear.
        cameras[0].transform.rotation = Quaternion.identity;
        Do("wait 0.5");
        Assert.False(Shows("Warning"));
        Assert.False(Find<MovementController>().isBeingWatched);
    }

    [Fact]
    public void ASavedCountryLoadsItsStatsInsteadOfMakingNewOnes()
    {
        // Both arrays are saved before the Office is reloaded, so the country must read its stats
        // and its leader from them.
        PlayerPrefsX.SetIntArray("Northland", new[] { 1, 2, 3, 4 });
        PlayerPrefsX.SetIntArray("Northlandpolititian", new[] { 5, 6, 7, 8 });
        SceneManager.LoadScene("Office");
        Program.Run(0);
        Country c = Countries[0];
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { c.economy, c.desease, c.crime, c.happiness }.Concat(LeaderStats(c)));
    }

    [Fact]
    public void NewsShowsOneOfTheNewsLinesOnTheCountrysPanel()
    {
        // Country 2 is Eastmark. Its news text must be one of the real, fake or useless lines.
        Do("select 2", "news 2");
        News news = Find<News>();
        Assert.Contains(Text("Eastmark news"), news.realNews.Concat(news.fakeNews).Concat(news.uselessNews));
    }
}
