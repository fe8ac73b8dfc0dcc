using System.Collections;
using UnityEngine;

/// <summary>
/// The host's part of an animation clip: its event calls method on this object once the clip
/// (length seconds) has played, started by the Animator trigger, or by the object's start where no
/// trigger is named.
/// </summary>
public class ClipEvent : MonoBehaviour
{
    public string trigger;
    public float length;
    public string method;

    void Start()
    {
        if (trigger == null)
        {
            StartCoroutine(Play());
        }
    }

    void Update()
    {
        if (trigger != null && GetComponent<Animator>().triggers.Remove(trigger))
        {
            StartCoroutine(Play());
        }
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(length);
        gameObject.SendMessage(method);
    }
}
