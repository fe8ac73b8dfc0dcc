/*
 * Player controller for a 2D Unity character, driven by keyboard and mouse. It moves a Rigidbody2D
 * and runs its actions: jumping, wall slide and wall jump, an upward blink, a lunge toward a
 * marker, a timed run, melee and spawned spell attacks, healing, sleeping at a bed with a save,
 * talking and opening chests. Awake copies persistent stats from MainStats, and Start finds scene
 * objects by name and caches their components. Update counts down the cooldown timers and then
 * calls the action methods in a fixed order, each gated by shared flags such as isSleep,
 * HealingProcess, isTalk and isInCocoon. FixedUpdate applies jump force, horizontal velocity,
 * lunge motion and the damage blink, while fantasyCount is one pool that run, spells and healing
 * all spend from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class moveS : MonoBehaviour {
  public int speed = 3;
  public bool faceRight = true;
  /// <summary>
  /// Jump divides this by jumpTime*10, so the push is strongest on the first physics step and
  /// weakens the longer Space is held.
  /// </summary>
  public float jumpForce = 210f;
  /// <summary>
  /// Seconds of held Space during which Jump keeps adding upward force.
  /// </summary>
  public float jumpControlTime = 0.7f;
  public Rigidbody2D rb;

  public Animator anim;

  public bool onGroundCheck;
  public bool onWallCheck;
  public bool onWallCheck2;

  public GameObject checkG;
  public GameObject checkW;
  public GameObject checkW2;

  public GameObject FantasyBall;
  public GameObject FantasyExplosionObject;

  public GameObject hpFlower;
  public GameObject attackCollider;

  private GameObject SFXPlayerObj;
  private GameObject WhiteBackground;
  private GameObject PauseMenuObj;

  private PauseMenu PauseMenu;

  public Transform hpFlowerTmp;
  public Transform hpFlowerTmp2;
  private hpFlower hpFlowerScript;
  public attackScript attackScript;
  private SFXPlayer SFXPlayer;
  private BackgroundFlash BackgroundFlash;

  public ParticleSystem WalkParticle;
  public ParticleSystem JumpParticle;
  public ParticleSystem FallParticle;

  public SpriteRenderer _sprite;
  private Color color;

  /// <summary>
  /// The KD fields are countdown timers that go below zero freely, and an action is allowed once
  /// its timer is &lt;= 0. Uses: KD for DashUp (2 s), KD2 for Lunge (3 s), KD3 for Run (15 s), KD4
  /// for Attack (0.5 s), KD5 for damage immunity and blinking (2.5 s), KD6 for the sleep toggle (1
  /// s), KD7 for the pause before healing (1 s). Update decrements all except KD5, which
  /// FixedUpdate decrements.
  /// </summary>
  public float KD = 0f;
  public float KD2 = 0f;
  public float KD3 = 0f;
  public float KD4 = 0f;
  private float KD5 = 0f;
  private float KD6 = 0f;
  private float KD7 = 0f;
  /// <summary>
  /// Target height for DashUp, recomputed every FixedUpdate as 3 units above the body.
  /// </summary>
  private float pos = 0f;
  private bool isDashNorm = false;
  public Vector2 moveVector;
  private int _speedDef;
  private int _runSpeed;
  private bool isRun = false;
  private bool jumpControl = false;
  private bool isAttackFlag = false;
  private float jumpTime = 0f;
  public bool onGround;
  public bool onWall;
  /// <summary>
  /// Start sets this to 9000, but Lunge overwrites it with the lunge distance, which
  /// DashFixedUpdate then uses as the divisor for progress.
  /// </summary>
  public float lungeImpulse;
  private object Vector;
  private Vector2 currentPos;
  private Vector2 targetPos;
  public VectorValue startpos;
  public PlayerStats MainStats;
  [SerializeField] private float _dashSpeed = 30f;
  [SerializeField] private GameObject targetDashPoint;
  private bool dashProcess = false;
  [SerializeField] private float _processPercen;
  public float slideSpeed = 0f;
  private float _gravityDef;
  private bool blockMoveX = false;
  private bool hitFlag = false;
  private bool colorFlag = false;
  public float jumpWallTime;
  private float timerJumpWall;
  public float fantasyCount;
  public int hp;
  public int maxhp;
  public Vector2 jumpAngle;
  public bool animWallJump = false;
  public bool isAttackFantasySphere = false;
  public bool runAllow = false;
  public bool dashUpAllow = false;
  public bool lungeAllow = false;
  public bool fantasyBallAttackAllow = false;
  public bool onWallAllow = false;
  public bool fantasyExplosionAllow = false;
  public bool isInCocoon = false;
  public float KDCocoon = 0f;
  bool isSleep = false;
  public bool canSleep = false;
  bool HealingProcess = false;
  bool canHeal = false;
  /// <summary>
  /// Seconds of holding E needed to restore one hp; reset to 2 whenever healing ends or is
  /// interrupted.
  /// </summary>
  private float KDHeal = 2f;
  bool ParticleFlag = false;
  private bool stay = false;
  private bool fall = false;
  public bool endDialog;
  public bool isTalk;
  public bool canTalk = false;
  public bool sceneEnter = false;
  public bool canOpen = false;
  public int playerCoins = 0;
  public int countOfMessage = 0;
  [SerializeField] private OneBool OneBool;
  [SerializeField] private GameObject musicScene;
  [SerializeField] AudioClip soundAttack;
  [SerializeField] AudioClip soundWalk1;
  [SerializeField] AudioClip soundWalk2;
  [SerializeField] AudioClip bedSound;
  [SerializeField] AudioClip moneyCollectSound;
  [SerializeField] AudioClip healSound;
  AudioSource soundEffects;
  /// <summary>
  /// Set on every Walk call and cleared by WaitWalkSoundCoroutine, so at most one footstep sound
  /// plays per coroutine period.
  /// </summary>
  private bool flagWalk = false;
  private bool flagWalkSoundType = false;

  void Awake() {
    hp = MainStats.playerHp;
    maxhp = MainStats.maxPlayerHp;
    fantasyCount = MainStats.fantasyCount;
    playerCoins = MainStats.playerCoins;
    // When OneBool.IsBool is set, all six ability unlocks are switched on before Start runs.
    if (OneBool.IsBool) {
      runAllow = true;
      dashUpAllow = true;
      lungeAllow = true;
      fantasyBallAttackAllow = true;
      onWallAllow = true;
      fantasyExplosionAllow = true;
    }
  }

  void Start() {
    transform.position = startpos.initialValue;

    Cursor.visible = false;
    Cursor.lockState = CursorLockMode.Locked;

    rb = GetComponent<Rigidbody2D>();
    anim = GetComponent<Animator>();

    // Replaces the inspector value of hpFlower with the scene object named "hp3", whose hpFlower
    // component draws the health display.
    hpFlower = GameObject.Find("hp3");
    hpFlowerScript = hpFlower.GetComponent<hpFlower>();

    attackScript = attackCollider.GetComponent<attackScript>();
    SFXPlayerObj = GameObject.Find("PlayerSFX");
    WhiteBackground = GameObject.Find("Flash");
    PauseMenuObj = GameObject.Find("PauseMenu");

    PauseMenu = PauseMenuObj.GetComponent<PauseMenu>();
    BackgroundFlash = WhiteBackground.GetComponent<BackgroundFlash>();
    SFXPlayer = SFXPlayerObj.GetComponent<SFXPlayer>();

    soundEffects = GetComponent<AudioSource>();

    hpFlowerScript.initFlower(hp, maxhp);

    // These values are set in code, so inspector edits to them have no effect.
    lungeImpulse = 9000;
    _gravityDef = rb.gravityScale;
    _speedDef = speed;
    _runSpeed = 8;
    jumpAngle = new Vector2(1.2f, 8);
    jumpWallTime = 0.2f;
    animWallJump = false;

    // A music object is spawned only when none named "MusicScene" exists in the scene, so an
    // existing one is not duplicated.
    if (GameObject.Find("MusicScene") == null) {
      Instantiate(musicScene, transform.position, Quaternion.identity);
    }
    StartCoroutine(WaitWalkSoundCoroutine());
  }

  void Update() {
    // While paused, Update returns early and no input, timers or abilities are processed, though
    // FixedUpdate keeps running.
    if (PauseMenu.onPause) {
      return;
    }
    onGroundCheck = checkG.GetComponent<checkG>().onGroundCheck;
    onWallCheck = checkW.GetComponent<checkW>().onWallCheck;
    onWallCheck2 = checkW2.GetComponent<checkW>().onWallCheck;

    // Re-read every frame so the cached transforms match whatever the health display currently
    // holds.
    hpFlowerTmp = hpFlower.GetComponent<hpFlower>().hpFlowerTmp;
    hpFlowerTmp2 = hpFlower.GetComponent<hpFlower>().hpFlowerTmp2;
    hpFlowerScript.hp = hp;

    KD -= Time.deltaTime;
    KD2 -= Time.deltaTime;
    KD3 -= Time.deltaTime;
    KD4 -= Time.deltaTime;
    KD6 -= Time.deltaTime;
    KD7 -= Time.deltaTime;

    if (onWallCheck && onWallCheck2 && onWallAllow) {
      onWall = true;
    } else {
      onWall = false;
    }

    // canHeal only turns on here; Healing turns it off again when a heal ends or is interrupted.
    if (fantasyCount >= 30) {
      canHeal = true;
    }

    // fall is set on every airborne frame, so the first frame back on the ground plays the landing
    // particle and sound once.
    if (onGround == false && fall == false) {
      fall = true;
    }

    if (onGround == true && fall == true) {
      FallParticle.Play();
      soundEffects.PlayOneShot(soundWalk2, 0.5f);
      fall = false;
    }

    if (fantasyCount > 90) {
      fantasyCount = 90;
    }

    anim.SetBool("onWall", onWall);

    // CheckingGround runs before the abilities, so they see this frame's onGround; Reflect runs
    // first and uses the moveVector from the last Walk.
    Reflect();
    CheckingGround();
    DashUp();
    Lunge();
    MoveOnWall();
    WallJump();
    Run();
    Attack();
    FantasyBallAttack();
    FantasyExplosion();
    InCocoon();
    Sleep();
    Healing();
    OpenChest();
    Talk();

    if (hp <= 0) {
      Die();
    }
  }

  void FixedUpdate() {
    anim.SetFloat("vSpeed", GetComponent<Rigidbody2D>().velocity.y);
    Jump();
    Walk();

    // Read by the next DashUp in Update.
    pos = rb.position.y + 3;

    if (dashProcess) {
      DashFixedUpdate();
    }

    KD5 -= Time.deltaTime;
    color = _sprite.color;

    // While the damage timer is positive the sprite blinks; afterwards its alpha is forced back to
    // fully opaque.
    if (KD5 >= 0) {
      AlphaChanger();
    } else {
      color.a = 1f;
      _sprite.color = color;
    }
  }

  void Walk() {
    if (stay || isTalk) {
      return;
    }
    // Because && binds tighter than ||, being airborne alone stops the particles. ParticleFlag
    // makes Play and Stop fire only on a change of state while on the ground.
    if (rb.velocity.x == 0 && !ParticleFlag || onGround == false) {
      WalkParticle.Stop();
      ParticleFlag = true;
    } else if (rb.velocity.x != 0 && ParticleFlag && onGround) {
      WalkParticle.Play();
      ParticleFlag = false;
    }

    // During a lunge or a wall-jump lock, velocity is left as those routines set it.
    if (dashProcess || blockMoveX) {
      return;
    }

    if (isSleep || HealingProcess) {
      rb.velocity = new Vector2(0, 0);
      anim.SetFloat("moveX", 0);
      return;
    }

    if (isInCocoon) {
      rb.velocity = new Vector2(0, -5);
      return;
    }

    // During a scene entry, input is ignored and moveX is derived from the current velocity. For
    // example, a velocity of 0.6 gives 3, so the walk animation follows the scripted motion.
    if (!sceneEnter) {
      moveVector.x = Input.GetAxisRaw("Horizontal");
    } else {
      moveVector.x = rb.velocity.x * 5;
    }

    // hitFlag keeps knockback velocity from being overwritten for its 0.1 s window.
    if (!hitFlag && !sceneEnter) {
      rb.velocity = new Vector2(moveVector.x * speed, rb.velocity.y);
    }

    anim.SetFloat("moveX", Mathf.Abs(moveVector.x));

    // Footsteps alternate between two clips and only play while grounded and moving.
    if (!flagWalk && moveVector.x != 0 && onGround) {
      if (!flagWalkSoundType) {
        soundEffects.PlayOneShot(soundWalk1, 0.3f);
        flagWalkSoundType = true;
      } else {
        soundEffects.PlayOneShot(soundWalk2, 0.3f);
        flagWalkSoundType = false;
      }
    }
    flagWalk = true;
  }

  void Reflect() {
    if (isTalk) {
      return;
    }

    // Flips the sprite when the input direction disagrees with the facing, but not during the
    // 0.125 s attack window.
    if ((moveVector.x > 0 && faceRight == false)
        || (moveVector.x < 0 && faceRight == true)) {
      if (!isAttackFlag) {
        transform.localScale =
            Vector3.Scale(transform.localScale, new Vector3(-1f, 1f, 1f));
        faceRight = !faceRight;
      }
    }
  }

  void Jump() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    // Holding Space while grounded starts jumpControl, and releasing it resets jumpTime. With a
    // 0.02 s physics step, the first push is 210/(0.02*10) = 1050 and a push at 0.1 s is 210.
    // Force stops once 0.7 s is reached.
    if (Input.GetKey(KeyCode.Space)) {
      if (onGround) {
        jumpControl = true;
        JumpParticle.Play();
        StartCoroutine(ParticlesTime());
      }
    } else {
      jumpControl = false;
    }

    if (jumpControl) {
      if ((jumpTime += Time.fixedDeltaTime) < jumpControlTime) {
        rb.AddForce(Vector2.up * jumpForce / (jumpTime * 10));
      }
    } else {
      jumpTime = 0;
    }
  }

  void CheckingGround() {
    onGround = onGroundCheck;

    // A 0.8-unit downward ray on the Ground layer also counts as grounded when the ground sensor
    // object reports nothing.
    if (Physics2D.Raycast(transform.position, -Vector2.up,
                          0.8f, LayerMask.GetMask("Ground"))) {
      onGround = true;
    }

    anim.SetBool("onGround", onGround);
  }

  void DashUp() {
    if (!dashUpAllow || isInCocoon || isTalk) {
      return;
    }

    if (isSleep) {
      return;
    }

    // The jump is refused if Ground lies within 3 units above. isDashNorm allows one blink per
    // grounding, and KD adds a 2 s cooldown.
    RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up,
                                        3f, LayerMask.GetMask("Ground"));

    if (Input.GetKey(KeyCode.LeftShift) && isDashNorm && !hit && KD <= 0) {
      rb.MovePosition(new Vector2(rb.position.x, pos));
      isDashNorm = false;
      KD = 2;
    }
    if (onGround) {
      isDashNorm = true;
    }
  }

  void Lunge() {
    if (onWall || !lungeAllow || isInCocoon || HealingProcess || isTalk) {
      return;
    }

    if (isSleep) {
      return;
    }

    // Lunge only records the start point, the target marker's position and the distance;
    // DashFixedUpdate does the movement.
    if (Input.GetKeyDown(KeyCode.LeftControl) && KD2 <= 0f && dashProcess == false) {
      currentPos = transform.position;
      targetPos = targetDashPoint.transform.position;
      lungeImpulse = Vector2.Distance(currentPos, targetPos);
      _processPercen = 0f;
      dashProcess = true;
    }
  }

  void DashFixedUpdate() {
    // Progress per physics step is dt*speed/distance. For a distance of 6 at speed 30 and a 0.02 s
    // step, progress rises by 0.1 per step, so the body moves 0.6 per step and arrives in about 10
    // steps.
    _processPercen += Time.fixedDeltaTime * _dashSpeed / lungeImpulse;

    if (_processPercen <= 1f) {
      // Velocity is zeroed on each step so gravity does not build up during the lunge.
      rb.velocity = new Vector2(0, 0);
      currentPos = Vector2.MoveTowards(currentPos, targetPos,
                                       _dashSpeed * Time.fixedDeltaTime);
      rb.MovePosition(currentPos);

      // Reset on every step, so the 3 s cooldown counts from the lunge's last step.
      KD2 = 3f;
    } else {
      transform.position = Vector2.MoveTowards(transform.position, targetPos,
                                              _dashSpeed * Time.fixedDeltaTime);
      dashProcess = false;
      _processPercen = 0f;
    }
  }

  void MoveOnWall() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    // Wall slide: gravity is turned off and the vertical speed falls by deltaTime each frame until
    // it passes -3. AnimationEnd is started every frame, but it only acts while animWallJump is
    // false.
    if (onWall && !onGround) {
      if (blockMoveX) {
        return;
      }
      StartCoroutine(AnimationEnd());

      rb.gravityScale = 0f;
      rb.velocity = new Vector2(0, slideSpeed);
      if (slideSpeed > -3) {
        slideSpeed -= Time.deltaTime;
      }
      anim.SetFloat("upDown", slideSpeed);
    } else if (onGround == false && onWall == false) {
      rb.gravityScale = _gravityDef;
      slideSpeed = 0;
      animWallJump = false;
    }
  }

  void WallJump() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    if (onWall && !onGround) {
      if (Input.GetKeyDown(KeyCode.Space)) {
        // The sprite flips before the push, so the new localScale.x gives the direction. A scale x
        // of 1 becomes -1, giving velocity (-1.2, 8) away from the wall.
        blockMoveX = true;
        moveVector.x = 0;
        rb.gravityScale = _gravityDef;
        transform.localScale =
            Vector3.Scale(transform.localScale, new Vector3(-1f, 1f, 1f));
        faceRight = !faceRight;

        rb.velocity = new Vector2(0, 0);
        rb.velocity = new Vector2(transform.localScale.x * jumpAngle.x,
                                  jumpAngle.y);
      }
    }
    // Horizontal control returns only after jumpWallTime has passed and the player touches a wall
    // or the ground or presses a direction. The timer keeps growing until one of these happens.
    if (blockMoveX) {
      if ((timerJumpWall += Time.deltaTime) >= jumpWallTime) {
        if (onWall || onGround || Input.GetAxisRaw("Horizontal") != 0) {
          blockMoveX = false;
          timerJumpWall = 0;
        }
      }
    }
  }

  IEnumerator AnimationEnd() {
    if (!animWallJump) {
      animWallJump = true;
      anim.Play("landWall");
      yield return new WaitForSeconds(0.25f);
      anim.Play("upDown");
    }
  }

  void Run() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    if (isRun || !runAllow || isInCocoon) {
      return;
    }

    // A run costs 15 fantasy and lasts 5 s at speed 8. isRun blocks a restart, and the 15 s
    // cooldown begins only when the run ends.
    if (Input.GetKeyDown(KeyCode.LeftAlt) && KD3 <= 0f && fantasyCount >= 15f) {
      StartCoroutine(RunProcess());
      fantasyCount -= 15;
    }
  }

  IEnumerator RunProcess() {
    speed = _runSpeed;
    isRun = true;
    yield return new WaitForSeconds(5f);
    speed = _speedDef;
    isRun = false;
    KD3 = 15f;
  }

  void Attack() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    if (onWall || isInCocoon) {
      return;
    }

    // Melee is limited to once per 0.5 s and is refused on walls and in the cocoon.
    if (Input.GetMouseButtonDown(0) && KD4 <= 0f) {
      anim.SetBool("isAttack", true);
      isAttackFlag = true;
      anim.Play("atk 1");
      KD4 = 0.5f;
      attackScript.Attack();

      soundEffects.PlayOneShot(soundAttack, 1);
      StartCoroutine(isAttack());
    }
  }

  IEnumerator isAttack() {
    yield return new WaitForSeconds(0.125f);
    isAttackFlag = false;
    anim.SetBool("isAttack", false);
  }

  public void FantasyBallAttack() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    if (onWall || !fantasyBallAttackAllow || isInCocoon) {
      return;
    }

    if (Input.GetKeyDown(KeyCode.Q)) {
      // Only one sphere may exist at a time, checked by tag, and it costs 30 fantasy.
      // isAttackFantasySphere records the facing at the moment of the cast.
      if (GameObject.FindGameObjectWithTag("FantasySphere") == null &&
          fantasyCount >=
              30) {
        isAttackFantasySphere = faceRight;
        Instantiate(FantasyBall, transform.position, Quaternion.identity);
        fantasyCount -= 30;
      }
    }
  }

  public void FantasyExplosion() {
    if (isSleep || HealingProcess || isTalk) {
      return;
    }

    if (onWall || !fantasyExplosionAllow || isInCocoon) {
      return;
    }

    if (Input.GetKeyDown(KeyCode.F)) {
      // Works like the sphere cast, with its own tag check and a cost of 40 fantasy.
      if (GameObject.FindGameObjectWithTag("FantasyExplosion") == null &&
          fantasyCount >=
              40) {
        Instantiate(FantasyExplosionObject, transform.position,
                    Quaternion.identity);
        fantasyCount -= 40;
      }
    }
  }

  public void getDamage(int damage, Vector3 directionToEnemy) {
    // Hits are ignored while KD5 is positive, giving 2.5 s of immunity during which FixedUpdate
    // blinks the sprite. A hit also cancels the cocoon and any heal in progress and blocks healing
    // for 1 s.
    if (KD5 <= 0f) {
      hp -= damage;
      hpFlowerTmp.gameObject.SetActive(false);
      StartCoroutine(WaitGetDamage(directionToEnemy));
      KD5 = 2.5f;

      isInCocoon = false;
      KDCocoon = 0;
      anim.SetBool("isInCocoonAnim", false);

      HealingProcess = false;
      KDHeal = 2;
      hpFlowerScript.initTmpFlower2(hp);

      KD7 = 1f;
    }
  }

  /// <summary>
  /// Knockback is horizontal only, because y is zeroed before the impulse of 6 times the direction.
  /// hitFlag stops Walk from overwriting it for 0.1 s.
  /// </summary>
  IEnumerator WaitGetDamage(Vector3 directionToEnemy) {
    hitFlag = true;
    rb.velocity = new Vector2(0, 0);
    directionToEnemy.y = 0;
    rb.AddForce(directionToEnemy * 6, ForceMode2D.Impulse);
    yield return new WaitForSeconds(0.1f);
    hitFlag = false;
  }

  void AlphaChanger() {
    if (colorFlag == true) {
      // Alpha moves by 3 per second and reverses at 0 and 1, so each fade takes about a third of a
      // second.
      color.a += Time.deltaTime * 3;
    } else {
      color.a -= Time.deltaTime * 3;
    }
    if (color.a >= 1f) {
      colorFlag = false;
    } else if (color.a <= 0f) {
      colorFlag = true;
    }

    color.a = Mathf.Clamp(color.a, 0f, 1f);

    _sprite.color = color;
  }

  void InCocoon() {
    // KDCocoon only counts down while in the cocoon. At zero the state ends and the timer reloads
    // to 10, which also happens on the first frame because the field starts at 0.
    if (isInCocoon) {
      KDCocoon -= Time.deltaTime;
    }
    if (KDCocoon <= 0f) {
      isInCocoon = false;
      anim.SetBool("isInCocoonAnim", false);
      KDCocoon = 10f;
    }
  }

  public void CocoonAnimTransitional() { StartCoroutine(InCocoonAnim()); }

  /// <summary>
  /// Plays the cocoon animation, then switches to the resting loop after 1 s if the cocoon is still
  /// active.
  /// </summary>
  public IEnumerator InCocoonAnim() {
    anim.SetBool("isInCocoonAnim", true);
    anim.Play("cocoon");
    yield return new WaitForSeconds(1f);
    if (isInCocoon) {
      anim.Play("cocoonStay");
    }
  }

  void Sleep() {
    // With W held while canSleep is set, the player is hidden and hp is raised one point at a time
    // to maxhp, updating the health display each step. Stats are written to MainStats before
    // SaveScript.SaveField, so the save holds the restored values.
    if (isSleep == false && canSleep && Input.GetKey(KeyCode.W) &&
        KD6 <= 0f) {
      isSleep = true;
      GetComponent<SpriteRenderer>().enabled = false;
      GameObject.Find("Bed").GetComponent<bedAnimation>().Sleep();
      while (hp != maxhp) {
        hpFlowerScript.initTmpFlower2(hp);
        hpFlowerTmp2 =
            hpFlower.GetComponent<hpFlower>().hpFlowerTmp2;
        hpFlowerTmp2.gameObject.SetActive(true);
        ++hp;
      }

      SaveScript s = GameObject.Find("Main Camera").GetComponent<SaveScript>();

      MainStats.playerHp = hp;
      MainStats.maxPlayerHp = maxhp;
      MainStats.fantasyCount = fantasyCount;
      MainStats.playerCoins = playerCoins;

      s.SaveField();

      BackgroundFlash.Flash();
      soundEffects.PlayOneShot(bedSound, 1);
      // KD6 stops the held W key from toggling sleep back on the very next frame.
      KD6 = 1f;
    } else if (isSleep && Input.GetKey(KeyCode.W) && KD6 <= 0f) {
      isSleep = false;
      GetComponent<SpriteRenderer>().enabled = true;
      GameObject.Find("Bed").GetComponent<bedAnimation>().CancelSleep();
      KD6 = 1f;
    }
  }

  void Healing() {
    // Holding E drains 14 fantasy per second, so a full 2 s hold spends about 28 for one hp.
    // Releasing early resets KDHeal and clears canHeal, which Update sets again only while fantasy
    // is at least 30.
    if (isSleep == false && isTalk == false && isInCocoon == false &&
        onGround && KD7 <= 0f && canHeal && hp != maxhp &&
        Input.GetKey(KeyCode.E)) {
      SFXPlayer.SFXHealingStart();
      KDHeal -= Time.deltaTime;
      fantasyCount -= Time.deltaTime * 14f;
      HealingProcess = true;
    } else if (HealingProcess) {
      SFXPlayer.SFXHealingEnd();
      KDHeal = 2;
      HealingProcess = false;
      canHeal = false;
    }

    if (KDHeal <= 0f) {
      SFXPlayer.SFXHealingEnd();
      KDHeal = 2;
      HealingProcess = false;
      canHeal = false;
      hpFlowerScript.initTmpFlower2(hp);
      hpFlowerTmp2 = hpFlower.GetComponent<hpFlower>().hpFlowerTmp2;
      hpFlowerTmp2.gameObject.SetActive(true);
      BackgroundFlash.Flash();
      soundEffects.PlayOneShot(healSound, 1);
      hp++;
      KD7 = 1f;
    }
  }

  IEnumerator ParticlesTime() {
    yield return new WaitForSeconds(0.2f);
    JumpParticle.Stop();
  }

  /// <summary>
  /// Setting stay makes Walk return at once. The current stats are copied into MainStats.
  /// </summary>
  public void Stay() {
    stay = true;
    MainStats.playerHp = hp;
    MainStats.maxPlayerHp = maxhp;
    MainStats.fantasyCount = fantasyCount;
    MainStats.playerCoins = playerCoins;
  }

  void OnTriggerEnter2D(Collider2D other) {
    // The coin's collider is a child, so CoinCollect is taken from its parent, and a coin counts
    // only when Collect returns true.
    if (other.gameObject.tag == "Coin" &&
        other.transform.parent.gameObject.GetComponent<CoinCollect>().Collect()) {
      playerCoins += 1;
      soundEffects.PlayOneShot(moneyCollectSound, 0.5f);
    }
  }

  void OpenChest() {
    // The chest is looked up by the object name "Chest".
    if (canOpen && Input.GetKeyDown(KeyCode.W)) {
      GameObject.Find("Chest").GetComponent<ChestOpen>().Open();
    }
  }

  void Talk() {
    // Starting a talk stops movement and clears canTalk, so the same press cannot start it again.
    // Nothing here sets isTalk back to false.
    if (canTalk) {
      if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) ||
          Input.GetMouseButtonDown(0)) {
        isTalk = true;
        rb.velocity = new Vector2(0, 0);
        anim.SetFloat("moveX", 0);
        WalkParticle.Stop();
        canTalk = false;
      }
    }
    // While endDialog is set, each W, S or click press adds one to countOfMessage.
    if (isTalk && endDialog) {
      if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) ||
          Input.GetMouseButtonDown(0)) {

        countOfMessage += 1;
      }
    }
  }

  /// <summary>
  /// Dying reloads the scene at build index 0.
  /// </summary>
  void Die() { SceneManager.LoadScene(0); }
  /// <summary>
  /// The period is speed*0.07: 0.21 s at the default speed of 3 and 0.56 s at the run speed of 8.
  /// Each run starts the next one, so the cycle repeats for the object's lifetime.
  /// </summary>
  IEnumerator WaitWalkSoundCoroutine() {
    yield return new WaitForSeconds(speed * 0.07f);
    if (flagWalk == true) {
      flagWalk = false;
    }
    StartCoroutine(WaitWalkSoundCoroutine());
  }
}
