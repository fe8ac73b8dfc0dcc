/*
 * Manages hit-point flowers held as children of this transform. initFlower hides children from
 * index 0 upward until hp remain shown; for example, maxhp 5 and hp 3 hides children 0 and 1.
 * initTmpFlower, run each frame, points hpFlowerTmp at child maxhp - hp, which is child 2 in that
 * case. initTmpFlower2 points hpFlowerTmp2 at the child before that one, and is skipped when its
 * index would be negative.
 */
using UnityEngine;

public class hpFlower : MonoBehaviour
{
    public GameObject player;
    public int hp;
    public int maxhp;
    int _counter;

    public Transform hpFlowerTmp;
    public Transform hpFlowerTmp2;
    // Start is called before the first frame update
    void Start()
    {
        maxhp = player.GetComponent<moveS>().maxhp;
        hp = player.GetComponent<moveS>().hp;
    }

    public void initFlower(int hp, int maxhp) {
        _counter = maxhp;
        while (_counter != hp) {
            hpFlowerTmp = transform.GetChild(-_counter + maxhp);
            hpFlowerTmp.gameObject.SetActive(false);
            _counter--;
        }
    }

    void Update() {
        initTmpFlower();
    }

    public void initTmpFlower() {
        hpFlowerTmp = transform.GetChild(-hp + maxhp);
    }

    public void initTmpFlower2(int hp) {
        if (maxhp - hp - 1 >= 0) {
            hpFlowerTmp2 = transform.GetChild(maxhp - hp - 1);
        }
    }
}
