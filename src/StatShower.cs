/*
 * On each enable, writes four labelled stats into the Text components of children 1 to 4. When c
 * is assigned, the values come from that Country. Otherwise they come from the PlayerPrefsX int
 * array stored under countryName plus "polititian", read in the order corruption, kindness,
 * intimidation, knowledge.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatShower : MonoBehaviour
{
    public Country c;
    public string countryName;
    void OnEnable()
    {
        if(c != null)
        {
            transform.GetChild(1).GetComponent<Text>().text = "Corruption: " + c.curroption;
            transform.GetChild(2).GetComponent<Text>().text = "Kindness: " + c.kindness;
            transform.GetChild(3).GetComponent<Text>().text = "Intimidation: " + c.intimidation;
            transform.GetChild(4).GetComponent<Text>().text = "Knowledge: " + c.knowledge;
        }
        else
        {
            int[] stats = PlayerPrefsX.GetIntArray(countryName + "polititian");
            transform.GetChild(1).GetComponent<Text>().text = "Corruption: " + stats[0];
            transform.GetChild(2).GetComponent<Text>().text = "Kindness: " + stats[1];
            transform.GetChild(3).GetComponent<Text>().text = "Intimidation: " + stats[2];
            transform.GetChild(4).GetComponent<Text>().text = "Knowledge: " + stats[3];
        }
    }
}
