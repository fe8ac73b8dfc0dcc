using UnityEngine;

/// <summary>
/// Spider boss: fires a web (SpiderClot) from where it stands every 2 s while alive and the player is
/// not in the cocoon; CheckHit on its hit box takes its damage.
/// </summary>
public class BossType1 : defaultEnemy {
    [SerializeField] private GameObject clot;
    /// <summary>
    /// Webs fired since one last caught the player; SpiderClot sets it back to 0.
    /// </summary>
    public int times;

    void Start() {
        player = GameObject.Find("Player");
        moveS = player.GetComponent<moveS>();
        StartCoroutine(Shoot());
    }

    void Update() {
        if (enemyHp <= 0) {
            Destroy(gameObject);
        }
    }

    private System.Collections.IEnumerator Shoot() {
        while (true) {
            yield return new WaitForSeconds(2f);
            if (!moveS.isInCocoon) {
                Instantiate(clot, transform.position, Quaternion.identity);
                times++;
            }
        }
    }
}
