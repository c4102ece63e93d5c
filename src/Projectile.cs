/*
 * Exposes a projectileSpeed setting; its Start and Update do nothing.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float projectileSpeed;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
