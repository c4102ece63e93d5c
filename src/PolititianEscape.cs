using UnityEngine;

/// <summary>
/// Marks the escape as done when any collider belonging to the politician enters this trigger.
/// </summary>
public class PolititianEscape : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other);

        if (other.gameObject.GetComponentInParent<PoliticianBehaviour>())
        {
            Debug.Log("Polititian Escaped");
            // Deactivates the politician root, even when the collider is on a child.
            other.gameObject.GetComponentInParent<PoliticianBehaviour>().gameObject.SetActive(false);
            GameManager.instance.polititianEscaped = true;
        }
    }
}
