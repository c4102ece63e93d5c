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
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        SceneManager.LoadScene("Office");
        Program.Run(0);
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static Country[] Countries => Object.FindObjectsOfType<Country>();

    static string[] Texts(string name) => Object.FindObjectsOfType<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();

    static string Text(string name) => Texts(name).Single();

    static bool Shows(string name) => Texts(name).Any();

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Command(command), command);
        }
    }

    /// <summary>Starts a mission against the first country, with a leader of these stats.</summary>
    static void Mission(int corruption, int kindness, int intimidation, int knowledge)
    {
        Country country = Countries[0];
        country.curroption = corruption;
        country.kindness = kindness;
        country.intimidation = intimidation;
        country.knowledge = knowledge;
        Do("mission 1");
    }

    [Fact]
    public void AHeadshotOnANewGamesFirstMissionThenRunningAwayShowsTheSuccessPanel()
    {
        Mission(1, 2, 3, 4);
        Do("shoot");
        Assert.True(Find<PoliticianBehaviour>().isDead);
        Do("move 0 -1 2");
        Assert.True(Shows("Success"));
        Assert.False(Shows("Game over"));
        Assert.Equal(29, PlayerPrefs.GetInt("daysLeft"));
    }

    [Fact]
    public void NewsShowsOneOfTheNewsLinesOnTheCountrysPanel()
    {
        Do("select 2", "news 2");
        News news = Find<News>();
        Assert.Contains(Text("Eastmark news"), news.realNews.Concat(news.fakeNews).Concat(news.uselessNews));
    }
}
