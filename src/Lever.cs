/*
 * Raises targetWall at 5 units per second once LeverUp is set, either here or by a call to
 * isLeverUp, and spends targetTranslate as seconds of travel; for example, a value of 2 lifts the
 * wall about 10 units.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    public GameObject targetWall;
    public float targetTranslate;
    public bool LeverUp;

    void Update()
    {
        if (!this.LeverUp) return;
        if (this.targetTranslate< 0) {
            return;
        }
        isLeverUp();
    }

    public void isLeverUp() {
        this.LeverUp = true;
        if (this.targetTranslate < 0) {
            return;
        }
        this.targetWall.transform.Translate(Vector2.up * 5f * Time.deltaTime);
        this.targetTranslate -= Time.deltaTime;
    }
}
