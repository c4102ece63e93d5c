// The start: loads "Office", runs frames of 0.02 s and reads commands from standard input, one a line,
// turning each into the input or button click that Unity would deliver. After each command it prints
// the screen: every active Text as its name and its text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public const float Step = 0.02f;

    const string Help = "Commands, countries counted from 1:\n"
        + "  in the office: next | select N | close N | news N | warning | hide | mission N | restart\n"
        + "  in the mission: move H V SECONDS | look X Y | shoot | wait SECONDS | back | restart";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Office");
        Run(0);
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (!Command(line))
            {
                Console.WriteLine(Help);
            }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Runs frames for that long, at least one, holding the movement axes; a loaded scene gets one more frame to start.</summary>
    public static void Run(float seconds, float horizontal = 0, float vertical = 0)
    {
        for (int i = 0; i < Math.Max(1, Math.Round(seconds / Step)); i++)
        {
            Engine.SetAxis("Horizontal", horizontal);
            Engine.SetAxis("Vertical", vertical);
            if (Engine.Frame(Step))
            {
                Engine.Frame(Step);
            }
        }
    }

    public static string Screen()
    {
        return "[" + SceneManager.GetActiveScene().name + "]\n" + string.Join("\n", Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text));
    }

    /// <summary>Carries out one command; false when it is unknown, a number is missing, or it does not belong to this scene.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        bool Has(int count) => n.Length >= count && n.Take(count).All(float.IsFinite);
        ComputerManager computer = Object.FindObjectOfType<ComputerManager>();
        MovementController player = Object.FindObjectOfType<MovementController>();
        Country[] countries = Object.FindObjectsOfType<Country>();
        GameObject country = Has(1) && n[0] >= 1 && n[0] <= countries.Length ? countries[(int)n[0] - 1].gameObject : null;
        GameObject panel = country ? country.transform.GetChild(1).gameObject : null;
        GameObject warning = computer ? Object.FindObjectOfType<Canvas>().transform.GetChild(0).gameObject : null;
        try
        {
            switch (words.FirstOrDefault())
            {
                case "next" when computer:
                    computer.NextDay();
                    break;
                case "select" when panel:
                    computer.SelectCountry(panel);
                    break;
                case "close" when panel:
                    computer.CloseCountry(panel);
                    break;
                case "news" when panel:
                    computer.UpdateCountryNews(panel);
                    break;
                case "warning" when computer:
                    computer.ShowWarning(warning);
                    break;
                case "hide" when computer:
                    computer.HideWarning(warning);
                    break;
                case "mission" when country:
                    computer.StartMission(country);
                    break;
                case "restart" when computer:
                    computer.Refix();
                    break;
                case "restart" when player:
                    Object.FindObjectOfType<GameManager>().Refix();
                    break;
                case "move" when player && Has(3):
                    Run(n[2], n[0], n[1]);
                    return true;
                case "look" when player && Has(2):
                    Engine.SetAxis("Mouse X", n[0]);
                    Engine.SetAxis("Mouse Y", n[1]);
                    break;
                case "shoot" when player:
                    // Mouse0 for one frame, then the shoot clip's animation events.
                    Engine.PressKey(KeyCode.Mouse0);
                    Run(0);
                    player.GetComponentInChildren<PistolSounds>().PlayPistolSound(1);
                    player.GetComponentInChildren<PistolParticles>().PlayParticles();
                    return true;
                case "wait" when Has(1):
                    Run(n[0]);
                    return true;
                case "back" when player:
                    Object.FindObjectOfType<RunAway>().LoadPoliticianRun();
                    break;
                default:
                    return false;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        Run(0);
        return true;
    }
}
