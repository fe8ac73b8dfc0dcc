/*
 * Drives a ground enemy that walks at a fixed speed and turns back when it hits a collider tagged
 * Wall. It also hurts the player for as long as their triggers overlap. Start caches the body, the
 * animator, the player and the two hit-effect particle systems, and getDamage and the trigger
 * handler use these later. Each physics step, FixedUpdate flips the sprite to match the sign of x,
 * walks unless the enemy is hurt or dying, and starts Die once enemyHp is zero or below. getDamage
 * sets isHurt so that walking does not overwrite the knockback impulse until Wait clears the flag
 * 0.7 seconds later.
 */
using UnityEngine;

public class EnemyType1 : defaultEnemy {
	private Rigidbody2D rb;
    [field: SerializeField] private float speed;
    [field: SerializeField] private bool faceLeft;
    [SerializeField] public float x = -1f;
    private bool isDie;
    private bool isHurt;
    private Animator anim;

    private void Start() {
		rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        player = GameObject.Find("Player");
        moveS = player.GetComponent<moveS>();
        SFX1 = GameObject.Find("takeHitL").GetComponent<ParticleSystem>();
        SFX2 = GameObject.Find("takeHitR").GetComponent<ParticleSystem>();
    }

    private void FixedUpdate() {
        Reflect();
        if (!isDie && !isHurt) {
            // Only the horizontal velocity is replaced and the vertical one is kept, so gravity
            // still acts; with x = -1 and speed 2 the body moves at -2 on x.
            rb.velocity = new Vector2(x * speed, rb.velocity.y);
        }
        if (enemyHp <= 0) {
            StartCoroutine(Die());
        }
    }

    private void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Wall") {
            x *= -1;
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.tag == "Player" && !isDie) {
            Vector3 Direction = player.transform.position - transform.position;
            Direction.Normalize();
            moveS.getDamage(1, Direction);
        }
    }

    public void getDamage(int damage) {
        if (isDie) {
            return;
        }
        isHurt = true;
        enemyHp -= damage;
        if (enemyHp > 0) {
            anim.Play("spiderGetHit");
        }
        Vector3 Direction = transform.position - player.transform.position;
        Direction.Normalize();
        moveS.fantasyCount += this.getFantasyAfterHit;

        rb.AddForce(Direction * 4, ForceMode2D.Impulse);
        SFX1.transform.parent.position = this.transform.position;
        SFX1.Play();
        SFX2.Play();
        StartCoroutine(Wait());
    }

    private void Reflect() {
        if (x < 0 && !faceLeft || x > 0 && faceLeft) {
            transform.localScale = Vector3.Scale(transform.localScale, new Vector3(-1f, 1f, 1f));
            faceLeft = !faceLeft;
        }
    }

    private System.Collections.IEnumerator Die() {
        isDie = true;
        anim.Play("spiderDie");
        while (this.coinCount > 0) {
            GameObject clone = Instantiate(coin, transform.position, Quaternion.identity);
            clone.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.RandomRange(-5f, 5f), 10, 0), ForceMode2D.Impulse);
            this.coinCount--;
        }
        yield return new WaitForSeconds(1.2f);
        Destroy(gameObject);
    }

    private System.Collections.IEnumerator Wait() {
        yield return new WaitForSeconds(0.7f);
        isHurt = false;
    }

}
