/*
 * Reads and writes a small hp and x-position record as JSON in save1.json under the streaming
 * assets folder, using the component's context menu; loading replaces testData with the parsed
 * object.
 */
using System.IO;
using UnityEngine;

public class Save : MonoBehaviour
{
    [System.Serializable]
    public class TestData
    {
        public int hp;
        public float positionx;
    }

    public TestData testData;

    [ContextMenu("Load")]
    public void LoadField()
    {
        testData = JsonUtility.FromJson<TestData>(File.ReadAllText(Application.streamingAssetsPath + "/save1.json"));
    }

    [ContextMenu("Save")]
    public void SaveField()
    {
        File.WriteAllText(Application.streamingAssetsPath + "/save1.json", JsonUtility.ToJson(testData));
    }
}
