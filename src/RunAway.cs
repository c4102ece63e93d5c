/*
 * Ends a round when an object tagged RunAway enters this trigger after GameManager has flagged the
 * politician as escaped or dead. Either case decrements daysLeft in PlayerPrefs. It shows the
 * game-over panel when daysLeft reaches zero or below, and otherwise the retry or success panel,
 * with the cursor freed for the UI. After a kill, it also shows the stats stored under the current
 * country name before clearing them. LoadPoliticianRun loads the Office scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RunAway : MonoBehaviour
{
    public GameObject presRunPanel;
    public GameObject successPanel;
    public GameObject gameOverPanel;


    public Text corruption;
    public Text kindness;
    public Text intimidation;
    public Text knowledge;

    private void OnTriggerEnter(Collider other)
    {
        if (GameManager.instance.polititianEscaped && other.gameObject.CompareTag("RunAway"))
        {
            // GetInt returns 0 for a missing key. With daysLeft at 1 the value becomes 0 and game
            // over shows; with 3 it becomes 2.
            PlayerPrefs.SetInt("daysLeft", PlayerPrefs.GetInt("daysLeft") - 1);
            if (PlayerPrefs.GetInt("daysLeft") <= 0)
            {
                gameOverPanel.SetActive(true);
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                presRunPanel.SetActive(true);
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
        }
        // This is a separate if, not an else, so with both flags set both branches run and two
        // days are subtracted.
        if (GameManager.instance.polititianisDead && other.gameObject.CompareTag("RunAway"))
        {
            int[] stats = PlayerPrefsX.GetIntArray(PlayerPrefs.GetString("CountryName"));

            corruption.text = stats[0].ToString();
            kindness.text = stats[1].ToString();
            intimidation.text = stats[2].ToString();
            knowledge.text = stats[3].ToString();

            // After the stats are displayed, an empty array replaces the country's stored stats.
            int[] intsToSave = new int[0];
            PlayerPrefsX.SetIntArray(PlayerPrefs.GetString("CountryName"), intsToSave);
            PlayerPrefs.SetInt("daysLeft", PlayerPrefs.GetInt("daysLeft") - 1);
            Debug.Log(PlayerPrefs.GetInt("daysLeft"));
            if (PlayerPrefs.GetInt("daysLeft") <= 0)
            {
                gameOverPanel.SetActive(true);
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                successPanel.SetActive(true);
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }

        }
    }
    public void LoadPoliticianRun()
    {
        SceneManager.LoadScene("Office");
    }
}
