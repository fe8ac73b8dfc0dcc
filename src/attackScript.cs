using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's melee reach: Attack hits each enemy (layer 10) inside the trigger once for 1.
/// </summary>
public class attackScript : MonoBehaviour
{
    private List<Collider2D> inReach = new List<Collider2D>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 10)
        {
            inReach.Add(other);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        inReach.Remove(other);
    }

    public void Attack()
    {
        // An enemy may touch the trigger with more than one collider but is hit once.
        List<GameObject> hit = new List<GameObject>();
        foreach (Collider2D other in inReach)
        {
            if (other && !hit.Contains(other.gameObject))
            {
                hit.Add(other.gameObject);
                // EnemyType1-3 and CheckHit each take the hit in their getDamage.
                other.gameObject.SendMessage("getDamage", 1);
            }
        }
    }
}
