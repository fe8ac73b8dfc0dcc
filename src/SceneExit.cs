/*
 * Arms the trigger 0.5 seconds after start. A later Player entry stops the player's moveS, writes
 * the spawn position, direction and camera position into the VectorValue assets, and starts the
 * fade to sceneToLoad. For upr or upl, Update then keeps the player rising at 5 units per second.
 */
using UnityEngine;
using System.Collections;

public class SceneExit : MonoBehaviour
{
    [SerializeField] private SceneChanger SceneChanger;
    public VectorValue playerPosition, mainCameraPosition;
    public Vector3 pos, cameraPos;
    public string direction;
    public int sceneToLoad;

    private bool flag = false;
    private bool flagUp = false;
    private moveS tmpScript;

    void Start()
    {
        StartCoroutine(Wait());
    }

    private void Update()
    {
        if (flagUp) tmpScript.rb.velocity = new Vector2(0, 5);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && flag)
        {
            tmpScript = other.gameObject.GetComponent<moveS>();
            tmpScript.Stay();
            playerPosition.initialValue = pos;
            playerPosition.direction = direction;
            if (direction == "upr" || direction == "upl") flagUp = true;
            mainCameraPosition.initialValue = cameraPos;
            SceneChanger.sceneToLoad = sceneToLoad;
            SceneChanger.FadeToScene();
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        flag = true;
    }
}
