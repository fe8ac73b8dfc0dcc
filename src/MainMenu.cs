/*
 * Carries out the menu actions that either resume from saved data or start fresh, then fades to
 * the chosen scene. StartGame copies health, fantasy, coins, positions and the scene from the
 * record loaded by saveScript.LoadField into the shared PlayerStats and VectorValue assets.
 * NewGame and Demo reset those assets to starting values and write the record to mainSaveData.json
 * in the streaming assets folder. Each of the three sets exitFlag, which makes Update fade the
 * music out instead of in, and passes the scene to sceneChanger before calling FadeToScene.
 */
using System.IO;
using UnityEngine;

public class MainMenu : MonoBehaviour {
    [field: SerializeField] private int sceneToLoad;
    [field: SerializeField] private VectorValue PlayerPosition;
    [field: SerializeField] private VectorValue CameraPosition;
    [field: SerializeField] private SaveScript saveScript;
    [field: SerializeField] private PlayerStats mainStats;
    [field: SerializeField] private AudioSource mainMusic;
    [field: SerializeField] private SceneChanger sceneChanger;
    [field: SerializeField] private GameObject controlsText;
    [field: SerializeField] private OneBool OneBool;
    private bool exitFlag = false;
    void Start() {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void StartGame() {
        this.saveScript.LoadField();
        mainStats.playerHp = this.saveScript.playerPosition.playerHp;
        mainStats.maxPlayerHp = this.saveScript.playerPosition.playerMaxHp;
        mainStats.fantasyCount = this.saveScript.playerPosition.fantasyCount;
        mainStats.playerCoins = (int)this.saveScript.playerPosition.playerCoins;
        PlayerPosition.initialValue = this.saveScript.playerPosition.position;
        PlayerPosition.direction = null;
        CameraPosition.initialValue = this.saveScript.playerPosition.cameraPosition;
        sceneToLoad = this.saveScript.playerPosition.scene;
        this.exitFlag = true;
        this.sceneChanger.sceneToLoad = sceneToLoad;
        this.OneBool.IsBool = false;
        this.sceneChanger.FadeToScene();
    }

    public void NewGame() {
        PlayerPosition.initialValue = new Vector3(0, 0, 0);
        PlayerPosition.direction = null;
        CameraPosition.initialValue = new Vector3(0.67f, 0, -10);
        sceneToLoad = 1;
        this.saveScript.playerPosition.scene = 1;
        this.saveScript.playerPosition.position = PlayerPosition.initialValue;
        this.saveScript.playerPosition.cameraPosition = CameraPosition.initialValue;
        this.saveScript.playerPosition.playerHp = 3;
        this.saveScript.playerPosition.playerMaxHp = 3;
        mainStats.playerHp = 3;
        mainStats.maxPlayerHp = 3;
        mainStats.fantasyCount = 0;
        mainStats.playerCoins = 0;
        // Only the scene, the positions and the health values were reset in the record above; its
        // fantasy and coin fields keep whatever playerPosition already held, and this write
        // replaces the file's previous contents.
        File.WriteAllText(Application.streamingAssetsPath + "/mainSaveData.json", JsonUtility.ToJson(this.saveScript.playerPosition));
        this.exitFlag = true;
        this.sceneChanger.sceneToLoad = sceneToLoad;
        this.OneBool.IsBool = false;
        this.sceneChanger.FadeToScene();

    }

    /// <summary>
    /// Volume rises by 0.1 per second while the menu is open, so a full rise from 0 takes about ten
    /// seconds. After a choice it falls by 0.5 per second and reaches silence in about two.
    /// </summary>
    public void Update() {
       if (!this.exitFlag) {
            if (this.mainMusic.volume < 1) {
                this.mainMusic.volume += Time.deltaTime * 0.1f;
            }
        }
       else {
            if (this.mainMusic.volume > 0) {
                this.mainMusic.volume -= Time.deltaTime * 0.5f;
            }
        }
    }

    public void Controls() {
        this.controlsText.SetActive(true);
    }

    public void Demo() {
        PlayerPosition.initialValue = new Vector3(0, 0, 0);
        PlayerPosition.direction = null;
        CameraPosition.initialValue = new Vector3(0.67f, 0, -10);
        sceneToLoad = 1;
        this.saveScript.playerPosition.scene = 1;
        this.saveScript.playerPosition.position = PlayerPosition.initialValue;
        this.saveScript.playerPosition.cameraPosition = CameraPosition.initialValue;
        this.saveScript.playerPosition.playerHp = 3;
        this.saveScript.playerPosition.playerMaxHp = 3;
        mainStats.playerHp = 3;
        mainStats.maxPlayerHp = 3;
        mainStats.fantasyCount = 0;
        mainStats.playerCoins = 0;
        File.WriteAllText(Application.streamingAssetsPath + "/mainSaveData.json", JsonUtility.ToJson(this.saveScript.playerPosition));
        this.exitFlag = true;
        this.sceneChanger.sceneToLoad = sceneToLoad;
        // Demo matches NewGame step for step except that it sets OneBool.IsBool to true.
        this.OneBool.IsBool = true;
        this.sceneChanger.FadeToScene();
    }

}
