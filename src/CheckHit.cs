using UnityEngine;

/// <summary>
/// The boss's hit box, a child of Spider Boss on layer 10: hits on it go to the BossType1 it
/// belongs to.
/// </summary>
public class CheckHit : MonoBehaviour {
    private BossType1 boss;

    void Start() {
        boss = transform.parent.GetComponent<BossType1>();
    }

    public void getDamage(int damage) {
        boss.enemyHp -= damage;
        boss.moveS.fantasyCount += boss.getFantasyAfterHit;
    }
}
