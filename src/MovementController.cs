/*
 * Controls the player. It moves the rigidbody along camera-relative input. On left click it fires
 * a hitscan from the main camera that damages the politician, guards or plebs by tag, knocks
 * security cameras loose, and deals five times damage on head colliders. Firing while watched
 * raises a one-time alert to every NPC. TakeDamage counts lives down and shows the game-over panel
 * at zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


[RequireComponent(typeof(Rigidbody))]

public class MovementController : MonoBehaviour
{
    public float movementSpeed;
    Vector3 moveDirection;
    Rigidbody myRB;

    public GameObject bullet;
    public Transform shootPoint;
    public LayerMask hitDetection;
    public float shootRange;

    public int damage = 50;
    public int lives = 3;
    public int reputation;
    public int intimidation;
    
    /// <summary>
    /// Set and cleared by FieldOfView scans, and read when firing to decide on the alert.
    /// </summary>
    public bool isBeingWatched;
    /// <summary>
    /// Set by AlertEverybody, so a watched shot raises the alarm only once.
    /// </summary>
    public bool gotCaught;

    public GameObject gameOverPanel;

    public void Start()
    {
        myRB = GetComponent<Rigidbody>();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void Update()
    {
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            // Input is mapped onto the camera's right and forward vectors, so forward input moves
            // where the camera looks. MoveZ then ignores their y part.
            MoveZ((Camera.main.transform.right * Input.GetAxis("Horizontal")) + (Camera.main.transform.forward * Input.GetAxis("Vertical")), movementSpeed);
        }


        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // No shot is taken while the current state on animator layer 2 carries tag "1".
            if (!GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(2).IsTag("1")) 
            {
                AudioManager.instance.Play("SilencedShot");
                GetComponentInChildren<Animator>().SetTrigger("shoot");

                // The alert fires before the raycast, so it happens even when the shot misses.
                if (isBeingWatched == true && gotCaught == false) 
                {                
                    AlertEverybody();
                }
                Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * shootRange, Color.red, 2.0f);
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, shootRange, hitDetection))
                {
                    Debug.Log(hit.collider.gameObject.name);

                    if (hit.collider.gameObject.CompareTag("Politician"))
                    {
                        Debug.Log("hit Politician");
                        // Each target is damaged only while alive, so shooting a body does nothing
                        // more.
                        if (hit.collider.gameObject.GetComponent<PoliticianBehaviour>().isDead == false)
                        {
                            hit.collider.gameObject.GetComponent<PoliticianBehaviour>().TakeDamage(damage);
                        }
                    }
                    if (hit.collider.gameObject.CompareTag("Enemies"))
                    {
                        if (hit.collider.gameObject.GetComponent<GuardBehaviour>().isDead == false)
                        {
                            hit.collider.gameObject.GetComponent<GuardBehaviour>().TakeDamage(damage);
                        }
                          Debug.Log("hit Enemies");
                    }
                    if (hit.collider.gameObject.CompareTag("Plebs"))
                    {
                        if (hit.collider.gameObject.GetComponent<PlebBehaviour>().isDead == false)
                        {
                            hit.collider.gameObject.GetComponent<PlebBehaviour>().TakeDamage(damage);
                        }
                        Debug.Log("hit Pleb");
                    }
                    if (hit.collider.gameObject.CompareTag("Cameras"))
                    {
                        Debug.Log("hit Camera");
                        // Freeing the rigidbody and enabling gravity lets the camera fall under
                        // the impulse. Zeroing viewRadius leaves its OverlapSphere empty, so it no
                        // longer sees the player.
                        hit.collider.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                        hit.collider.gameObject.GetComponent<Rigidbody>().useGravity = true;
                        hit.collider.gameObject.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 10, ForceMode.Impulse);
                        hit.collider.gameObject.GetComponent<FieldOfView>().viewRadius = 0;
                    }
                    if (hit.collider.gameObject.CompareTag("Head"))
                    {
                        Debug.Log("HEADSHOT");
                        AudioManager.instance.Play("Headshot");
                        // On this layer, a head with no PlebBehaviour above it is passed to a
                        // GuardBehaviour parent instead.
                        if (hit.collider.gameObject.layer == 10) //pleb
                        {
                            if(hit.collider.gameObject.GetComponentInParent<PlebBehaviour>() != null)
                            {
                                if (!hit.collider.gameObject.GetComponentInParent<PlebBehaviour>().isDead)
                                {
                                    // damage * 5 is 250 with the default 50, above the 150 health
                                    // a guard starts with.
                                    hit.collider.gameObject.GetComponentInParent<PlebBehaviour>().TakeDamage(damage * 5);
                                }
                            }
                            else if (!hit.collider.gameObject.GetComponentInParent<GuardBehaviour>().isDead)
                            {
                                hit.collider.gameObject.GetComponentInParent<GuardBehaviour>().TakeDamage(damage * 5);
                            }
                            
                        }
                        if (hit.collider.gameObject.layer == 8) //guard
                        {
                            Debug.Log("Guard");
                            if (!hit.collider.gameObject.GetComponentInParent<GuardBehaviour>().isDead)
                            {
                                hit.collider.gameObject.GetComponentInParent<GuardBehaviour>().TakeDamage(damage * 5);
                            }
                        }
                        if (hit.collider.gameObject.layer == 9) //politician
                        {
                            if (!hit.collider.gameObject.GetComponentInParent<PoliticianBehaviour>().isDead)
                            {
                                hit.collider.gameObject.GetComponentInParent<PoliticianBehaviour>().TakeDamage(damage * 5);
                            }
                        }
                    }
                }
            }
        }
    }

    void MoveZ(Vector3 direction, float speed)
    {
        // The current vertical velocity is kept, so gravity and falling continue while only x and
        // z are overwritten.
        myRB.velocity = new Vector3(direction.x * speed, myRB.velocity.y, direction.z * speed);
    }

    public void AlertEverybody()
    {
        // Set first, so later watched shots skip this method.
        gotCaught = true;
        //alert politician
        FindObjectOfType<PoliticianBehaviour>().playerShot = true;
        //alert other guards
        GuardBehaviour[] guards = FindObjectsOfType<GuardBehaviour>();
        foreach (GuardBehaviour i in guards)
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
        // AudioManager.Stop only logs a warning for a key it does not know, so a missing speech or
        // cheer sound does not halt the alert.
        AudioManager.instance.Stop("Speach1");
        AudioManager.instance.Stop("Speach2");
        AudioManager.instance.Stop("Cheers");
    }

    public void TakeDamage()
    {
        // Integer Random.Range(0, 3) yields 0, 1 or 2, one per hurt sound.
        switch (Random.Range(0, 3))
        {
            case 0:
                AudioManager.instance.Play("Hurt1");
                break;
            case 1:
                AudioManager.instance.Play("Hurt2");
                break;
            case 2:
                AudioManager.instance.Play("Hurt3");
                break;
        }

        
        lives--;
        // With 3 lives, the third hit opens the game-over panel and frees the cursor; further hits
        // keep lowering lives.
        if (lives <= 0)
        {
            gameOverPanel.SetActive(true);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
		}
    }
}
