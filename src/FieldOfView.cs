/*
 * Gives an object a cone of vision that a coroutine scans every 0.2 seconds. Each scan first reads
 * every FieldOfView's flag from earlier scans. Only when none sees the player does it clear the
 * canvas warning and the player's watched flag. It then tests targets in range against the view
 * angle and an obstacle raycast, and on a clear line of sight sets both back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public float viewRadius;
    public GameObject warning;
    [Range(0, 360)]
    public float viewAngle;

    public LayerMask targetMask;
    public LayerMask obstacleMask;

    public bool canSeePlayer;

    // Start is called before the first frame update
    void Start()
    {
        warning = FindObjectOfType<Canvas>().transform.GetChild(0).gameObject;
        StartCoroutine("FindTargetWithDelay", 0.2f);
    }

    public Vector3 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
    {
        if (!angleIsGlobal)
        {
            angleInDegrees += transform.eulerAngles.y;
        }
        // Angle 0 points along +z and 90 along +x; a local angle first adds this object's yaw.
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }

    void FindVisibleTargets ()
    {

        FieldOfView[] fieldOfViews = FindObjectsOfType<FieldOfView>();
        bool track = false;
        foreach (FieldOfView i in fieldOfViews)
        {
            if (i.canSeePlayer == true)
            {
                track = true;
                
            }
        }
        // Flags are read before this object resets its own, so it still counts what it saw in its
        // last scan.
        if (track == false)
        {
            warning.SetActive(false);
            FindObjectOfType<MovementController>().isBeingWatched = false;
        }

        canSeePlayer = false;


        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, targetMask);
        for (int i = 0; i < targetsInViewRadius.Length; i++)
        {
            Transform target = targetsInViewRadius[i].transform;
            Vector3 dirToTarget = (target.position - transform.position).normalized;
            // The cone is split around forward, so a viewAngle of 90 accepts targets within 45
            // degrees.
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position);

                // The ray stops at the target's distance, so only obstacles between the two block
                // sight.
                if (!Physics.Raycast(transform.position, dirToTarget, dstToTarget, obstacleMask))
                {
                    warning.SetActive(true);
                    canSeePlayer = true;
                    FindObjectOfType<MovementController>().isBeingWatched = true;
                }
            }
        }
    }

    IEnumerator FindTargetWithDelay (float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            FindVisibleTargets();
        }              
    }



}
