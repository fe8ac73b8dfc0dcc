/*
 * Moves a UI marker up or down until its height matches the player's fantasyCount. A backlight
 * image fades in while the marker moves and fades out once it settles. Each frame, FantasyPosition
 * compares the rounded marker value with the rounded count, steps 12 units per second toward the
 * count, and sets Flag while moving. While Flag is set, the alpha rises to about 0.8; once the
 * values match, Flag clears and the alpha falls until BackLightExit sets Flag2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Fantasy : MonoBehaviour {
    private float fantasyCount;
    private float _tlp;
    public GameObject player;
    GameObject _backlight;
    Color color;
    public Image _sprite;
    private bool Flag = false;
    private bool Flag2 = false;
    // Start is called before the first frame update
    void Start() {
        player = GameObject.Find("Player");
        _backlight = GameObject.Find("Backlight");
        _sprite = _backlight.GetComponent<Image>();
        fantasyCount = player.GetComponent<moveS>().fantasyCount;
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, fantasyCount - 105, this.transform.localPosition.z);
    }

    // Update is called once per frame
    void Update() {
        FantasyPosition();
        // Negating _tlp gives y + 105, so the marker rests at y = count - 105, as Start places it;
        // for example, count 40 puts it at y = -65. The limits in FantasyPosition keep movement
        // within counts 0 to 90.
        _tlp = transform.localPosition.y * -1 - 105;
        fantasyCount = player.GetComponent<moveS>().fantasyCount;
        if (Flag) {
            BackLightEnter();
            this.Flag2 = false;
        }
        if (Math.Round(_tlp) * -1 == Math.Round(fantasyCount) && !this.Flag2) {
            this.Flag = false;
            BackLightExit();
        }
    }

    private void FantasyPosition() {
        if (Math.Round(_tlp) * -1 > Math.Round(fantasyCount) && Math.Round(_tlp) <= 0) {
            transform.Translate(Vector2.down * Time.deltaTime * 12);
            this.Flag = true;
            
        }
        else if (Math.Round(_tlp) * -1 < Math.Round(fantasyCount) && Math.Round(_tlp) >= -90) {
            this.Flag = true;
            transform.Translate(Vector2.up * Time.deltaTime * 12);
        }
    }

    private void BackLightEnter() {
        if (color.a <= 0.8) {
            color.a += Time.deltaTime * 1.5f;
            color.a = Mathf.Clamp(color.a, 0, 1);
            color.r = 192 / 255f;
            color.g = 148 / 255f;
            color.b = 92 / 255f;
            _sprite.color = color;
        }
    }

    private void BackLightExit() {
        if (color.a > 0f) {
            color.a -= Time.deltaTime * 1.5f;
            color.a = Mathf.Clamp(color.a, 0, 1);
            color.r = 192 / 255f;
            color.g = 148 / 255f;
            color.b = 92 / 255f;
            _sprite.color = color;
        }
        else {
            this.Flag2 = true;
        }
    }
}
