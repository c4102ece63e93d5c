/*
 * Drives a crowd NPC that reacts once anyone has been shot. Start caches the agent and rigidbody,
 * finds the player and the politician, and rolls a behaviour of 0 or 1. Once playerShot is set and
 * the NPC is alive, Update steers the NavMeshAgent every frame, either away from the player or
 * toward the politician. TakeDamage raises the alarm on the first hit, then lowers health and
 * ragdolls the body at zero or below. AlertEverybody sets playerShot on the politician, every
 * guard and every pleb.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlebBehaviour : MonoBehaviour
{
    int behaviour;
    public int health = 1;

    public GameObject player;
    public float moveSpeed;
    public GameObject politician;

    Rigidbody myRB;

    public bool playerShot;

    public bool isDead;

    NavMeshAgent agent;
    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        myRB = GetComponent<Rigidbody>();

        behaviour = Random.Range(0, 2);

        player = FindObjectOfType<MovementController>().gameObject;

        politician = FindObjectOfType<PoliticianBehaviour>().gameObject;
    }

    private void Update()
    {
        if (playerShot && !isDead)
        {
            switch (behaviour)
            {
                case 0:
                    //Flee
                    agent.destination = transform.position + (transform.position - player.transform.position);

                    break;
                case 1:
                    //Assist
                    agent.destination = politician.transform.position;

                    break;
                case 2:
                    //Laugh at
                    break;
                default:
                    break;
            }
        }
    }

    public void TakeDamage(int amount)
    {
        // AlertEverybody also sets playerShot on this pleb, so only the first hit raises the
        // alarm.
        if (!playerShot)
            AlertEverybody();
        health -= amount;
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        isDead = true;

        // The capsule collider, root rigidbody and agent are removed so the child rigidbodies fall
        // freely as a ragdoll. The animator is disabled last so it stops driving the pose.
        GetComponent<CapsuleCollider>().enabled = false;

        Destroy(myRB);
        Destroy(agent);

        Rigidbody[] parts = GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody part in parts)
        {
            // Each limb gets a random push of -1 to 1 sideways and 0 to 2 upward, so bodies topple
            // in varied directions.
            part.velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(0, 2f), Random.Range(-1f, 1f));
        }

        // The Animator is looked up on the child that carries NPCRandomize, not on this object.
        GetComponentInChildren<NPCRandomize>().GetComponent<Animator>().enabled = false;
    }

    public void AlertEverybody()
    {
        FindObjectOfType<PoliticianBehaviour>().playerShot = true;

        foreach (GuardBehaviour guard in FindObjectsOfType<GuardBehaviour>())
        {
            guard.playerShot = true;
        }

        foreach (PlebBehaviour plebs in FindObjectsOfType<PlebBehaviour>())
        {
            plebs.playerShot = true;
        }

        AudioManager.instance.Play("PoliticScream");
        AudioManager.instance.Play("Scream");
        // The speech and cheer sounds are stopped once the screams start.
        AudioManager.instance.Stop("Speach1");
        AudioManager.instance.Stop("Speach2");
        AudioManager.instance.Stop("Cheers");

    }
}
