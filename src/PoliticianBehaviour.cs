/*
 * Drives the politician NPC. Start loads four stats from PlayerPrefs and plays one of two
 * speeches. Each frame, Update steers the NavMeshAgent toward escapePoint once the player has shot
 * or a timer runs out, and feeds the movement direction to the animator. TakeDamage raises the
 * alarm through AlertEverybody, which flags the guards and plebs and swaps the speech audio for
 * screams. When health reaches zero, Die records the death in GameManager and strips the physics
 * and navigation components.
 */
using UnityEngine;
using UnityEngine.AI;

public class PoliticianBehaviour : MonoBehaviour
{
    public int health = 100;
    /// <summary>
    /// Seconds left before the politician walks off without being shot; Update counts it down by
    /// frame time.
    /// </summary>
    float cooldown = 60f;

    public Transform escapePoint;
    public float moveSpeed;

    /// <summary>
    /// Start overwrites these from PlayerPrefs, and each defaults to 0 when its key is absent.
    /// </summary>
    public int curroption, kindness, intimidation, knowledge;
    Rigidbody myRB;

    public bool isDead;
    public bool playerShot;

    public Animator anim;

    private Vector3 savedPos;

    private Vector3 vel;

    NavMeshAgent agent;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        myRB = GetComponent<Rigidbody>();
        SetStats(PlayerPrefs.GetInt("Corruption", 0), PlayerPrefs.GetInt("Kindness", 0), PlayerPrefs.GetInt("Intimidation", 0), PlayerPrefs.GetInt("Knowledge", 0));
        // With int arguments, Random.Range excludes the upper bound, so this yields 0 or 1 and
        // picks one of the two speeches.
        switch (UnityEngine.Random.Range(0,2))
        {
            case 0:
                AudioManager.instance.Play("Speach1");
                break;
            case 1:
                AudioManager.instance.Play("Speach2");
                break;

        }
    }

    // Update is called once per frame
    void Update()
    {
        cooldown -= Time.deltaTime;
        savedPos = transform.position;

        // While fleeing, the destination is reassigned every frame; the isDead check stops this
        // once Die has run.
        if (playerShot && !isDead)
        {
            agent.destination = escapePoint.position;
        }

        if (cooldown <= 0 && !playerShot)
        {
            // Starting from 60, the timer reaches zero after about 60 seconds of play; resetting
            // it to 1000 keeps this block from firing again for another 1000 seconds.
            cooldown = 1000f;
            AudioManager.instance.Play("Cheers");
            agent.destination = escapePoint.position;

            foreach (GuardBehaviour g in FindObjectsOfType<GuardBehaviour>())
            {
                g.FollowPolitician();
            }
        }
        // The vector points from the steering target back to this object, and only its normalized
        // x and z reach the animator. It keeps its last value once Die has destroyed the agent.
        if (agent != null)
        {
            vel = transform.position - agent.steeringTarget;
        }
        anim.SetFloat("Hor",vel.normalized.x);
        anim.SetFloat("Vert",vel.normalized.z);
        
    }

    public void SetStats(int curr, int kind, int inti, int know)
    {
        curroption = curr;
        kindness = kind;
        intimidation = inti;
        knowledge = know;
    }

    public void TakeDamage(int amount)
    {
        // The alarm is raised only while playerShot is false, but damage is applied on every hit.
        if (playerShot == false)
        {
            AlertEverybody();
        }
        // At 100 health, three hits of 40 leave 60, 20, then -20, so the third hit calls Die.
        health -= amount;
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        isDead = true;
        GameManager.instance.polititianisDead = true;
        GetComponent<CapsuleCollider>().enabled = false;
        Destroy(myRB);
        Destroy(agent);
        GetComponentInChildren<NPCRandomize>().GetComponent<Animator>().enabled =false;
        GetComponent<NavMeshAgent>().enabled = true;

        
    }
                
    public void AlertEverybody()
    {
        FindObjectOfType<PoliticianBehaviour>().playerShot = true;

        foreach (GuardBehaviour g in FindObjectsOfType<GuardBehaviour>())
        {
            g.playerShot = true;
        }

        foreach (PlebBehaviour b in FindObjectsOfType<PlebBehaviour>())
        {
            b.playerShot = true;
        }
        AudioManager.instance.Play("PoliticScream");
        AudioManager.instance.Play("Scream");
        AudioManager.instance.Stop("Speach1");
        AudioManager.instance.Stop("Speach2");
        AudioManager.instance.Stop("Cheers");

    }
}

enum Crisis
{
    ECONOMIC,
    DESEASED,
    CRIMINAL,
}

enum NewsTopics
{
    REAL_NEWS,
    FAKE_NEWS,
    USELESS_NEWS,
}
