/*
 * Starts a fade by setting the Animator's fade trigger and loads the build-index scene in
 * sceneToLoad when OnFadeComplete is called; BackToMenu reuses this with index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    private Animator anim;
    public int sceneToLoad;
    public VectorValue PlayerPosition;

    void Start()
    {
    anim = GetComponent<Animator>();
    }

    public void FadeToScene()
    {
        anim.SetTrigger("fade");
    }
    
    public void OnFadeComplete()
    {
        SceneManager.LoadScene(sceneToLoad);
    }

    public void BackToMenu()
    {
        sceneToLoad = 0;
        FadeToScene();
    }
}
