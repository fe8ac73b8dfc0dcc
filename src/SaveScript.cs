/*
 * Snapshots the active scene index, the player and camera positions, and the PlayerStats values
 * into playerPosition, then writes them as JSON to mainSaveData.json in streaming assets. Loading
 * only parses the file back into playerPosition and does not apply it to the scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveScript : MonoBehaviour
{
    [System.Serializable]
    public class PlayerPosition
    {
        public int scene;

        public Vector3 position;
        public Vector3 cameraPosition;

        public int playerHp;
        public int playerMaxHp;
        public float fantasyCount;
        public float playerCoins;
    }

    public PlayerPosition playerPosition;
    [SerializeField] private PlayerStats mainStats;

    [ContextMenu("Load")]
    public void LoadField()
    {
        playerPosition = JsonUtility.FromJson<PlayerPosition>(File.ReadAllText(Application.streamingAssetsPath + "/mainSaveData.json"));
    }

    [ContextMenu("Save")]
    public void SaveField()
    {
        // The scene is stored as its build index, the form that SceneManager.LoadScene accepts.
        playerPosition.scene = SceneManager.GetActiveScene().buildIndex;

        playerPosition.position = GameObject.Find("Player").transform.position;
        playerPosition.cameraPosition = GameObject.Find("Main Camera").transform.position;

        playerPosition.playerHp = mainStats.playerHp;
        playerPosition.playerMaxHp = mainStats.maxPlayerHp;
        playerPosition.fantasyCount = mainStats.fantasyCount;
        // playerCoins is an int in PlayerStats but is stored as a float here.
        playerPosition.playerCoins = mainStats.playerCoins;

        File.WriteAllText(Application.streamingAssetsPath + "/mainSaveData.json", JsonUtility.ToJson(playerPosition));
    }
}
