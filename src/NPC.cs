/*
 * Drives a talking NPC. It turns to face the player, and it fades and bobs a prompt while the
 * player is inside its trigger. While moveS reports a conversation, it types dialog lines letter
 * by letter. State is shared both ways with the player's moveS: each frame this component reads
 * isTalk and countOfMessage and writes back endDialog and canTalk, and it resets those counters
 * when a dialog finishes. Each finished dialog advances dialogIndex up to maxDialogIndex, and the
 * dialog window and two materials cross-fade in while talking and out afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPC : MonoBehaviour
{
    private bool faceLeft;
    private bool flag;

    private List<string> thisDialog = new List<string>();

    [SerializeField] private List<string> dialog = new List<string>();
    [SerializeField] private List<string> dialog1 = new List<string>();

    private GameObject player;
    private moveS moveS;
    private bool canTalk;

    private bool isTalk;
    private bool fade;
    private bool fade2;

    /// <summary>
    /// Selects the list TalkWindow uses; only 0 and 1 map to lists, so a higher index leaves
    /// thisDialog at whatever it last held.
    /// </summary>
    private int dialogIndex;
    private bool endDialog;
    /// <summary>
    /// Caps dialogIndex; once it is reached, the last dialog repeats on every later conversation,
    /// e.g. with a cap of 1 dialog1 repeats.
    /// </summary>
    [SerializeField] private int maxDialogIndex;

    [SerializeField] SpriteRenderer _sprite;
    [SerializeField] SpriteRenderer _sprite2;

    [SerializeField] GameObject _UIgameObject;
    [SerializeField] GameObject _UIgameObject2;

    [SerializeField] GameObject Fantasy;
    private Image FantasyImage;

    private Color color;
    private Color color2;
    private Color color3;
    private Color color4;

    /// <summary>
    /// Accumulated bob time, swung between -0.2 and 0.2 by ChangePositionUI to decide which way the
    /// prompt moves.
    /// </summary>
    private float _changePosition = 0;
    [SerializeField] GameObject dialogWindow;
    [SerializeField] GameObject canvas;
    [SerializeField] private Material Material;
    [SerializeField] private Material Material2;

    [SerializeField] Text text;
    /// <summary>
    /// countOfMessage mirrors moveS; countOfMessageCheck records the index last started, so each
    /// line is printed once per change.
    /// </summary>
    private int countOfMessage;
    private int countOfMessageCheck;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        moveS = player.GetComponent<moveS>();

        Fantasy = GameObject.Find("Fantasy");
        FantasyImage = Fantasy.GetComponent<Image>();

        // Starts true so the first line can begin; TalkWindow sets it false when a line starts and
        // c_Output sets it true when typing ends.
        endDialog = true;

        color.r = 1.0f;
        color.g = 1.0f;
        color.b = 1.0f;

        color2.r = 1.0f;
        color2.g = 1.0f;
        color2.b = 1.0f;

        color3.r = 1.0f;
        color3.g = 1.0f;
        color3.b = 1.0f;
        // color3 (the window material) starts transparent and color4 (the Fantasy image and second
        // material) starts opaque; the fades move them in opposite directions.
        color3.a = 0;

        color4.r = 1.0f;
        color4.g = 1.0f;
        color4.b = 1.0f;
        color4.a = 1;

        // These are material references, so every renderer using these materials changes colour
        // too.
        Material.color = color3;
        Material2.color = color4;

    }

    // Update is called once per frame
    void Update()
    {
        Reflect();
        ChangeColorUI();
        ChangePositionUI();
        FadeUI();
        FadeOutUI();

        // Pushes endDialog back so moveS can tell whether a line is still being typed.
        isTalk = moveS.isTalk;
        countOfMessage = moveS.countOfMessage;
        moveS.endDialog = endDialog;

        if(isTalk) //Ïðè äèàëîãå
        {
            TalkWindow();
        }
    }

    void Reflect()
    {
        // Flips only when the player is on the side opposite the current facing, so the scale is
        // negated once per side change and not every frame.
        if ((player.transform.position.x < transform.position.x && !faceLeft) ||
           (player.transform.position.x > transform.position.x && faceLeft))
        {

            transform.localScale = Vector3.Scale(transform.localScale, new Vector3(-1f, 1f, 1f));
            _UIgameObject.transform.localScale = Vector3.Scale(_UIgameObject.transform.localScale, new Vector3(-1f, 1f, 1f));
            _UIgameObject2.transform.localScale = Vector3.Scale(_UIgameObject2.transform.localScale, new Vector3(-1f, 1f, 1f));

            faceLeft = !faceLeft;
        }

    }

    void ChangeColorUI()
    {
        // Hides the prompt during a conversation even while the player stays in range.
        if (moveS.isTalk)
        {
            canTalk = false;
        }

        if (canTalk)
        {
            if (color.a < 1)
            {
                // Alpha moves at 3 per second, so a full fade takes about a third of a second and
                // can overshoot 1 or 0 by one frame's step.
                color.a += Time.deltaTime * 3;
                _sprite.color = color;

                color2.a += Time.deltaTime * 3;
                _sprite2.color = color2;
            }
        }
        else if (!canTalk)
        {
            if (color.a > 0)
            {
                color.a -= Time.deltaTime * 3;
                _sprite.color = color;

                color2.a -= Time.deltaTime * 3;
                _sprite2.color = color2;
            }
        }


    }

    void ChangePositionUI()
    {
        // Reverses the bob at ±0.2 of accumulated time, so each 0.4 s leg moves the prompt by 0.1
        // × 0.4 = 0.04 units.
        if (_changePosition <= -0.2f)
        {
            flag = true;
        }
        else if (_changePosition >= 0.2f)
        {
            flag = false;
        }

        if (canTalk)
        {
            if (!flag)
            {
                _changePosition -= Time.deltaTime;
                _UIgameObject.transform.localPosition -= new Vector3(0, Time.deltaTime * 0.1f, 0);
            }
            else if (flag)
            {
                _changePosition += Time.deltaTime;
                _UIgameObject.transform.localPosition += new Vector3(0, Time.deltaTime * 0.1f, 0);
            }
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canTalk = true;
            // Tells moveS that a conversation may now be started.
            moveS.canTalk = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canTalk = false;
            moveS.canTalk = canTalk;
        }
    }

    void TalkWindow() //Îêíî äèàëîãà
    {
        dialogWindow.SetActive(true);
        fade = true;

        if (isTalk)
        {
            switch (dialogIndex)
            {
                case 0:
                    thisDialog = dialog;
                    break;
                case 1:
                    thisDialog = dialog1;
                    break;
            }

            // Once countOfMessage equals the list count, every line has been shown: the dialog
            // ends, the counters in both components reset, and the next dialog is queued.
            if (thisDialog.Count == countOfMessage)
            {
                isTalk = false;
                fade2 = true;
                countOfMessage = 0;
                countOfMessageCheck = 0;
                if (dialogIndex < maxDialogIndex)
                {
                    dialogIndex += 1;
                }
                moveS.countOfMessage = 0;
                moveS.isTalk = false;
                endDialog = true;
            }
            // Starts a line when the message index changes, or at index 0; endDialog delays the
            // new line until the previous one has finished typing.
            if (countOfMessageCheck != countOfMessage || countOfMessage == 0)
            {
                if (isTalk)
                {
                    if (endDialog == true)
                    {
                        if (countOfMessage > thisDialog.Count)
                        {
                            countOfMessage = thisDialog.Count;
                        }
                        // Types at 0.02 s per character, so a 50-character line takes about 1 s.
                        StartCoroutine(c_Output(thisDialog[countOfMessage], 0.02f));
                        endDialog = false;
                        countOfMessageCheck = countOfMessage;
                    }

                }
            }
        }
    }

    void FadeUI()
    {
        // Fade-in runs until the window material is opaque, while the image and second material
        // fade out at the same rate.
        if (color3.a >= 1)
        {
            fade = false;
        }

        if (fade)
        {
            color3.a += Time.deltaTime * 3;
            color4.a -= Time.deltaTime * 3;

            FantasyImage.color = color4;
            Material.color = color3;
            Material2.color = color4;
        }
    }

    void FadeOutUI()
    {
        // The window is hidden only once color3 is fully transparent, which is where fade2 drives
        // it.
        if(color3.a <= 0)
        {
            dialogWindow.SetActive(false);
        }
        if (fade2)
        {
            color3.a -= Time.deltaTime * 3;
            color4.a += Time.deltaTime * 3;

            FantasyImage.color = color4;
            Material.color = color3;
            Material2.color = color4;
        }
        if (color4.a >= 1)
        {
            fade2 = false;
        }

    }

    /// <summary>
    /// Clears the text, then appends one character per delay; setting endDialog back to true lets
    /// TalkWindow start the next line.
    /// </summary>
    IEnumerator c_Output(string str, float delay) //Âûâîä áóêâ
    {
        text.text = null;
        foreach (var ch in str)
        {
            text.text = text.text + ch;
            yield return new WaitForSeconds(delay);
        }
        endDialog = true;
    }
}
