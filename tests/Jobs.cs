/*
 * Plays the game's scenes frame by frame on the engine in stubs and checks each job's outcome with
 * xUnit. xUnit makes a new Jobs for each test, and its constructor copies StreamingAssets into the
 * test's own temporary folder and resets shared statics. Run holds the given keys for a number of
 * Engine.Frame calls. Put, Find, Get and Click then place the player, look objects up by name and
 * send them messages, and Load picks demo mode and a scene. Tests run one at a time because scene,
 * input and time live in statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of shared/JOBS.md, each played through the scenes that example/Host builds.
/// </summary>
public class Jobs
{
    /// <summary>
    /// Because each test gets its own instance, each test also gets its own fresh folder for the
    /// game's save files.
    /// </summary>
    readonly string save = Directory.CreateTempSubdirectory().FullName;

    public Jobs()
    {
        // Copying the shipped files in means every test starts from the same saves, and no test's
        // writes reach the build output or another test.
        foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")))
            File.Copy(f, Path.Combine(save, Path.GetFileName(f)));
        // Set before Scenes.Register and any LoadScene, so the game's save code and SaveFile both
        // use this test's copy.
        Application.streamingAssetsPath = save;
        // Time.timeScale is static and outlives a test; a test that pauses could leave it at 0,
        // which would freeze the next one.
        Time.timeScale = 1;
        Scenes.Register();
    }

    /// <summary>
    /// Each call passes its own keys to Input.Hold, which is why the tests follow Run(1, key) with
    /// a keyless Run to press a key for a single frame.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        Input.Hold(keys);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void Load(int scene, bool demo = false)
    {
        // The demo flag is set before LoadScene, so the scene that loads already sees it.
        Scenes.oneBool.IsBool = demo;
        SceneManager.LoadScene(scene);
        Run(3);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// The lookup runs again on each use, so it names the Player of whatever scene is loaded now.
    /// </summary>
    static moveS P => Get<moveS>("Player");
    static Vector3 At(string name) => Find(name).transform.position;
    static void Click(string name, string method) => Find(name).SendMessage(method);

    /// <summary>How far the object moves sideways in those frames.</summary>
    static float Moved(string name, int frames, params KeyCode[] keys)
    {
        float x = At(name).x;
        Run(frames, keys);
        return At(name).x - x;
    }

    static string SaveFile => File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "mainSaveData.json"));

    static void Put(float x, float y)
    {
        Find("Player").transform.position = new Vector3(x, y, 0);
        // Two frames let the game react to the new position before the caller checks anything.
        Run(2);
    }

    /// <summary>Puts the player beside each coin lying in the scene, on either side as walls allow; returns its coins.</summary>
    static int CollectCoins()
    {
        // i % 2 - 0.5 alternates between -0.5 and +0.5. Tries 0, 2 and 4 stand half a unit left of
        // the coin Find returns, and tries 1, 3 and 5 half a unit right, so a wall on one side is
        // no obstacle. The loop makes ten tries at most and ends once no coin is found.
        for (int i = 0; i < 10 && Find("coin(Clone)") != null; i++) Put(At("coin(Clone)").x + (i % 2 - 0.5f), At("coin(Clone)").y);
        // This is the player's whole coin total, not just the coins taken in this call.
        return P.playerCoins;
    }

    [Fact]
    public void MainMenuFadesMusicInAndShowsControls()
    {
        Load(0);
        Click("MainMenu", "Controls");
        Run(50);
        Assert.NotNull(Find("Controls"));
        Assert.InRange(Get<AudioSource>("MainMenu").volume, 0.09f, 0.11f);
    }

    [Fact]
    public void NewGameResetsStatsRewritesSaveAndLoadsLevel()
    {
        Load(0);
        Scenes.stats.playerCoins = 7;
        Scenes.stats.playerHp = 1;
        // The save is blanked first, so the later Contains checks pass only if NewGame wrote the
        // file again.
        File.WriteAllText(Path.Combine(save, "mainSaveData.json"), "{}");
        Click("MainMenu", "NewGame");
        // The menu is still active 49 frames after the click and the level is active by frame 52,
        // so the switch falls between frames 50 and 52.
        Run(49);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // (3, 3, 0, 0) shows that the 7 coins and 1 hp set before NewGame were reset.
        Assert.Equal((3, 3, 0f, 0), (P.hp, P.maxhp, P.fantasyCount, P.playerCoins));
        Assert.Equal(0, At("Player").x, 2);
        Assert.Contains("\"scene\":1", SaveFile);
        Assert.Contains("\"playerHp\":3", SaveFile);
        Assert.False(P.runAllow);
    }

    [Fact]
    public void DemoUnlocksEveryAbility()
    {
        Load(0);
        Click("MainMenu", "Demo");
        Run(55);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(P.runAllow && P.dashUpAllow && P.lungeAllow && P.fantasyBallAttackAllow && P.onWallAllow && P.fantasyExplosionAllow);
    }

    [Fact]
    public void ContinueRestoresWhatSleepSaved()
    {
        Load(1);
        P.playerCoins = 2;
        P.fantasyCount = 20;
        Put(-5, 0);
        // One frame of W beside the bed at -5 makes the player sleep, and SleepRestoresHpAndSaves
        // shows that sleeping writes the save read back below.
        Run(1, KeyCode.W);
        Scenes.Register(); // the game started again
        Load(0);
        Click("MainMenu", "StartGame");
        Run(55);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(-5, At("Player").x, 1);
        Assert.Equal(-10, Scenes.cameraPosition.initialValue.z);
        // The player comes back with the 20 fantasy and 2 coins set before sleeping, and with the
        // hp of 3 that the sleep restored.
        Assert.Equal((3, 3, 20f, 2), (P.hp, P.maxhp, P.fantasyCount, P.playerCoins));
    }

    [Fact]
    public void ContinueOnAFreshCloneStartsTheLevel()
    {
        Load(0);
        Click("MainMenu", "StartGame");
        Run(55);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal((3, 3), (P.hp, P.maxhp));
    }

    [Fact]
    public void SceneExitKeepsStatsAndSceneEnterWalksThePlayerIn()
    {
        Load(1);
        Run(25);
        P.playerCoins = 2;
        // At -9 the player leaves the scene; 52 frames later sceneEnter is set, and 30 more frames
        // walk the player in to between -5.7 and -5.3.
        Put(-9, 0);
        Run(52);
        Assert.Equal(2, P.playerCoins);
        Assert.True(P.sceneEnter);
        Run(30);
        Assert.False(P.sceneEnter);
        Assert.InRange(At("Player").x, -5.7f, -5.3f);
    }

    [Fact]
    public void WalkMovesFlipsAndRaisesDust()
    {
        Load(1);
        Run(10, KeyCode.D);
        // The first ten frames bring the player up to walking speed; the next five move 0.3, which
        // is 0.06 a frame.
        Assert.Equal(0.3f, Moved("Player", 5, KeyCode.D), 3);
        Assert.True(P.WalkParticle.isPlaying);
        Assert.Contains("walk", Get<AudioSource>("Player").lastShot.name);
        Assert.Equal(-0.3f, Moved("Player", 5, KeyCode.A), 3);
        // Walking left mirrors the player through a localScale.x of -1.
        Assert.Equal(-1, Find("Player").transform.localScale.x);
        Run(2);
        Assert.False(P.WalkParticle.isPlaying);
    }

    [Fact]
    public void JumpRisesWhileHeldAndLandingRaisesDust()
    {
        Load(1);
        // The landing dust is stopped first, so isPlaying at the end can only come from the
        // landing after this jump.
        P.FallParticle.Stop();
        Run(5, KeyCode.Space);
        float early = P.rb.velocity.y;
        Run(10, KeyCode.Space);
        Assert.True(early > 0 && !P.onGround);
        Run(100);
        Assert.True(P.onGround);
        Assert.True(P.FallParticle.isPlaying);
    }

    [Fact]
    public void WallSlideSpeedsToThreeAndWallJumpPushesAway()
    {
        Load(1, demo: true);
        Put(-11.5f, 9);
        Run(160, KeyCode.A);
        Assert.True(P.onWall);
        Assert.InRange(P.rb.velocity.y, -3.05f, -2.95f);
        Run(1, KeyCode.A, KeyCode.Space);
        // One frame of A with Space is enough for the wall jump, and a positive x velocity means
        // the jump pushes away from the left wall.
        Assert.True(P.rb.velocity.x > 0 && P.rb.velocity.y > 5);
    }

    [Fact]
    public void DashUpRisesThreeUnitsButNotUnderACeiling()
    {
        Load(1, demo: true);
        Run(1, KeyCode.LeftShift);
        Run(1);
        Assert.Equal(3, At("Player").y, 1);
        // Run(100) lets the player settle at -2.5 before the second dash up, which then leaves y
        // at 0.
        Put(-2.5f, 0);
        Run(100);
        Run(1, KeyCode.LeftShift);
        Run(1);
        Assert.Equal(0, At("Player").y, 1);
    }

    [Fact]
    public void LungeReachesTheDashPoint()
    {
        Load(1, demo: true);
        Run(1, KeyCode.LeftControl);
        Run(12);
        Assert.Equal(6, At("Player").x, 0);
    }

    [Fact]
    public void SprintCostsFifteenAndLastsFiveSeconds()
    {
        Load(1, demo: true);
        P.fantasyCount = 20;
        Run(1, KeyCode.LeftAlt);
        // A sprint costs 15, so 20 - 15 leaves 5, and the speed while sprinting is 8.
        Assert.Equal((8, 5f), (P.speed, P.fantasyCount));
        // 250 frames make the five seconds of the name if each frame lasts 0.02 s, which is also
        // the frame time the walk test's 0.06 a frame at speed 3 implies.
        Run(250);
        Assert.Equal(3, P.speed);
    }

    [Fact]
    public void MeleeHitsTheSpiderInReach()
    {
        Load(1);
        Put(16.5f, 0);
        Run(1, KeyCode.Mouse0);
        EnemyType1 spider = Get<EnemyType1>("Spider");
        Assert.Equal(2, spider.enemyHp);
        Assert.Equal(10, P.fantasyCount);
        Run(2);
        // Two frames after the hit, the spider is moving toward positive x.
        Assert.True(spider.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void FantasySphereHitsTheSpiderAndIsGone()
    {
        Load(1, demo: true);
        Put(15, 0);
        P.fantasyCount = 40;
        Run(1, KeyCode.Q);
        // The sphere costs 30 fantasy: 40 - 30 = 10.
        Assert.Equal(10, P.fantasyCount);
        Run(12);
        Assert.Equal(0, Get<EnemyType1>("Spider").enemyHp);
        Assert.Null(Find("FantasySphere(Clone)"));
    }

    [Fact]
    public void FantasySphereIsGoneOnAWall()
    {
        Load(1, demo: true);
        P.fantasyCount = 60;
        Put(-5, 0);
        Run(1, KeyCode.A);
        // The first frame of A turns the player left, so the sphere cast on the next frame flies
        // toward the wall.
        Run(1, KeyCode.A, KeyCode.Q);
        Run(30);
        Assert.Null(Find("FantasySphere(Clone)"));
    }

    [Fact]
    public void FantasyExplosionHitsTheBossOnce()
    {
        Load(1, demo: true);
        Put(53, 0);
        P.fantasyCount = 40;
        Run(1, KeyCode.F);
        Assert.NotNull(Find("FantasyExplosion(Clone)"));
        Run(70);
        // The boss ends at 5, half of the 10 hp that BossWebTrapsThePlayerUntilTheTimerEnds sees,
        // so 70 frames of explosion hit it once and not again.
        Assert.Equal(5, Get<BossType1>("Spider Boss").enemyHp);
        Assert.Equal(10, P.fantasyCount);
        Assert.Null(Find("FantasyExplosion(Clone)"));
    }

    [Fact]
    public void FantasyGaugeFollowsTheCountAndLightsUp()
    {
        Load(1);
        P.fantasyCount = 30;
        Run(50);
        Assert.True(Get<Image>("Backlight").color.a > 0.5f);
        Run(150);
        Assert.Equal(-75, Find("Fantasy").transform.localPosition.y, 0);
    }

    static int Flowers()
    {
        // Counts the children of hp3 whose own activeSelf is true.
        Transform hp = Find("hp3").transform;
        int shown = 0;
        for (int i = 0; i < hp.childCount; i++) shown += hp.GetChild(i).gameObject.activeSelf ? 1 : 0;
        return shown;
    }

    [Fact]
    public void HpFlowersShowThePointsHeld()
    {
        Load(1);
        Assert.Equal(3, Flowers());
        // getDamage is called directly, so the drop to 2 flowers does not depend on any enemy.
        P.getDamage(1, new Vector3(1, 0, 0));
        Run(1);
        Assert.Equal(2, Flowers());
    }

    [Fact]
    public void SpiderTouchHurtsOnceInTheWindowAndDeathLoadsTheMenu()
    {
        Load(1);
        Put(16, 0);
        // Standing at 16 for 50 frames costs one point; the next 60 frames cost nothing while the
        // sprite is still translucent.
        Run(50);
        Assert.Equal(2, P.hp);
        Assert.True(P._sprite.color.a < 1);
        Run(60);
        Assert.Equal(2, P.hp);
        // With hp at 1 the next touch is fatal, and 80 frames cover both the death and the load of
        // menu scene 0.
        P.hp = 1;
        Run(80);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void HealingTakesTwoSecondsOfFantasy()
    {
        Load(1);
        P.hp = 2;
        P.fantasyCount = 30;
        // After 95 held frames the healing effect is still playing, and ten more frames finish it.
        // Starting from 30, the 1 to 3 fantasy left means the heal spent 27 to 29.
        Run(95, KeyCode.E);
        Assert.Equal("SFXHealing", Get<Animator>("PlayerSFX").state);
        Run(10, KeyCode.E);
        Assert.Equal(3, P.hp);
        Assert.InRange(P.fantasyCount, 1, 3);
        Assert.Equal("SFXHealingEnd", Get<Animator>("PlayerSFX").state);
        Assert.True(Get<Image>("Flash").color.a > 0.5f);
    }

    [Fact]
    public void SleepRestoresHpAndSaves()
    {
        Load(1);
        Put(-5, 0);
        P.hp = 1;
        Run(1, KeyCode.W);
        Assert.Equal(3, P.hp);
        Assert.Contains("\"playerHp\":3", SaveFile);
        Assert.Equal("sleep", Get<Animator>("Bed").state);
        Assert.True(Get<Image>("Flash").color.a > 0.9f);
        Run(60);
        // After 60 frames, a second W gets the player up: the bed returns to bedIdle and the
        // sprite shows again.
        Run(1, KeyCode.W);
        Assert.Equal("bedIdle", Get<Animator>("Bed").state);
        Assert.True(P._sprite.enabled);
    }

    [Fact]
    public void ChestOpensOnceAndEachCoinIsCounted()
    {
        Load(1);
        Put(3, 0);
        Run(1, KeyCode.W);
        Assert.Equal("chestOpen", Get<Animator>("Chest").state);
        Run(200);
        List<GameObject> lying = new List<GameObject>();
        // Renaming each found coin makes Find move on to the next one; the loop ends when no
        // coin(Clone) remains.
        for (GameObject c; (c = Find("coin(Clone)")) != null; lying.Add(c))
        {
            c.name = "lying";
            Assert.Equal(0, c.GetComponent<Rigidbody2D>().velocity.x);
            Assert.True(c.transform.position.x > -11, "a coin slid to the left wall");
        }
        // The old names are restored so that CollectCoins can find the coins again.
        lying.ForEach(c => c.name = "coin(Clone)");
        Assert.Equal(3, CollectCoins());
        Put(3, 0);
        // A second W on the opened chest drops nothing, so after 30 frames no coin lies in the
        // scene.
        Run(1, KeyCode.W);
        Run(30);
        Assert.Null(Find("coin(Clone)"));
    }

    [Fact]
    public void CoinIsNotTakenInItsFirstTenthOfASecond()
    {
        Load(1);
        Put(4, 0);
        Run(1, KeyCode.W);
        // Two frames, 0.04 s at 0.02 s a frame, are under the tenth of a second, so the coin must
        // still be lying there.
        Run(2);
        Assert.NotNull(Find("coin(Clone)"));
        Assert.Equal(0, P.playerCoins);
    }

    [Fact]
    public void CollectEffectIsRemovedByItsAnimationEvent()
    {
        Load(1);
        Put(3, 0);
        Run(1, KeyCode.W);
        Run(10);
        // Standing on the coin takes it and spawns coinCollect(Clone), which is kept by reference
        // so its removal can be checked afterwards.
        Put(At("coin(Clone)").x, At("coin(Clone)").y);
        GameObject effect = Find("coinCollect(Clone)");
        Assert.NotNull(effect);
        Run(30);
        // This uses the kept object's own bool conversion, because Find would not tell a destroyed
        // object from a renamed one.
        Assert.False(effect);
    }

    [Fact]
    public void NpcTypesEachLineAndTheNextSetNextTime()
    {
        Load(1);
        Put(7, 0);
        Run(20);
        Assert.True(Get<SpriteRenderer>("prompt").color.a > 0.5f);
        Run(1, KeyCode.W);
        // After five frames only Spider has been typed; 30 more frames show the whole line.
        Run(5);
        Text text = Get<Text>("text");
        Assert.Equal("Spider", text.text);
        Run(30);
        Assert.Equal("Spiders nest to the east.", text.text);
        Run(1, KeyCode.W);
        Run(30);
        Assert.Equal("Mind their bite.", text.text);
        Run(1, KeyCode.W);
        Run(30);
        Assert.False(P.isTalk);
        Assert.Null(Find("dialogWindow"));
        // Walking away to 0 and back to 7 ends the visit, so the next W starts the following set
        // of lines.
        Put(0, 0);
        Put(7, 0);
        Run(1, KeyCode.W);
        Run(60);
        Assert.Equal("The lever opens the way to their queen.", text.text);
    }

    [Fact]
    public void SpiderWalksTurnsAtWallsAndDiesDroppingCoins()
    {
        Load(1);
        EnemyType1 spider = Get<EnemyType1>("Spider");
        Run(50);
        // An x under 17.5 after 50 frames shows that the spider has walked left.
        Assert.True(At("Spider").x < 17.5f);
        Run(150);
        Assert.Equal(1, spider.x);
        spider.enemyHp = 0;
        Run(65);
        Assert.Null(Find("Spider"));
        Assert.Equal(2, CollectCoins());
    }

    [Fact]
    public void RedSpiderRunsAtThePlayerAhead()
    {
        Load(1);
        // -0.15 in five frames is 0.03 a frame; once the player is put at 20, the spider doubles
        // to 0.06 a frame.
        Assert.Equal(-0.15f, Moved("Red Spider", 5), 3);
        Put(20, 0);
        Assert.Equal(-0.3f, Moved("Red Spider", 5), 3);
    }

    [Fact]
    public void BeeFliesAtThePlayerBitesAndFallsDead()
    {
        Load(1);
        Put(39, 0);
        Run(3);
        Assert.True(Get<Rigidbody2D>("Bee").velocity.x < 0);
        Run(100);
        Assert.Equal(2, P.hp);
        EnemyType3 bee = Get<EnemyType3>("Bee");
        bee.enemyHp = 0;
        Run(2);
        // Two frames after its hp reaches 0, the bee has gravityScale 1 and falls under
        // Physics2D.Step's gravity.
        Assert.Equal(1, bee.GetComponent<Rigidbody2D>().gravityScale);
        Run(60);
        Assert.Null(Find("Bee"));
    }

    [Fact]
    public void BossWebTrapsThePlayerUntilTheTimerEnds()
    {
        Load(1);
        Put(52, 0);
        BossType1 boss = Get<BossType1>("Spider Boss");
        // Within 110 frames at 52 the web traps the player. The trap holds through 480 more frames
        // but not 30 beyond them, and the boss keeps 10 hp throughout.
        Run(110);
        Assert.True(P.isInCocoon);
        Assert.Equal(0, boss.times);
        Run(480);
        Assert.True(P.isInCocoon);
        Run(30);
        Assert.False(P.isInCocoon);
        Assert.Equal(10, boss.enemyHp);
    }

    [Fact]
    public void CheckHitPassesMeleeHitsToTheBoss()
    {
        Load(1);
        Put(52.5f, 0);
        Run(1, KeyCode.Mouse0);
        Assert.Equal(9, Get<BossType1>("Spider Boss").enemyHp);
        Assert.Equal(10, P.fantasyCount);
    }

    [Fact]
    public void PauseStopsTimeContinuesAndGoesBackToMenu()
    {
        Load(1);
        Run(1, KeyCode.Escape);
        // A single Escape frame sets timeScale to 0, the Pause state and a visible cursor all at
        // once.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Pause", Get<Animator>("PauseMenu").state);
        Assert.True(Cursor.visible);
        Click("PauseMenu", "Continue");
        Run(1);
        Assert.Equal(1, Time.timeScale);
        Run(1, KeyCode.Escape);
        Click("PauseMenu", "BackToMenu");
        Run(55);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LeverRaisedBySphereLiftsItsWall()
    {
        Load(1, demo: true);
        // From 45 with 30 fantasy, the sphere reaches the lever, and within 80 frames the gate
        // rises to between 6.4 and 6.7.
        Put(45, 0);
        P.fantasyCount = 30;
        Run(1, KeyCode.Q);
        Run(80);
        Assert.True(Get<Lever>("Lever").LeverUp);
        Assert.InRange(At("Gate").y, 6.4f, 6.7f);
    }

    [Fact]
    public void CameraShakesThenReturns()
    {
        Load(1);
        Click("Main Camera", "Shake");
        Run(5);
        // 0.67 is the camera's rest x. Five frames into the shake it is off by at most 0.3, and 40
        // frames later it is back exactly.
        Assert.NotEqual(0.67f, At("Main Camera").x);
        Assert.InRange(At("Main Camera").x, 0.37f, 0.97f);
        Run(40);
        Assert.Equal(0.67f, At("Main Camera").x);
    }

    [Fact]
    public void TestSaveWritesAndReadsSave1()
    {
        Load(1);
        Save s = Get<Save>("Save");
        s.testData.hp = 5;
        Click("Save", "SaveField");
        // SaveField writes save1.json into this test's folder; LoadField then reads hp 5 back over
        // the 0 set in between.
        Assert.Contains("\"hp\":5", File.ReadAllText(Path.Combine(save, "save1.json")));
        s.testData.hp = 0;
        Click("Save", "LoadField");
        Assert.Equal(5, s.testData.hp);
    }

    [Fact]
    public void CooldownsBlockASecondDashUpLungeAndSprint()
    {
        Load(1, demo: true);
        P.fantasyCount = 60;
        // Each ability is tried again before its cooldown ends. A second dash up 61 frames later
        // leaves y at 0, a second lunge 21 frames later leaves x at 6, and a second sprint 261
        // frames later neither speeds up nor costs anything.
        Run(1, KeyCode.LeftShift);
        Run(60);
        Run(1, KeyCode.LeftShift);
        Run(1);
        Assert.Equal(0, At("Player").y, 1);
        Run(1, KeyCode.LeftControl);
        Run(20);
        Run(1, KeyCode.LeftControl);
        Run(20);
        Assert.Equal(6, At("Player").x, 0);
        Run(1, KeyCode.LeftAlt);
        Run(260);
        Run(1, KeyCode.LeftAlt);
        // 60 - 15 = 45: only the first sprint spent fantasy, and neither dash up nor lunge cost
        // any.
        Assert.Equal((3, 45f), (P.speed, P.fantasyCount));
    }

    [Fact]
    public void TooLittleFantasyBlocksSphereExplosionSprintAndHeal()
    {
        Load(1, demo: true);
        // 14 is below the 15 a sprint costs and the 30 that the sphere and explosion cost. It is
        // also below the 27 to 29 a heal spends, so all four are refused.
        P.fantasyCount = 14;
        P.hp = 2;
        Run(1, KeyCode.Q, KeyCode.F, KeyCode.LeftAlt);
        Run(110, KeyCode.E);
        Assert.Null(Find("FantasySphere(Clone)"));
        Assert.Null(Find("FantasyExplosion(Clone)"));
        Assert.Equal((3, 2, 14f), (P.speed, P.hp, P.fantasyCount));
    }
}
