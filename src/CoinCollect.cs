/*
 * Keeps a coin from being collected during its first 0.1 seconds; after that, Collect spawns the
 * collect object and destroys the coin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinCollect : MonoBehaviour
{
    [SerializeField] private GameObject collect;// 收集物品
    private bool canCollect;// 可以收集物品

    private void Start()
    {
        StartCoroutine(Wait());
    }
    public bool Collect()// 碰撞Animator設定事件
    {
        if (canCollect == true)// 可以收集物品
        {
            Instantiate(collect, transform.position, Quaternion.identity);// 於此創建收集物品
            Destroy(gameObject);// 消失coin
        }
        // Tells the caller whether the coin was actually collected.
        return canCollect;
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.1f);
        canCollect = true;
    }
}
