/*
 * Drives one guard through a NavMeshAgent. It stays passive until playerShot is set, usually by an
 * alert. From then on, every frame it steers toward the player, or toward a midpoint while it is
 * within 10 units of a living politician. It faces the player and fires a hitscan shot every three
 * seconds, with spread that narrows as the politician's kindness rises. At zero health it disables
 * its collider and animator and destroys its rigidbody and agent.
 */
using UnityEngine;
using UnityEngine.AI;

public class GuardBehaviour : MonoBehaviour
{
    public GameObject politician;
    Rigidbody myRB;

    public GameObject player;

	public float moveSpeed;
	public Transform shootPoint;
    private float distance;
    public int health = 150;
    public bool isDead;

    public bool playerShot;

    public LayerMask targetMask;

    NavMeshAgent agent;

    public Animator anim;

    Vector3 savedPos;

    Vector3 vel;

    /// <summary>
    /// Seconds until the next shot: counts down by frame time while alerted and resets to 3 after
    /// each shot.
    /// </summary>
    float cooldown;

    // Start is called before the first frame update
    void Start()
	{
        cooldown = 3;
        agent = GetComponent<NavMeshAgent>();
        myRB = GetComponent<Rigidbody>();
        politician = FindObjectOfType<PoliticianBehaviour>().gameObject;
        player = FindObjectOfType<MovementController>().gameObject;
        // Integer Random.Range gives a suffix from 0 to 9998, so two guards can share a name.
        gameObject.name = "Guard_" + Mathf.RoundToInt(Random.Range(0, 9999));
    }

    // Update is called once per frame
    void Update()
    {
        savedPos = transform.position;
        if (playerShot && !isDead && politician != null ) 
        {
            if (politician.GetComponent<PoliticianBehaviour>().isDead == false) 
            {
                //if player is close to politician move towards middleground
                if (Vector3.Distance(transform.position, politician.transform.position) <= 10) 
                {
                    // Destination is the midpoint of politician and player on x and z, at the
                    // guard's own height: a politician at x 0 and a player at x 10 give x 5.
                    agent.destination = new Vector3(politician.transform.position.x + (player.transform.position.x - politician.transform.position.x) / 2, transform.position.y, politician.transform.position.z + (player.transform.position.z - politician.transform.position.z) / 2);
                    transform.rotation = Quaternion.LookRotation(player.transform.position - transform.position);
                }
                //else attack the player
                else 
                {
                    agent.destination = player.transform.position;
                    transform.rotation = Quaternion.LookRotation(player.transform.position - transform.position);
                }
            }
            else 
            {
                // Once the politician is dead, the guard only chases the player.
                agent.destination = player.transform.position;
                transform.rotation = Quaternion.LookRotation(player.transform.position - transform.position);
            }

            if (cooldown <= 0)
            {
                Shoot();
                cooldown = 3;
            }
            else
            {
                cooldown -= Time.deltaTime;
            }
        }


        // Runs only after the politician has escaped and this guard was alerted, repeating the
        // chase and the shot cooldown of the block above.
        if(GameManager.instance.polititianEscaped == true && isDead == false)
        {
            if (playerShot == true)
            {                 
                if (agent != null)
                {
                    agent.destination = player.transform.position;
                    transform.rotation = Quaternion.LookRotation(player.transform.position - transform.position);
                }
                           
                if (cooldown <= 0)
                {
                    Shoot();
                    cooldown = 3;
                }
                else
                {
                    cooldown -= Time.deltaTime;
                }
            }
        }



        if (agent != null)
        {
            // vel points from the steering target back to the guard. Once the agent is destroyed
            // it keeps its last value, so the animator keeps its last blend values.
            vel = transform.position - agent.steeringTarget;
        }
        anim.SetFloat("Hor", vel.normalized.x);
        anim.SetFloat("Vert", vel.normalized.z);

    }

    public void TakeDamage(int amount)
    {
        // Only the first hit on an unalerted guard raises the alarm; after that, playerShot is
        // already true.
        if (playerShot == false)
        {
            AlertEverybody();

        }

        // Integer Random.Range(0, 2) gives 0 or 1, choosing one of two hurt sounds.
        switch (Random.Range(0, 2))
        {
            case 0:
                AudioManager.instance.Play("BadHurt1");
                break;
            case 1:
                AudioManager.instance.Play("BadHurt2");
                break;
        }

        health -= amount;
        // With 150 health and the player's default 50 damage, three body hits kill, while a 250
        // headshot kills at once.
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        StopCoroutine("ShootTimer");
        isDead = true;
        GetComponent<BoxCollider>().enabled = false;
        Destroy(myRB);
        Destroy(agent);
        GetComponentInChildren<NPCRandomize>().GetComponent<Animator>().enabled = false;
        GetComponent<NavMeshAgent>().enabled = true;
    }

    void Shoot()
    {
        AudioManager.instance.Play("SilencedShot");
        Vector3 direction = player.transform.position - transform.position;
        Debug.DrawRay(shootPoint.position, new Vector3(direction.normalized.x + Random.Range(-1f, 1f) / politician.GetComponent<PoliticianBehaviour>().kindness, direction.normalized.y + Random.Range(-1f, 1f) / politician.GetComponent<PoliticianBehaviour>().kindness, direction.normalized.z + Random.Range(-1f, 1f) / politician.GetComponent<PoliticianBehaviour>().kindness) * 50, Color.red, 1);
        // Each axis of the aim direction is offset by a random value times 4 divided by kindness.
        // Kindness 4 allows up to 1 unit either way, kindness 10 only 0.4. The ray reaches 50
        // units and damages only a Player-tagged collider.
        RaycastHit hit;
        //shoot the player
        if (Physics.Raycast(shootPoint.position, new Vector3(direction.normalized.x + Random.Range(-1f, 1f) * 2 / politician.GetComponent<PoliticianBehaviour>().kindness * 2, direction.normalized.y + Random.Range(-1f, 1f) * 2 / politician.GetComponent<PoliticianBehaviour>().kindness * 2, direction.normalized.z + Random.Range(-1f, 1f) * 2 / politician.GetComponent<PoliticianBehaviour>().kindness * 2), out hit, 50, targetMask))
        {
            Debug.Log("HitPlayer");
            if (hit.collider.gameObject.CompareTag("Player"))
            {
                player.GetComponent<MovementController>().TakeDamage();
            }
        }
    }

    public void FollowPolitician ()
    {
        agent.destination = politician.transform.position;
    }

    /// <summary>
    /// Same alert as MovementController.AlertEverybody but leaves gotCaught untouched. The
    /// politician, every guard and every pleb get playerShot, screams play, and the speech and
    /// cheering sounds stop.
    /// </summary>
    public void AlertEverybody()
    {
        //alert politician
        FindObjectOfType<PoliticianBehaviour>().playerShot = true;
        //alert other guards
        GuardBehaviour[] guards = FindObjectsOfType<GuardBehaviour>();
        foreach(GuardBehaviour i in guards)
        {
            i.playerShot = true;
        }
        //alert plebs
        PlebBehaviour[] plebs = FindObjectsOfType<PlebBehaviour>();
        foreach (PlebBehaviour i in plebs)
        {
            i.playerShot = true;
        }
        AudioManager.instance.Play("PoliticScream");
        AudioManager.instance.Play("Scream");
        AudioManager.instance.Stop("Speach1");
        AudioManager.instance.Stop("Speach2");
        AudioManager.instance.Stop("Cheers");
    }



}
