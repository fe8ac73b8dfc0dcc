/*
 * Removes its own game object when its parameterless Destroy method is invoked.
 */
using UnityEngine;

public class WaitDestroy : MonoBehaviour
{
    private void Destroy()
    {
        Destroy(gameObject);
    }
}
