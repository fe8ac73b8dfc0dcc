/*
 * Drives a flying enemy that chases the player, sways from side to side as it flies, and stings
 * when close. Each FixedUpdate first faces the bee toward the player using the direction left by
 * the previous step. GoToPlayer then refreshes distanceToPlayer and directionToPlayer, which
 * FixedUpdate and Attack read afterwards. Steering happens only while AttackRadius is true;
 * without it, no velocity is set. Attack holds the bee still while isAttack is set, getDamage
 * knocks it back and pauses steering for 0.7 seconds, and once it is dead GoToPlayer sets
 * gravityScale to 1 before Die destroys it.
 */
using UnityEngine;

public class EnemyType3 : defaultEnemy {
	private Rigidbody2D rb;
    [field: SerializeField] private float speed;
    [field: SerializeField] private bool faceRight;
    private bool isDie;
    private bool isHurt;
    private bool isAttack;
    private Animator anim;
    private float distanceToPlayer;
    private Vector3 directionToPlayer;
    private float x;
    private bool xFlag;
    public bool AttackRadius;

    void Start() {
		rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        player = GameObject.Find("Player");
        moveS = player.GetComponent<moveS>();
        SFX1 = GameObject.Find("takeHitL").GetComponent<ParticleSystem>();
        SFX2 = GameObject.Find("takeHitR").GetComponent<ParticleSystem>();
    }

    private void FixedUpdate() {
        this.Reflect();
        GoToPlayer();
        if (enemyHp <= 0) {
            StartCoroutine(Die());
        }
        // isAttack blocks a restart, so only one sting cycle of about 1.1 seconds runs at a time.
        if (distanceToPlayer <= 1.5f && !isAttack && !isDie) {
            StartCoroutine(Attack());
        }
    }

    private void GoToPlayer() {
        Vector3 direction = player.transform.position - transform.position;

        distanceToPlayer = direction.magnitude;
        // Dividing by the magnitude gives a unit vector; for example an offset of (3, 4) gives
        // distance 5 and direction (0.6, 0.8).
        directionToPlayer = direction / distanceToPlayer;
        if (!this.AttackRadius) return;
        if (!isDie && !isHurt && !isAttack) {
            // x sweeps between -1 and 1 at one unit per second and reverses at each end, so a full
            // swing back and forth takes about four seconds.
            if (!this.xFlag) {
                this.x += Time.deltaTime;
            }
            else {
                this.x -= Time.deltaTime;
            }
            if (this.x >= 1) this.xFlag = true;
            else if (this.x <= -1) this.xFlag = false;
            // The sway goes onto the axis the bee is moving along less, so it moves across its
            // path: direction (0.8, 0.6) puts it on vertical velocity, and (0.6, 0.8) puts it on
            // horizontal velocity.
            if (Mathf.Abs(directionToPlayer.x) > Mathf.Abs(directionToPlayer.y)) {
                rb.velocity = new Vector2(directionToPlayer.x * speed, directionToPlayer.y * speed + this.x);
            }
            else {
                rb.velocity = new Vector2(directionToPlayer.x * speed + this.x, directionToPlayer.y * speed);
            }
        }
        else if (isAttack && !isDie) {
            rb.velocity = new Vector2(0, 0);
        }
        else if (isDie) {
            rb.gravityScale = 1f;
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
            anim.Play("BeeGetHit");
        }
        Vector3 Direction = transform.position - player.transform.position;
        Direction.Normalize();
        moveS.fantasyCount += this.getFantasyAfterHit;

        rb.AddForce(Direction * 3, ForceMode2D.Impulse);
        SFX1.transform.parent.position = this.transform.position;
        SFX1.Play();
        SFX2.Play();
        StartCoroutine(Wait());
    }

    private void Reflect() {
        if (directionToPlayer.x > 0 && !faceRight || directionToPlayer.x < 0 && faceRight) {
            transform.localScale = Vector3.Scale(transform.localScale, new Vector3(-1f, 1f, 1f));
            faceRight = !faceRight;
        }
    }

    private System.Collections.IEnumerator Die() {
        isDie = true;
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

    private System.Collections.IEnumerator Attack() {
        isAttack = true;
        anim.Play("BeeAttack");
        // Short windup; damage lands only if the bee lives and the player is still within 1.5 units
        // afterwards.
        yield return new WaitForSeconds(0.1f);
        if (distanceToPlayer <= 1.5f && !isDie) {
            Vector3 Direction = player.transform.position - transform.position;
            Direction.Normalize();
            moveS.getDamage(1, Direction);
        }
        yield return new WaitForSeconds(1f);
        isAttack = false;
    }
}
