using UnityEngine;

/// <summary>
/// One of the player's two wall sensors: onWallCheck is true while its trigger touches a Wall.
/// </summary>
public class checkW : MonoBehaviour
{
    public bool onWallCheck;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Wall")
        {
            onWallCheck = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Wall")
        {
            onWallCheck = false;
        }
    }
}
