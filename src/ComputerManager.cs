/*
 * Runs the country-selection screen between missions. Start restores the day counter from
 * PlayerPrefs, frees the cursor and fills every country's stat panel. NextDay advances each
 * Country's stats and counts a day down, showing the game-over panel at zero. StartMission stores
 * the chosen country's politician traits in PlayerPrefs and loads the mission scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ComputerManager : MonoBehaviour
{
    public Image computerScreen;

    public int daysLeft = 30;
    public Text daysText;

    public GameObject gameOver;


    // Start is called before the first frame update
    void Start()
    {
        AudioManager.instance.Play("song");
        // GetInt returns 0 for a missing key, so a first run or a finished campaign takes the
        // branch below and restarts at 30 days.
        daysLeft = PlayerPrefs.GetInt("daysLeft");

        if (daysLeft <= 0)
        {
            daysLeft = 30;
            PlayerPrefs.SetInt("daysLeft", daysLeft);
        }


        UpdateDay();

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        Country[] countries = FindObjectsOfType<Country>();
        foreach (Country i in countries)
        {
            // Child 1 of each Country object is its stat panel. UpdateCountryStats climbs back to
            // the Country through that panel's parent.
            UpdateCountryStats(i.gameObject.transform.GetChild(1).gameObject);
        }
    }

    public void ShowWarning(GameObject warningPannel)
    {
        warningPannel.SetActive(true);
    }

    public void HideWarning (GameObject warningPannel)
    {
        warningPannel.SetActive(false);
    }

    public void SelectCountry(GameObject countryPanel)
    {
        countryPanel.SetActive(true);
        UpdateCountryStats(countryPanel);
    }

    public void CloseCountry(GameObject countryPanel)
    {
        countryPanel.SetActive(false);
    }

    public void StartMission(GameObject country)
    {
        SavePolititianStats(country);
        SceneManager.LoadScene("SampleScene",LoadSceneMode.Single);
    }

    private void SavePolititianStats(GameObject country)
    {
        PlayerPrefs.SetInt("Corruption" ,country.GetComponent<Country>().curroption);
        PlayerPrefs.SetInt("Kindness" ,country.GetComponent<Country>().kindness);
        PlayerPrefs.SetInt("Intimidation" ,country.GetComponent<Country>().intimidation);
        PlayerPrefs.SetInt("Knowledge" ,country.GetComponent<Country>().knowledge);
        // Child 1 of the panel holds the country name, so a country labelled X is stored as
        // "Xpolititian". Country uses the same key for its politician array.
        PlayerPrefs.SetString("CountryName" , country.transform.GetChild(1).GetChild(1).GetComponent<Text>().text + "polititian");
    }

    public void UpdateCountryStats(GameObject countryPanel)
    {

        for (int i = 0; i < 4; i ++)
        {
            // Child 0 of the panel holds four Text fields, filled in order with economy, disease,
            // crime and happiness. Each GetStats call also writes the country's array back to
            // PlayerPrefs.
            countryPanel.transform.GetChild(0).GetChild(i).GetComponent<Text>().text = countryPanel.transform.parent.GetComponent<Country>().GetStats()[i].ToString();
        }
    }

    public void NextDay ()
    {
        Country[] countries = FindObjectsOfType<Country>();

        foreach (var i in countries)
        {
            i.NextDayStats();
            UpdateCountryStats(i.transform.GetChild(1).gameObject);
        }

        // With daysLeft at 1, this reaches 0, is saved, and opens the game-over panel.
        daysLeft--;
        PlayerPrefs.SetInt("daysLeft", daysLeft);
        UpdateDay();

        if(daysLeft <= 0)
        {
            gameOver.SetActive(true);
        }
    }

    public void UpdateDay()
    {
        daysText.text = "Days Left: " + daysLeft;
    }

    public void UpdateCountryNews(GameObject country)
    {
        // Random.Range with int bounds excludes the upper one, so the topic is cast from 0, 1 or
        // 2.
        country.transform.GetChild(2).GetComponent<Text>().text = FindObjectOfType<News>().GetNews((NewsTopics)Random.Range(0, 3));
    }

    public void Refix()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
