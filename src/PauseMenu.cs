/*
 * Flips a pause flag on each Escape press and applies it every frame: pausing sets timeScale to 0,
 * plays Pause and frees the cursor, while resuming restores timeScale 1, plays UnPause and locks
 * the cursor.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private GameObject pauseWindow;
    private Animator anim;

    public bool onPause;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && onPause == false)
        {
            onPause = true;
        }

        else if (Input.GetKeyDown(KeyCode.Escape) && onPause == true)
        {
            onPause = false;
        }

        Pause();
    }

    void Pause()
    {
        // The timeScale test lets each branch run only on the frame the state changes, so the
        // animation is not restarted every frame.
        if (onPause && Time.timeScale != 0)
        {
            Time.timeScale = 0.0f;
            anim.Play("Pause");
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }


        else if (!onPause && Time.timeScale != 1)
        {
            Time.timeScale = 1.0f;
            anim.Play("UnPause");
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;


        }

    }

    public void Continue()
    {
        onPause = false;
     }

    public void BackToMenu()
    {
        onPause = false;
        GameObject.Find("BlackFade").GetComponent<SceneChanger>().BackToMenu();
    }
}
