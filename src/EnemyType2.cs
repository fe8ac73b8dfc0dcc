/*
 * Drives a ground enemy that patrols like EnemyType1 and can also charge. Each physics step,
 * unless it is already charging, it casts a ray ahead in the direction it faces and, on a hit,
 * doubles its speed for three seconds. Wall turn-around, contact damage, knockback, the 0.7-second
 * hurt window and death follow the same steps and timings as EnemyType1, with their own animation
 * names.
 */
using UnityEngine;

public class EnemyType2 : defaultEnemy {
	private Rigidbody2D rb;
    [field: SerializeField] private float speed;
    [field: SerializeField] private bool faceLeft;
    [SerializeField] public float x = -1f;
    private bool isDie;
    private bool isHurt;
    private bool isRunning;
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
            // While Running is active, the doubled speed feeds straight into this velocity.
            rb.velocity = new Vector2(x * speed, rb.velocity.y);
        }
        if (enemyHp <= 0) {
            StartCoroutine(Die());
        }
        this.Run();
    }

    private void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Wall") {
            // Reversing x makes Reflect flip the sprite and faceLeft on the next step, which also
            // turns the ray that Run casts.
            this.x *= -1;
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
            anim.Play("redSpiderGetHit");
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
        anim.Play("redSpiderDie");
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

    /// <summary>
    /// isRunning is set before the first yield, so Run cannot start a second overlapping charge,
    /// and halving then restores the exact starting speed; for example speed 3 becomes 6 for three
    /// seconds, then 3 again.
    /// </summary>
    private System.Collections.IEnumerator Running() {
        anim.SetBool("isRunning", true);
        isRunning = true;
        speed *= 2;
        yield return new WaitForSeconds(3f);
        speed /= 2;
        isRunning = false;
        anim.SetBool("isRunning", false);
    }

    /// <summary>
    /// Each ray starts two units ahead of the body on the facing side and reaches 10 units further,
    /// so it tests the span from 2 to 12 units ahead, only against the layers set in layerMask.
    /// </summary>
    private void Run() {
        int layerMask = 64;
        if (!faceLeft && !isRunning) {
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(2, 0, 0), Vector2.right, 10, layerMask);
            if (hit.collider != null) {
                StartCoroutine(this.Running());
            }
        }
        else if (faceLeft && !isRunning) {
            // The left-facing ray reaches 10 units, as the right-facing one.
            RaycastHit2D hit = Physics2D.Raycast(transform.position - new Vector3(2, 0, 0), Vector2.left, 10, layerMask);
            if (hit.collider != null) {
                StartCoroutine(this.Running());
            }
        }
    }
}
