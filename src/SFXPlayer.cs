/*
 * Keeps a healing effect on the player's position every physics step and switches its Animator
 * between the start and end healing states when asked.
 */
using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    private GameObject player;
    private Animator anim;

    void Start()
    {
        player = GameObject.Find("Player");
        anim = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        transform.position = player.transform.position;
    }

    public void SFXHealingStart()
    {
        anim.Play("SFXHealing");
    }

    public void SFXHealingEnd()
    {
        anim.Play("SFXHealingEnd");
    }
}
