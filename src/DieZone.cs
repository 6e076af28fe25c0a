using UnityEngine;
using DemoObserver;

/// <summary>
/// Posts EnterDieTrigger when the hexagon (tag Player) falls into this trigger.
/// </summary>
public class DieZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            this.PostEvent(EventID.EnterDieTrigger);
        }
    }
}
