/*
 * Holds one country's four condition values and its politician's four traits. Both are kept as int
 * arrays in PlayerPrefs, keyed by the country's name label. Awake loads the saved arrays or rolls
 * new random ones. NextDayStats applies one day of randomized change driven by the traits and
 * saves the result. GetStats refreshes and returns the cached four-value array that the selection
 * screen shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class Country : MonoBehaviour
{
    public int economy, desease, crime, happiness;

    public int curroption, kindness, intimidation, knowledge;

    /// <summary>
    /// Reused by every GetStats call, so callers all receive the same array instance.
    /// </summary>
    int[] stats = new int[4];

    private int selectNews;

    // Awake runs before any Start, so the stats are loaded before ComputerManager.Start shows and
    // saves them.
    void Awake()
    {
        int[] countryStats = PlayerPrefsX.GetIntArray(transform.GetChild(1).GetChild(1).GetComponent<Text>().text);

        // An empty array means nothing was stored under this country's name, so fresh values are
        // rolled and saved instead.
        if (countryStats.Length != 0)
        {
            economy = countryStats[0];
            desease = countryStats[1];
            crime = countryStats[2];
            happiness = countryStats[3];
        }
        else
        {
            GenerateCountryStats();
        }

        int[] politicianStats = PlayerPrefsX.GetIntArray(transform.GetChild(1).GetChild(1).GetComponent<Text>().text + "polititian");

        if(politicianStats.Length != 0)
        {
            curroption = politicianStats[0];
            kindness = politicianStats[1];
            intimidation = politicianStats[2];
            knowledge = politicianStats[3];
        }
        else
        {
            GeneratePoliticianStats();
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    int MaxValue(int[] collection)
    {
        // Reads element 0 before looping, so an empty array throws IndexOutOfRangeException.
        int maxValue = collection[0];
   
        for (int i = 1; i < collection.Length; i++)
        {
            if (collection[i] > maxValue)
                maxValue = collection[i];
        }
        return maxValue;
    }

    public void UpdateStats ()
    {
        stats[0] = economy;
        stats[1] = desease;
        stats[2] = crime;
        stats[3] = happiness;
        int[] countryData = new[] { economy, desease, crime, happiness };
        PlayerPrefsX.SetIntArray(transform.GetChild(1).GetChild(1).GetComponent<Text>().text, countryData);
    }

    public void NextDayStats()
    {
        // Economy is updated first, so the disease and happiness steps below see the new value.
        // Integer division such as 250000 / 10000 = 25 turns it into a small factor.
        economy -= (curroption * 5) * Random.Range(1, 5) + Random.Range(0, 1001);
        economy -= (desease) * Random.Range(1, 3) + Random.Range(0, 500);
        economy -= (crime) * Random.Range(1, 3) + Random.Range(0, 250);
        economy += (happiness) * Random.Range(1, 3) + Random.Range(0, 5000);
        economy += knowledge * Random.Range(5, 10) + Random.Range(0, 5000);
        economy += 10000;

        desease -= (kindness) * Random.Range(1, 3) + Random.Range(0, 10);
        desease -= (economy / 10000) * Random.Range(0, 4) + Random.Range(0, 5);
        desease += (crime / 100) * Random.Range(0, 4) + Random.Range(0, 10);
        desease += (intimidation * 4) * Random.Range(1, 5) + Random.Range(0, 20);
        desease -= (knowledge * 5) * Random.Range(1, 10) + Random.Range(0, 10);
        desease -= 20;
        // Disease and crime are floored at 0, while economy and happiness have no bounds.
        desease = (int)Mathf.Clamp(desease, 0f, Mathf.Infinity);

        crime += (curroption * 5) * Random.Range(1, 10) + Random.Range(0, 20);
        crime += (intimidation * 5) * Random.Range(0, 5) + Random.Range(0, 10);
        crime -= (kindness * 5) * Random.Range(1, 10) + Random.Range(0, 20);
        crime -= 20;
        crime = (int)Mathf.Clamp(crime, 0f, Mathf.Infinity);

        // Random.Range(1, 50) returns 1 to 49, so the divisor is never zero. Crime of 490 divided
        // by 1 removes 490 happiness, but divided by 49 it removes only 10.
        happiness -= crime / Random.Range(1, 50) + Random.Range(0, 20);
        happiness -= (desease) / Random.Range(1, 50) + Random.Range(0, 50);
        happiness -= curroption * 3 * Random.Range(1, 4) + Random.Range(0, 10);
        happiness += kindness * 3 * Random.Range(1, 10) + Random.Range(0, 50);
        happiness += economy / 10000 * Random.Range(0, 5) + Random.Range(0, 80);
        
        UpdateStats();
    }

    public void GeneratePoliticianStats()
    {
        // Integer Random.Range excludes the upper bound, so each trait lands between 0 and 10.
        curroption = Random.Range(0, 11);
        kindness = Random.Range(0, 11);
        intimidation = Random.Range(0, 11);
        knowledge = Random.Range(0, 11);

        int[] politicianData = new[] {curroption, kindness, intimidation, knowledge};
        PlayerPrefsX.SetIntArray(transform.GetChild(1).GetChild(1).GetComponent<Text>().text + "polititian", politicianData);
    }

    public void GenerateCountryStats()
    {
        // Each roll is 10 to 49, then scaled: economy 100000 to 490000, disease 200 to 980, crime
        // 100 to 490, happiness 10 to 49.
        economy = Random.Range(10, 50) * 10000;
        desease = Random.Range(10, 50) * 20;
        crime = Random.Range(10, 50) * 10;
        happiness = Random.Range(10, 50);
        int[] countryData = new[] { economy, desease, crime, happiness };
        PlayerPrefsX.SetIntArray(transform.GetChild(1).GetChild(1).GetComponent<Text>().text, countryData);
    }

    public int[] GetStats()
    {
        UpdateStats();
        return stats;
    }
}
