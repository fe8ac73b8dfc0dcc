using UnityEngine;

/// <summary>
/// Base of the enemies: the fields EnemyType1-3 and BossType1 share. player, moveS and the hit
/// particles are looked up in their Start; the rest is set in the scene.
/// </summary>
public class defaultEnemy : MonoBehaviour {
    public GameObject player;
    public moveS moveS;
    public ParticleSystem SFX1;
    public ParticleSystem SFX2;
    public int enemyHp;
    /// <summary>
    /// Coins dropped on death.
    /// </summary>
    public int coinCount;
    public GameObject coin;
    /// <summary>
    /// Fantasy each hit adds to the player's gauge.
    /// </summary>
    public float getFantasyAfterHit;
}
