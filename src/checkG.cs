using UnityEngine;

/// <summary>
/// The player's ground sensor: onGroundCheck is true while its trigger touches Ground.
/// </summary>
public class checkG : MonoBehaviour
{
    public bool onGroundCheck;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            onGroundCheck = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            onGroundCheck = false;
        }
    }
}
