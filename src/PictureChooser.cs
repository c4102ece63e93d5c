/*
 * Turns on one randomly chosen child object when the scene starts.
 */
using UnityEngine;

public class PictureChooser : MonoBehaviour
{
    int r;

    void Start()
    {
        r = Random.Range(0, transform.childCount);
        transform.GetChild(r).gameObject.SetActive(true);
    }
}
