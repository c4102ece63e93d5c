/*
 * Holds four stats that GenerateStats sets to independent random integers from 0 to 10, because
 * the int Random.Range excludes 11.
 */
using UnityEngine;

public class PolititianStats : MonoBehaviour
{
    public int curroption;
    public int kindness;
    public int intimidation;
    public int knowledge;

    public void GenerateStats()
    {
        curroption = Random.Range(0, 11);
        kindness = Random.Range(0, 11);
        intimidation = Random.Range(0, 11);
        knowledge = Random.Range(0, 11);
    }
}
