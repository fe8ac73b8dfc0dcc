/*
 * Pushes the player in on scene load, using the direction read from the VectorValue. For 0.5
 * seconds, FixedUpdate either holds a horizontal velocity of 3 or, for upr and upl, applies one
 * diagonal impulse, while moveS.sceneEnter stays true. A null direction skips the coroutine, so
 * flag stays true, but the switch then matches no case and nothing moves.
 */
using System.Collections;
using UnityEngine;

public class SceneEnter : MonoBehaviour
{
    private bool flag = true;
    public VectorValue directionInfo;
    private string direction;
    private Rigidbody2D rb;
    private moveS moveS;
    private bool flag2 = false;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        moveS = GetComponent<moveS>();
        direction = directionInfo.direction;
        if (direction == null) return;
        StartCoroutine(initStartTime());
    }

    private void FixedUpdate()
    {
        if (flag)
        {
            switch (direction)
            {
                case "right":
                    rb.velocity = new Vector2(3, 0);
                    break;
                case "left":
                    rb.velocity = new Vector2(-3, 0);
                    break;
                case "upr":
                    // flag2 makes this a single push; without it the impulse would be added again
                    // on every physics step of the half second.
                    if (!flag2)
                    {
                        rb.AddForce(Vector2.up * 10, ForceMode2D.Impulse);
                        rb.AddForce(Vector2.right * 5, ForceMode2D.Impulse);
                    }
                    flag2 = true;
                    break;
                case "upl":
                    if (!flag2)
                    {
                        rb.AddForce(Vector2.up * 10, ForceMode2D.Impulse);
                        rb.AddForce(Vector2.left * 5, ForceMode2D.Impulse);
                    }
                    flag2 = true;
                    break;
            }
        }
    }
    IEnumerator initStartTime()
    {
        moveS.sceneEnter = true;
        yield return new WaitForSeconds(0.5f);
        flag = false;
        moveS.sceneEnter = false;
    }

    void addForce(int x)
    {
        rb.AddForce(new Vector3(x, 5, 0), ForceMode2D.Impulse);
    }
}    
