/*
 * Sets up a mission scene. Start finds the politician, spawns as many cameras as its knowledge
 * value and as many guards as its intimidation value at preset points, and starts the looping
 * music. The static instance carries the politician's dead and escaped flags, which guards read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Transform[] guardSpawnPoints;
    public Transform[] cameraSpawnPoints;
    public GameObject guard;
    public GameObject camera;
	public PoliticianBehaviour politician;

    public bool polititianisDead;
    public bool polititianEscaped;

    private void Awake()
    {
        //lol als het niet bestaat
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
		politician = FindObjectOfType<PoliticianBehaviour>();

		SpawnCameras(politician.knowledge);

		SpawnGuards(politician.intimidation);

		AudioManager.instance.Play("songloop");
    }

    private void SpawnCameras(int amount)
    {
        // Spawn points are used in order, so each array needs at least as many entries as the
        // amount, or indexing throws.
        for (int i = 0; i < amount; i++)
        {
            Instantiate(camera, cameraSpawnPoints[i].position, cameraSpawnPoints[i].rotation);
        }
    }

    private void SpawnGuards (int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            Instantiate(guard, guardSpawnPoints[i].position, guardSpawnPoints[i].rotation);
        }
    }

    public void Refix()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0, LoadSceneMode.Single);
        // LoadScene completes on the next frame, so this still stores 30 days after the wipe and
        // before the loaded scene starts.
        PlayerPrefs.SetInt("daysLeft", 30);
    }
}
