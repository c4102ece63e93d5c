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
            // Deactivates the collider's own object, which may be a child rather than the
            // politician root.
            other.gameObject.SetActive(false);
            GameManager.instance.polititianEscaped = true;
        }
    }
}
