/*
 * Moves a projectile sideways at 15 units per second and removes it when it hits an enemy, a
 * lever, a wall or the ground, or after five seconds. Each frame it re-reads a flag on the
 * player's moveS to choose its direction. An enemy hit deals 3 damage through the EnemyType1 on
 * the collider's parent, and a lever hit calls isLeverUp on the object named "Lever".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FantasySphere : MonoBehaviour
{
    private Lever _leverUp;
    public bool faceRight;
    private EnemyType1 _tmpScript;

    void Start()
    {
        StartCoroutine(WaitCollision());
    }

    public void Update()
    {
        GameObject mainCharacter = GameObject.Find("Player"); 
        // Direction is not fixed at spawn, so if this flag flips mid-flight the sphere reverses
        // too.
        faceRight = mainCharacter.GetComponent<moveS>().isAttackFantasySphere;
        if (faceRight == true)
        {
            transform.Translate(Vector2.right * 15 * Time.deltaTime); 
        }
        else
        {
            transform.Translate(Vector2.left * 15 * Time.deltaTime);
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            // The Enemy-tagged collider must sit under a parent that holds EnemyType1, or this
            // lookup yields no script to damage.
            _tmpScript = other.gameObject.transform.parent.gameObject.GetComponent<EnemyType1>();
            _tmpScript.getDamage(3);
            Destroy(gameObject);
        }
        else
        {
            if (other.gameObject.tag == "Lever")
            {
                // The lever is looked up by name rather than taken from other.
                _leverUp = GameObject.Find("Lever").GetComponent<Lever>();
                _leverUp.isLeverUp();
                Destroy(gameObject);
            }
            else
            {
                if (other.gameObject.tag == "Wall" || other.gameObject.tag == "Ground")
                {
                    Destroy(gameObject);
                }
            }
        }
    }
    IEnumerator WaitCollision()
    {
        // Caps the lifetime, so a sphere that hits nothing is removed after 5 s.
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }
}
