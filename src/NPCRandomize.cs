/*
 * Gives an NPC a random look when it starts. Start caches every child renderer first, because the
 * type methods and RandomizeNPC write materials through that cache, then sets the Animator layer
 * weights for the type. RandomizeNPC hides every extra and hair, turns on the chosen type's part
 * set, and gives every renderer one material picked at random from that type's list. It then may
 * turn on one hair. RandomizeNPC is public but needs Start to have filled the renderer cache
 * before it is called.
 */
using UnityEngine;

public class NPCRandomize : MonoBehaviour
{
    [SerializeField]
    GameObject[] extraParts;
    [SerializeField]
    GameObject[] hairs;
    [SerializeField]
    GameObject[] workerParts;
    [SerializeField]
    GameObject[] guardParts;
    [SerializeField]
    GameObject[] presidentParts;
    [SerializeField]
    Material[] workerMats;
    [SerializeField]
    Material[] guardMats;
    [SerializeField]
    Material[] presidentMats;

    Renderer[] renderers;

    public NPCType type;

    public enum NPCType
    {
        Worker,
        Guard,
        President
    }

    void Start()
    {
        // Passing true includes inactive children, so renderers under parts that get turned on
        // later still receive the chosen material.
        renderers = GetComponentsInChildren<Renderer>(true);

        RandomizeNPC();

        // Each type gives weight 1 to one of layers 1 to 3 and weight 0 to the other two: Worker
        // uses layer 2, Guard layer 3 and President layer 1. Layer 0 is left as it was.
        switch (type)
        {
            case NPCType.Worker:
                GetComponent<Animator>().SetLayerWeight(1, 0);
                GetComponent<Animator>().SetLayerWeight(2, 1);
                GetComponent<Animator>().SetLayerWeight(3, 0);
                break;
            case NPCType.Guard:
                GetComponent<Animator>().SetLayerWeight(1, 0);
                GetComponent<Animator>().SetLayerWeight(2, 0);
                GetComponent<Animator>().SetLayerWeight(3, 1);
                break;
            case NPCType.President:
                GetComponent<Animator>().SetLayerWeight(1, 1);
                GetComponent<Animator>().SetLayerWeight(2, 0);
                GetComponent<Animator>().SetLayerWeight(3, 0);
                break;
            default:
                break;
        }
    }

    public void RandomizeNPC()
    {
        // Turning off every extra and hair first means a repeated call does not keep the hair or
        // extras from an earlier roll.
        ResetExtras();

        if(type == NPCType.Worker)
        {
            RandomWorker();
        }
        else if (type == NPCType.Guard)
        {
            RandomGuard();
        }
        else if(type == NPCType.President)
        {
            RandomPresident();
        }

        RandomizeHair();
    }

    void RandomWorker()
    {
        foreach (GameObject go in workerParts)
        {
            go.SetActive(true);
        }

        // The integer overload of Random.Range excludes the upper bound, so r falls in 0 to Length
        // - 1; the material list must hold at least one entry.
        int r = Random.Range(0, workerMats.Length);

        foreach (Renderer ren in renderers)
        {
            // All renderers share the same index, so the whole body gets a matching material set.
            ren.material = workerMats[r];
        }
    }

    void RandomGuard()
    {
        foreach (GameObject go in guardParts)
        {
            go.SetActive(true);
        }

        int r = Random.Range(0, guardMats.Length);

        foreach (Renderer ren in renderers)
        {
            ren.material = guardMats[r];
        }
    }

    void RandomPresident()
    {
        foreach (GameObject go in presidentParts)
        {
            go.SetActive(true);
        }

        int r = Random.Range(0, presidentMats.Length);

        foreach (Renderer ren in renderers)
        {
            ren.material = presidentMats[r];
        }
    }

    void ResetExtras()
    {
        foreach (GameObject go in extraParts)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in hairs)
        {
            go.SetActive(false);
        }
    }

    void RandomizeHair()
    {
        // The bound is hairs.Length + 1, so r can equal hairs.Length, which means no hair. With 3
        // hairs, r is 0 to 3 and a roll of 3 leaves the NPC bald, so each outcome has a 1 in 4
        // chance.
        int r = Random.Range(0, hairs.Length + 1);

        if(r != hairs.Length)
            hairs[r].SetActive(true);
    }
}
