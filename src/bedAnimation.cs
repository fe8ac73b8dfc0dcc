/*
 * Lets the player's moveS sleep only while a Player-tagged collider overlaps the bed's trigger.
 */
using UnityEngine;

public class bedAnimation : MonoBehaviour
{
    private Animator anim;// 動畫
    private void Start()
    {
        anim = GetComponent<Animator>();
    }
    /// <summary>
    /// Sleep and CancelSleep switch the bed's Animator between the sleep and bedIdle clips.
    /// </summary>
    public void Sleep()// 播放動畫用動畫事件
    {
        anim.Play("sleep");
    }
    public void CancelSleep()
    {
        anim.Play("bedIdle");
    }

    /// <summary>
    /// Unlike the chest, there is no one-time flag here, so every enter and exit toggles canSleep.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")// 當player與床碰撞
        {
            other.gameObject.GetComponent<moveS>().canSleep = true;// 可以睡覺
        }
    }
    private void OnTriggerExit2D(Collider2D other)// 當離開碰撞
    {
        if (other.tag == "Player")// 當player離開床碰撞
        {
            other.gameObject.GetComponent<moveS>().canSleep = false;// 不能睡覺
        }
    }
}
