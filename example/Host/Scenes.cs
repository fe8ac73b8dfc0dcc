/*
 * Builds the game's two build scenes in code. Register runs once. It names layers 6, 8 and 10,
 * makes the shared ScriptableObject assets and builds the template objects, then takes those
 * templates out of the scene with AsPrefab. Last it registers Menu and Level under build indices 0
 * and 1. SceneManager runs a builder after killing every object of the old scene, so each load
 * makes fresh objects while the static assets and templates carry over. Set fills fields by name
 * through reflection, walking base types, so private serialized fields get values as the inspector
 * would give them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build scenes 0 (the main menu) and 1 (the level), made in code from the game's classes with the
/// fields the inspector would set, and the assets and prefabs they share. Art is left blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Made once in Register and handed to objects in both scenes, so a value written in one scene
    /// is still there after a load.
    /// </summary>
    public static PlayerStats stats;
    public static OneBool oneBool;
    public static VectorValue playerPosition, cameraPosition;
    /// <summary>
    /// Templates kept out of the scene list, so GameObject.Find and the frame loop skip them; they
    /// are handed to fields of scene objects.
    /// </summary>
    static GameObject coin, sphere, explosion, web, music;

    /// <summary>
    /// Must run before the frame that follows the first LoadScene ends, since SceneManager then
    /// calls the builder for that index straight from its table.
    /// </summary>
    public static void Register()
    {
        // These are the layers given below: the player on 6, ground and platform on 8, enemies and
        // the boss hit box on 10, the layer attackScript tests for.
        LayerMask.names[6] = "Player";
        LayerMask.names[8] = "Ground";
        LayerMask.names[10] = "Enemy";
        stats = ScriptableObject.CreateInstance<PlayerStats>();
        stats.playerHp = stats.maxPlayerHp = 3;
        oneBool = ScriptableObject.CreateInstance<OneBool>();
        playerPosition = ScriptableObject.CreateInstance<VectorValue>();
        cameraPosition = ScriptableObject.CreateInstance<VectorValue>();

        // The coin's collect effect has a ClipEvent with no trigger, so every copy sends Destroy
        // 0.5 s after its Start. It leaves the scene through the AsPrefab call inside the Set
        // below, which is why it is not in the list further down.
        GameObject effect = Make("coinCollect", 0, 0);
        effect.AddComponent<Animator>();
        effect.AddComponent<WaitDestroy>();
        Clip(effect, null, 0.5f, "Destroy");
        // The coin has a solid 0.3 box and a child tagged Coin with a larger 0.5 trigger; AsPrefab
        // later takes the child out of the scene along with it.
        coin = Make("coin", 0, 0);
        coin.AddComponent<Rigidbody2D>();
        Box(coin, 0.3f, 0.3f, false);
        Set(coin.AddComponent<CoinCollect>(), "collect", effect.AsPrefab());
        Box(Make("coinTrigger", 0, 0, coin, "Coin"), 0.5f, 0.5f, true);
        // Flying objects get zero gravity and a square trigger of the given side: 0.5 for the
        // sphere, 6 for the explosion, 0.4 for the web.
        sphere = Flying("FantasySphere", 0.5f, "FantasySphere");
        sphere.AddComponent<FantasySphere>();
        explosion = Flying("FantasyExplosion", 6, "FantasyExplosion");
        explosion.AddComponent<FantasyExplosion>();
        web = Flying("web", 0.4f, "Untagged");
        web.AddComponent<SpiderClot>();
        music = Make("MusicScene", 0, 0);
        music.AddComponent<AudioSource>();
        foreach (GameObject prefab in new[] { coin, sphere, explosion, web, music }) prefab.AsPrefab();

        SceneManager.Register(0, Menu);
        SceneManager.Register(1, Level);
    }

    /// <summary>
    /// The menu's SaveScript is made before MainMenu so that Set can hand it over as saveScript.
    /// </summary>
    static void Menu()
    {
        SceneChanger fade = BlackFade();
        GameObject menu = Make("MainMenu", 0, 0);
        SaveScript save = Set(menu.AddComponent<SaveScript>(), "mainStats", stats);
        AudioSource mainMusic = menu.AddComponent<AudioSource>();
        mainMusic.volume = 0;
        GameObject controls = Make("Controls", 0, 0);
        controls.AddComponent<Text>().text = "A/D walk, Space jump, W use, E heal, Mouse0 attack, LeftShift dash up, "
            + "LeftControl lunge, LeftAlt sprint, Q sphere, F explosion, Escape pause";
        // Inactive, so GameObject.Find does not return it until something calls SetActive(true) on
        // it.
        controls.SetActive(false);
        Set(menu.AddComponent<MainMenu>(), "PlayerPosition", playerPosition, "CameraPosition", cameraPosition, "saveScript", save,
            "mainStats", stats, "mainMusic", mainMusic, "sceneChanger", fade, "controlsText", controls, "OneBool", oneBool);
    }

    /// <summary>
    /// Worked layout: the ground is centred at x 24 and is 76 wide, so it spans x -14 to 62 with
    /// its top at y -0.5, where the player's 1-high box standing at y 0 rests. The walls at -12.5
    /// and 60.5 close that floor in, reaching 12 high from y -0.5 to 11.5.
    /// </summary>
    static void Level()
    {
        SceneChanger fade = BlackFade();
        // Tag Ground is what checkG tests; layer 8 is set as well.
        Wall("Ground", 24, -1, 76, 1, "Ground").layer = 8;
        Wall("LeftWall", -12.5f, 5.5f, 1, 12, "Wall");
        Wall("RightWall", 60.5f, 5.5f, 1, 12, "Wall");
        // Four low obstacles, 0.5 wide and 1 high, tagged Wall so the player's wall sensors see
        // them.
        foreach (float x in new[] { 13f, 23f, 26f, 36f }) Wall("LowWall", x, 0, 0.5f, 1, "Wall");
        Wall("Platform", -2.5f, 2.5f, 2, 0.5f, "Ground").layer = 8;
        GameObject gate = Wall("Gate", 49, 1.5f, 1, 4, "Wall");

        // The player sits at the origin on layer 6 with gravity scale 2; the sensors below are its
        // children, so their positions are relative to it.
        GameObject player = Make("Player", 0, 0, null, "Player", 6);
        player.AddComponent<Rigidbody2D>().gravityScale = 2;
        Box(player, 1, 1, false);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        // Worked offsets for the 1 by 1 body: the ground sensor at y -0.5 sits on its bottom edge.
        // The two wall sensors at x 0.55 are just past its right edge, at y 0.3 and -0.3. The
        // attack box, centred at x 1 and 1.5 wide, spans x 0.25 to 1.75.
        GameObject ground = Sensor("groundCheck", 0, -0.5f, player, 0.8f, 0.2f);
        ground.AddComponent<checkG>();
        GameObject wall = Sensor("wallCheck", 0.55f, 0.3f, player, 0.2f, 0.2f);
        wall.AddComponent<checkW>();
        GameObject wall2 = Sensor("wallCheck2", 0.55f, -0.3f, player, 0.2f, 0.2f);
        wall2.AddComponent<checkW>();
        GameObject attack = Sensor("attack", 1, 0, player, 1.5f, 1);
        attack.AddComponent<attackScript>();
        // Arguments are evaluated left to right, so the particles, the SpriteRenderer and the dash
        // point child are made during this call; a name that moveS and its bases lack is skipped
        // by Set without error.
        Set(player.AddComponent<moveS>(), "jumpForce", 30f, "checkG", ground, "checkW", wall, "checkW2", wall2,
            "FantasyBall", sphere, "FantasyExplosionObject", explosion, "attackCollider", attack,
            "WalkParticle", Particle("walk", player), "JumpParticle", Particle("jump", player), "FallParticle", Particle("fall", player),
            "_sprite", player.AddComponent<SpriteRenderer>(), "startpos", playerPosition, "MainStats", stats,
            "targetDashPoint", Make("dashPoint", 6, 0, player), "OneBool", oneBool, "musicScene", music,
            "soundAttack", Sound("attack"), "soundWalk1", Sound("walk1"), "soundWalk2", Sound("walk2"),
            "bedSound", Sound("bed"), "moneyCollectSound", Sound("coin"), "healSound", Sound("heal"));
        player.AddComponent<SceneEnter>().directionInfo = playerPosition;

        GameObject hp = Make("hp3", 0, 0);
        Set(hp.AddComponent<hpFlower>(), "player", player);
        for (int i = 0; i < 3; i++) Make("flower", i, 0, hp);
        GameObject sfx = Make("PlayerSFX", 0, 0);
        sfx.AddComponent<Animator>();
        sfx.AddComponent<SFXPlayer>();
        GameObject canvas = Make("Canvas", 0, 0);
        // Backlight and Flash start at alpha 0; BackgroundFlash copies that colour in Start, so
        // the screen stays clear until Flash is called.
        Make("Backlight", -300, -60, canvas).AddComponent<Image>().color = new Color(1, 1, 1, 0);
        GameObject fantasy = Make("Fantasy", -300, 0, canvas);
        fantasy.AddComponent<Image>();
        fantasy.AddComponent<Fantasy>();
        GameObject flash = Make("Flash", 0, 0, canvas);
        flash.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        flash.AddComponent<BackgroundFlash>();
        GameObject pause = Make("PauseMenu", 0, 0, canvas);
        pause.AddComponent<Animator>();
        Set(pause.AddComponent<PauseMenu>(), "pauseWindow", Make("pauseWindow", 0, 0, pause));
        GameObject camera = Make("Main Camera", 0, 0);
        camera.transform.position = new Vector3(0.67f, 0, -10);
        Set(camera.AddComponent<SaveScript>(), "mainStats", stats);
        camera.AddComponent<ShakeCameraEffect>();
        GameObject hit = Make("takeHit", 0, 0);
        Particle("takeHitL", hit);
        Particle("takeHitR", hit);
        Make("Save", 0, 0).AddComponent<Save>();

        // sceneToLoad 1 is Level's own build index, so this exit rebuilds this same scene; each
        // boxed value must match its field's type for Set to store it.
        GameObject exit = Sensor("SceneExit", -9, 0.5f, null, 1, 2);
        Set(exit.AddComponent<SceneExit>(), "SceneChanger", fade, "playerPosition", playerPosition, "mainCameraPosition", cameraPosition,
            "pos", new Vector3(-7, 0, 0), "cameraPos", new Vector3(0.67f, 0, -10), "direction", "right", "sceneToLoad", 1);
        GameObject bed = Sensor("Bed", -5, 0, null, 2, 1);
        bed.AddComponent<Animator>();
        bed.AddComponent<bedAnimation>();
        GameObject chest = Sensor("Chest", 4, 0, null, 2, 1);
        chest.AddComponent<Animator>();
        Set(chest.AddComponent<ChestOpen>(), "coin", coin, "coinCount", 3);
        GameObject npc = Sensor("NPC", 8, 0, null, 3, 1);
        GameObject prompt = Make("prompt", 0, 1, npc), prompt2 = Make("prompt2", 0, 1.3f, npc), window = Make("dialogWindow", 0, 200, canvas);
        Set(npc.AddComponent<NPC>(), "dialog", new List<string> { "Welcome, traveller.", "Spiders nest to the east.", "Mind their bite." },
            "dialog1", new List<string> { "Back again?", "The lever opens the way to their queen." }, "maxDialogIndex", 1,
            "_sprite", prompt.AddComponent<SpriteRenderer>(), "_sprite2", prompt2.AddComponent<SpriteRenderer>(),
            "_UIgameObject", prompt, "_UIgameObject2", prompt2, "dialogWindow", window, "canvas", canvas,
            "Material", new Material(), "Material2", new Material(), "text", Make("text", 0, 0, window).AddComponent<Text>());

        // The Spider gets an extra child trigger tagged Enemy, reached through the gameObject of
        // the component that Enemy returns.
        Box(Make("hitBox", 0, 0, Enemy<EnemyType1>("Spider", 18, 0).gameObject, "Enemy"), 1.2f, 1.2f, true);
        Enemy<EnemyType2>("Red Spider", 31, 0);
        // The bee's gravity is cleared after Enemy has added its Rigidbody2D.
        EnemyType3 bee = Enemy<EnemyType3>("Bee", 42, 2);
        bee.AttackRadius = true;
        bee.GetComponent<Rigidbody2D>().gravityScale = 0;
        GameObject lever = Sensor("Lever", 47, 0, null, 0.5f, 1);
        lever.tag = "Lever";
        Set(lever.AddComponent<Lever>(), "targetWall", gate, "targetTranslate", 1f);
        // The boss is built without Enemy and has no body or box of its own. Hits land on its
        // child hit box, which is on layer 10 for attackScript, and its CheckHit passes them to
        // the parent's BossType1.
        GameObject boss = Make("Spider Boss", 55, 1);
        Set(boss.AddComponent<BossType1>(), "clot", web, "enemyHp", 10, "getFantasyAfterHit", 10f);
        GameObject bossHit = Sensor("hitBox", 0, 0, boss, 2, 2);
        bossHit.layer = 10;
        bossHit.AddComponent<CheckHit>();
    }

    /// <summary>
    /// Common enemy build: layer 10, a solid 1 box and a 1.2 trigger, an Animator, and shared
    /// values of speed 1.5, 3 hp, 2 coins and 10 fantasy per hit. Set finds the fields declared on
    /// defaultEnemy by walking up the base types.
    /// </summary>
    static T Enemy<T>(string name, float x, float y) where T : defaultEnemy
    {
        GameObject enemy = Make(name, x, y, null, "Untagged", 10);
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy, 1, 1, false);
        Box(enemy, 1.2f, 1.2f, true);
        enemy.AddComponent<Animator>();
        return Set(enemy.AddComponent<T>(), "speed", 1.5f, "enemyHp", 3, "coinCount", 2, "coin", coin, "getFantasyAfterHit", 10f);
    }

    /// <summary>
    /// Each scene gets its own fade: a transparent black Image whose ClipEvent waits for the
    /// Animator trigger fade, then calls OnFadeComplete 1 s later.
    /// </summary>
    static SceneChanger BlackFade()
    {
        GameObject fade = Make("BlackFade", 0, 0);
        fade.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        fade.AddComponent<Animator>();
        Clip(fade, "fade", 1, "OnFadeComplete");
        SceneChanger changer = fade.AddComponent<SceneChanger>();
        changer.PlayerPosition = playerPosition;
        return changer;
    }

    /// <summary>
    /// SetParent is called with worldPositionStays false and localPosition is set after it, so x
    /// and y are relative to the parent, or world values when parent is null.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        GameObject g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Wall(string name, float x, float y, float width, float height, string tag)
    {
        GameObject g = Make(name, x, y, null, tag);
        Box(g, width, height, false);
        return g;
    }

    static GameObject Sensor(string name, float x, float y, GameObject parent, float width, float height)
    {
        GameObject g = Make(name, x, y, parent);
        Box(g, width, height, true);
        return g;
    }

    static GameObject Flying(string name, float size, string tag)
    {
        GameObject g = Make(name, 0, 0, null, tag);
        g.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(g, size, size, true);
        return g;
    }

    static ParticleSystem Particle(string name, GameObject parent) => Make(name, 0, 0, parent).AddComponent<ParticleSystem>();
    static AudioClip Sound(string name) => new AudioClip { name = name };

    /// <summary>
    /// With a null trigger the ClipEvent plays from its Start; otherwise it starts each time that
    /// trigger name is set on the object's Animator.
    /// </summary>
    static void Clip(GameObject g, string trigger, float length, string method)
    {
        ClipEvent clip = g.AddComponent<ClipEvent>();
        clip.trigger = trigger;
        clip.length = length;
        clip.method = method;
    }

    /// <summary>Sets serialized fields, private ones too, as the inspector does.</summary>
    static T Set<T>(T target, params object[] namesAndValues)
    {
        // Arguments come as name, value pairs: i steps over the names and i + 1 is each one's
        // value.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            // Starts from the runtime type and climbs, because GetField with NonPublic does not
            // return private fields declared on a base type; the first type that declares the name
            // wins.
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    // FieldInfo.SetValue throws ArgumentException when the value's type does not
                    // fit; a name that no type declares is passed over silently.
                    f.SetValue(target, namesAndValues[i + 1]);
                    break;
                }
            }
        }
        // Returns the target so a call can be chained, as Enemy and Menu do.
        return target;
    }
}
