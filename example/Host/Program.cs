// The start: does Unity's part for the game. Loads build scene 0 and reads commands, one a line:
//   N [KEY ...]            run N frames holding those keys (KeyCode names, Mouse0 for the left button)
//   click OBJECT METHOD    a UI button press or animation event: calls METHOD on the named object
//   show OBJECT            prints the object, its Animator state and its behaviours' public fields
// After each command one line tells the time, scene and the player's state.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(0);
Engine.Frame(); // loads scene 0 at its end
Engine.Frame(); // the menu's first frame
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    try
    {
        if (words[0] == "click") GameObject.Find(string.Join(' ', words[1..^1])).SendMessage(words[^1]);
        else if (words[0] == "show") Show(GameObject.Find(string.Join(' ', words.Skip(1))));
        else
        {
            Input.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
            for (int i = int.Parse(words[0]); i > 0; i--) Engine.Frame();
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
    GameObject player = GameObject.Find("Player");
    moveS p = player?.GetComponent<moveS>();
    Console.WriteLine($"t={Time.time:0.00} scene={SceneManager.GetActiveScene().buildIndex} " + (p == null ? "no player" :
        $"player={player.transform.position} v={p.rb?.velocity} hp={p.hp}/{p.maxhp} fantasy={p.fantasyCount:0} coins={p.playerCoins} anim={p.anim?.state}"));
}

static void Show(GameObject g)
{
    Console.WriteLine($"{g.name} at {g.transform.position} active={g.activeSelf} anim={g.GetComponent<Animator>()?.state}");
    foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
        foreach (FieldInfo f in b.GetType().GetFields())
            Console.WriteLine($"  {b.GetType().Name}.{f.Name} = {f.GetValue(b)}");
}
