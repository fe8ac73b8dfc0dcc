/*
 * Flies a projectile at 15 units per second, spinning, straight at where the player stood when it
 * spawned. On hitting the player it cocoons them, or sets KDCocoon to 10 if they are already
 * cocooned, then resets the boss's times counter and is destroyed. Walls and ground also destroy
 * it.
 */
using UnityEngine;

public class SpiderClot : MonoBehaviour
{
    private Vector3 playerDr;
    private Rigidbody2D rb; 
    private GameObject player;
    private GameObject boss;
    private float z = 10;

    void Start()
    {
        player = GameObject.Find("Player");
        boss = GameObject.Find("Spider Boss");
        rb = GetComponent<Rigidbody2D>();
        // The direction is fixed at spawn and points from the player to the clot, so the velocity
        // uses -15 to travel toward the player.
        playerDr = transform.position - player.transform.position;
        playerDr.Normalize();
    }

    void Update()
    {
        rb.velocity = playerDr * -15;
        // The spin sign follows travel: moving left or straight vertically uses +z and moving
        // right uses -z, while z grows by 500 degrees per second.
        if (-playerDr.x <= 0)
        {
            transform.eulerAngles = Vector3.forward * z;
        }
        else transform.eulerAngles = Vector3.forward * -z;
        z += Time.deltaTime * 500;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
             moveS moveS = other.gameObject.GetComponent<moveS>();
            BossType1 BossType1 = boss.GetComponent<BossType1>();

            if (moveS.isInCocoon == false)
            { 
                moveS.isInCocoon = true; 
                moveS.CocoonAnimTransitional();
            }
            else
            { 
                moveS.KDCocoon = 10f;
            }
            BossType1.times = 0;
            Destroy(gameObject);
        }
        else
        {
            if(other.gameObject.tag == "Wall" || other.gameObject.tag == "Ground")
            {
                Destroy(gameObject);
            }
        }
    }
}
