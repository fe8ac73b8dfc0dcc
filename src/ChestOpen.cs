/*
 * Runs a one-time treasure chest. While a Player-tagged collider overlaps the trigger and the
 * chest is unopened, the trigger sets both its own flag and the player's moveS.canOpen. Open,
 * called from outside, plays the opening clip, starts spawning coins and later switches to the
 * held-open clip.
 */
using System.Collections;
using UnityEngine;

public class ChestOpen : MonoBehaviour
{
    private bool _canOpen;// 是否可以開啟箱子
    private Animator anim;// 動畫元件
    [SerializeField] private GameObject coin;// 遊戲物件coin
    [SerializeField] private int coinCount;// 生成coin數量
    /// <summary>
    /// Set by Open and never cleared, so the trigger handlers stop changing canOpen after the first
    /// opening.
    /// </summary>
    private bool _alreadyOpen;// 是否已經開啟
    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)// 碰撞事件
    {
        if (other.gameObject.tag == "Player" && _alreadyOpen == false)// 當player碰觸且箱子尚未開啟
        {
            _canOpen = true;
            other.gameObject.GetComponent<moveS>().canOpen = true;// 可以開啟箱子
        }
    }

    private void OnTriggerExit2D(Collider2D other)// 離開碰撞事件
    {
        if (other.gameObject.tag == "Player" && _alreadyOpen == false)// 當player離開碰撞
        {
            _canOpen = false;
            other.gameObject.GetComponent<moveS>().canOpen = false;// 不能開啟箱子
        }
    }

    public void Open()
    {
        anim.Play("chestOpen");
        StartCoroutine(IsOpen());// 生成金幣
        StartCoroutine(Anim());// 延遲關閉動畫
        _alreadyOpen = true;// 不可以開啟箱子(只能開啟一次)
        // Open gets no collider, so the player is looked up by the object name Player.
        GameObject.Find("Player").GetComponent<moveS>().canOpen = false;// 不能開啟箱子
    }

    IEnumerator IsOpen()
    {
        // The count itself is used up. With coinCount 5, coins appear at 0, 0.2, 0.4, 0.6 and 0.8
        // seconds.
        while (coinCount > 0)// 當count大於0
        {
            GameObject newObject = Instantiate(coin, transform.position, Quaternion.identity);// 生成coin於箱子位置
            newObject.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.RandomRange(-5f, 5f), 10f, 0), ForceMode2D.Impulse);// 往上及隨機左右方向生成
            coinCount -= 1;
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator Anim()
    {
        // After one second the chestOpen clip is replaced by Open.
        yield return new WaitForSeconds(1);// 延遲
        anim.Play("Open");// 播放open保持箱子開啟
    }

}
