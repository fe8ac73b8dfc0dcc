/*
 * Deals one burst of 5 damage to the objects overlapping this one, then removes itself.
 * WaitDestroy waits 0.34 seconds and then sets flag; after that, OnTriggerStay2D adds each
 * overlapping object on layer 10 to goList, and adds it only once. After a further physics step,
 * the first pass to get there damages whichever collected object carries EnemyType1, EnemyType2,
 * EnemyType3 or CheckHit, and firstAtt stops later passes from repeating the damage. About 0.91
 * seconds later the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FantasyExplosion : MonoBehaviour {
    private bool firstAtt = false;
    private bool flag = false;
    public List<GameObject> goList;

    void Update() {
        StartCoroutine(WaitDestroy());
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (!flag) return;
        if (other) {
            if (other.gameObject.layer != 10) {
                return;
            }
            if (!goList.Contains(other.gameObject)) {
                goList.Add(other.gameObject);
            }
        }
            
        StartCoroutine(WaitDestroy());
    }

    private System.Collections.IEnumerator WaitDestroy() {
        yield return new WaitForSeconds(0.34f);
        flag = true;
        // One physics step long, so OnTriggerStay2D collects before the damage pass.
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        if (!firstAtt) {
            firstAtt = true;
            // The checks run in this order and stop at the first match, so an object that carries
            // several of these components is damaged once.
            foreach(GameObject go in goList) {
                EnemyType1 spider;
                if (go.TryGetComponent<EnemyType1>(out spider)) {
                    spider.getDamage(5);
                }
                else {
                    EnemyType2 redSpider;
                    if (go.TryGetComponent<EnemyType2>(out redSpider)) {
                        redSpider.getDamage(5);
                    }
                    else {
                        EnemyType3 bee;
                        if (go.TryGetComponent<EnemyType3>(out bee)) {
                            bee.getDamage(5);
                        }
                        else {
                            CheckHit checkHit;
                            if (go.TryGetComponent<CheckHit>(out checkHit)) {
                                checkHit.getDamage(5);
                            }
                        }
                    }
                }
                
            }
        }
        yield return new WaitForSeconds(0.91f);
        Destroy(gameObject);
    }
}
