/*
 * Drives one enemy in a VR battle: it wanders between waypoints, builds up to an attack, and
 * either hurts the hero or is interrupted by a hit. AuroraBattleStart starts the BattleState
 * coroutine, which runs cycles of EnemyMoveing, idle/angry sounds, an idle wait, an attack window
 * and a lunge until the enemy dies. EnemyDamage is called from outside and sets bisDamage, which
 * BattleState and EnemyAttackMove poll to cut their waits short. Update fades an idle sprite and
 * the angry sound in while the enemy is within findAngle of the battle camera's view. On the last
 * point of life, EnemyDie plays the death sound and LoseEnemy reports the win to the checker.
 */
using System.Collections;
using UnityEngine;

public class BattleEnemyController : MonoBehaviour {

    /// <summary>
    /// 배틀 씬 체크
    /// </summary>
    [SerializeField] private BattleWinLoseChecker checker;

    //===================================//
    //Init                               //
    //===================================//
    #region "[Init]"

    /// <summary>
    /// Init 관려 Private변수
    /// </summary>
    private bool bIsInit;
    /// <summary>
    /// Set to true as the last step of Init, after the audio children, start position and idle
    /// sprite are set up.
    /// </summary>
    public bool bIsInitEnded;

    #endregion

    //===================================//
     //AUDIO                               //
     //===================================//
    #region "[Audio]"

    /// <summary>
    /// VR오디오
    /// </summary>
    private ResonanceAudioSource vrAudio;
    /// <summary>
    /// The AudioSource on this same object; the VRAudioPlay overloads without a source argument,
    /// VRAudioStop() and the death sound all use it.
    /// </summary>
    private AudioSource vrAudioSource;
    private ResonanceAudioSource moveAudio;

    /// <summary>
    /// 일반 오디오
    /// </summary>
    private AudioSource idleAudio;
    /// <summary>
    /// Child audio sources, found by child object name in Init, so that each kind of sound plays on
    /// its own source.
    /// </summary>
    private AudioSource damageAudio;
    private AudioSource attackAudio;
    private AudioSource angryAudio;
    private AudioSource eyeMeetAudio;

    #endregion

    //===================================//
    //Enemy Battle 필요 변수             //
    //===================================//
    #region "[Battle Variable]"

    /// <summary>
    /// 현재 Hp
    /// </summary>
    public int currentLife;

    /// <summary>
    /// 기본 idle 소리
    /// </summary>
    public AudioClip[] IdleSound;

    /// <summary>
    /// 비전투 사운드
    /// </summary>
    public AudioClip[] idleStandBySound;    //비전투 사운드

    /// <summary>
    /// 눈마주쳤을때(아무일도 없을)
    /// </summary>
    public AudioClip[] eyeMeetSound;

    /// <summary>
    /// 안좋아할때(공격받을때 등장)
    /// </summary>
    public AudioClip[] angrySound;

    /// <summary>
    /// 눈 마주쳤을때
    /// </summary>
    private bool bIsEyeMeet;

    /// <summary>
    /// 공격 했을때 소리
    /// </summary>
    public AudioClip[] AttackSound;

    /// <summary>
    /// 죽었을때 소리
    /// </summary>
    public AudioClip DeathSound;

    /// <summary>
    /// 맞았을때 소리
    /// </summary>
    public AudioClip[] DamageSound;

    /// <summary>
    /// 공격 랜덤 최대시간
    /// </summary>
    [Range(0.5F, 3F)]
    public float AttackRandomMaxValue;

    #endregion

    #region "[UI]"

    #region "[Enemy]"

    #region "[Idle]"
    /// <summary>
    /// Each _H field is the variant used when UserInfo.bIsJoyStick is set; the plain field is used
    /// otherwise, and this choice is repeated wherever these animations are shown.
    /// </summary>
    [SerializeField] private UISpriteAnimation idleAni;
    [SerializeField] private UISpriteAnimation idleAni_H;
    private UISprite idleSp;
    #endregion

    #region "[Move]"
    [SerializeField] private UISpriteAnimation moveAni;
    [SerializeField] private UISpriteAnimation moveAni_H;
    #endregion

    #region "[Attack]"

    /// <summary>
    /// One entry of the matching array is picked at random for each attack effect.
    /// </summary>
    [SerializeField] private UISpriteAnimation[] attackUI;
    [SerializeField] private UISpriteAnimation[] attackUI_H;
    private int attackUIIndex;
    #endregion

    #region "[Damage]"
    [SerializeField] private UISpriteAnimation damageUI;
    [SerializeField] private UISpriteAnimation damageUI_H;
    #endregion

    #endregion













    #endregion

    /// <summary>
    /// Set by AuroraBattleStart; until then Update does nothing.
    /// </summary>
    bool bIsBattle;
    /// <summary>
    /// False while BattleState waits for attackTime; true while one move-and-attack cycle runs.
    /// </summary>
    bool bIsAttack;
    /// <summary>
    /// Half-angle in degrees of the view cone around the camera's forward direction, used both for
    /// the eye-meet check and for showing the attack effect.
    /// </summary>
    const float findAngle = 20.0F;

    //===================================//
    //Enemy State 필요 변수              //
    //===================================//
    #region "[Use State Variable]"

    /// <summary>
    /// 죽었는지 체크
    /// </summary>

    public bool bIsDie { get { return bisDie; } }
    [SerializeField] private bool bisDie = false;

    /// <summary>
    /// 실제로 공격하는 중인가
    /// </summary>

    public bool bIsRealAttack { get { return bisRealAttack; } }
    /// <summary>
    /// True from the attack sound until the cycle settles; EnemyDamage clears it, so a hit during
    /// the attack window prevents HeroDamage.
    /// </summary>
    [SerializeField] private bool bisRealAttack = false;

    /// <summary>
    /// 움직이고 있는가
    /// </summary>
    public bool bIsMoveing { get { return bisMoveing; } }
    /// <summary>
    /// Set true at the start of EnemyMoveing and false at its end, but also set true at the end of
    /// each attack cycle, so Update's eye-meet check stays off from then until the next walk
    /// finishes.
    /// </summary>
    [SerializeField] private bool bisMoveing = false;


    /// <summary>
    /// 맞았는지 체크
    /// </summary>
    public bool bIsDamage { get { return bisDamage; } }
    /// <summary>
    /// Set only by EnemyDamage and cleared at the end of each BattleState cycle, so at most one hit
    /// counts per cycle.
    /// </summary>
    [SerializeField] private bool bisDamage = false;

    /// <summary>
    /// 공격할 히어로
    /// </summary>
    [SerializeField] private BattleHeroController targetHero;


    /// <summary>
    /// Init places the enemy on element moveIndex, which starts at 0, so at least one waypoint is
    /// needed; EnemyMoveing then picks among them at random.
    /// </summary>
    [Header("[Moving Target]")]
    /// <summary>
    /// 이동시 순서대로 이동할 타겟
    /// </summary>
    [SerializeField] private Transform[] moveTargets;

    /// <summary>
    /// 현재 움직일 타겟 인덱스
    /// </summary>
    private int moveIndex;

    /// <summary>
    /// 공격시 포워드로 움직일 속도
    /// </summary>
    [SerializeField] private float moveForwardSpeed = 0.5F;

    /// <summary>
    /// 공격사운드 나온 후 공격할때까지 걸릴 시간
    /// </summary>
    [SerializeField] private float idlePlayTime = 5.0F;

    /// <summary>
    /// 총 공격까지 걸리는 시간
    /// </summary>
    [SerializeField] private float totalPlayTime = 10.0F;
    #endregion

    //===================================//
    //UNITY EVENT FUNCS                  //
    //===================================//
    #region "[Unity Event Funcs]"

    private void Awake() {
        // Awake and Start both call Init; the bIsInit guard makes only the first call do the work.
        this.Init();
    }

    private void Start() {
        this.Init();
    }

    private void Init() {
        if (this.bIsInit) {
            return;
        }

        bIsInit = true;
        vrAudio = GetComponent<ResonanceAudioSource>();
        vrAudioSource = GetComponent<AudioSource>();

        // Looks up child objects by these exact names; a source is stored only when its child has
        // the component.
        if (this.transform.Find("MoveAudio").GetComponent<ResonanceAudioSource>() != null) {
            moveAudio = this.transform.Find("MoveAudio").GetComponent<ResonanceAudioSource>();
        }
        if (this.transform.Find("IdleAudio").GetComponent<AudioSource>() != null) {
            idleAudio = this.transform.Find("IdleAudio").GetComponent<AudioSource>();
        }

        if (this.transform.Find("AttackAudio").GetComponent<AudioSource>() != null) {
            attackAudio = this.transform.Find("AttackAudio").GetComponent<AudioSource>();
        }
        if (this.transform.Find("DamegeAudio").GetComponent<AudioSource>() != null) {
            damageAudio = this.transform.Find("DamegeAudio").GetComponent<AudioSource>();
        }

        if (this.transform.Find("AngryAudio").GetComponent<AudioSource>() != null) {
            angryAudio = this.transform.Find("AngryAudio").GetComponent<AudioSource>();
        }

        if (this.transform.Find("EyeMeetAudio").GetComponent<AudioSource>() != null) {
            eyeMeetAudio = this.transform.Find("EyeMeetAudio").GetComponent<AudioSource>();
        }


        // Uses localPosition, while EnemyMoveing moves by world position.
        this.transform.localPosition = moveTargets[moveIndex].localPosition;

        // The sprite whose alpha Update fades is taken from the idle animation that matches the
        // current input mode.
        if (Singleton<UserInfo>.Instance.bIsJoyStick) {
            idleSp = idleAni_H.GetComponent<UISprite>();
        } else {
            idleSp = idleAni.GetComponent<UISprite>();
        }

        this.bIsInitEnded = true;
    }

    /// <summary>
    /// Init does not run again after this, because bIsInit stays set, so these three references are
    /// not looked up again on re-enable.
    /// </summary>
    void OnDisable() {
        vrAudio = null;
        vrAudioSource = null;
        moveAudio = null;
    }

    //몬스터 눈마주쳤을때 체크(비전투사운드 나오는지)
    private void Update() {
        // The eye-meet check runs only during battle, and not while the enemy is recoiling from a
        // hit or walking.
        if (!bIsBattle) {
            return;
        }

        //히트 받거나 이동상태일때 패스
         if (bisDamage || bIsMoveing) {
            return;
        }

        //플레이어 눈금지 쳤을때 관련 코드
        float angle = 0.0F;

        // Normalises the camera-to-enemy vector and takes the angle between it and the camera's
        // forward direction; the dot product is clamped so floating-point drift cannot push Acos
        // outside its domain.
        Vector3 between = this.transform.position - targetHero.battleCamera.transform.position;

        float distance = between.magnitude;
        between *= 1.0F / distance;

        angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(targetHero.battleCamera.transform.forward, between), -1.0F, 1.0F)) * Mathf.Rad2Deg;

        //공격시작했을때는 해당 job 패스
        if (!bIsRealAttack) {
            // Inside the cone the angry sound becomes audible and the idle sprite is shown;
            // outside both are silenced and hidden.
            if (angle <= findAngle) {
                float clampAngle = Mathf.Clamp(angle, 0.0f, findAngle);
                float difAngle = findAngle - clampAngle;

                // The alpha grows as the enemy nears the centre of view: at 5 degrees, (20 - 5) *
                // 0.2 = 3; at 18 degrees, 2 * 0.2 = 0.4, which is raised to 1, so inside the cone
                // the value is at least 1.
                difAngle *= 0.2F;

                if (difAngle <= 1.0F) {
                    difAngle = 1.0F;
                }

                angryAudio.volume = 1.0F;
                idleSp.alpha = difAngle;

                // The eye-meet sound plays once per cycle; bIsEyeMeet is cleared again at the end
                // of each BattleState cycle and in EnemyDamage.
                if (!this.bIsEyeMeet) {
                    this.bIsEyeMeet = true;

                    if (eyeMeetSound.Length > 0) {
                        eyeMeetAudio.PlayOneShot(eyeMeetSound[Random.Range(0, eyeMeetSound.Length)]);
                    }
                }

            } else {
                // Once the real attack has begun, this branch no longer runs, so volume and alpha
                // keep their last values during the attack.
                angryAudio.volume = 0.0F;
                idleSp.alpha = 0.0F;
            }
        }

    }

    #endregion




    //===================================//
    //실제 공격 함수                     //
    //===================================//
    #region "[Attack]"
    /// <summary>
    /// 전투 스타트
    /// </summary>
    public void AuroraBattleStart() {
        // Starts battle without changing currentLife; the overload below also sets the life and
        // clears the moving and damage flags.
        bisDie = false;
        bIsBattle = true;

        if (Singleton<UserInfo>.Instance.bIsJoyStick) {
            idleAni_H.gameObject.SetActive(true);
            idleAni_H.ResetToBeginning();
        } else {
            idleAni.gameObject.SetActive(true);
            idleAni.ResetToBeginning();
        }

        // The idle clip is only assigned here, not played; BattleState plays the idle sounds
        // itself.
        idleAudio.volume = 1.0F;

        if (IdleSound != null && IdleSound.Length > 0) {
            idleAudio.clip = IdleSound[Random.Range(0, IdleSound.Length)];
        }

        // Each call starts another BattleState coroutine.
        StartCoroutine(BattleState());
    }

    /// <summary>
    /// inHp is the number of hits the enemy takes before dying, since EnemyDamage subtracts one per
    /// hit: with 3 it dies on the third hit.
    /// </summary>
    public void AuroraBattleStart(int inHp) {
        currentLife = inHp;

        bisDie = false;
        bIsBattle = true;
        bisMoveing = false;
        bisDamage = false;

        if (Singleton<UserInfo>.Instance.bIsJoyStick) { 
            idleAni_H.gameObject.SetActive(true);
            idleAni_H.ResetToBeginning();
        } else {
            idleAni.gameObject.SetActive(true);
            idleAni.ResetToBeginning();
        }

        idleAudio.volume = 1.0F;

        if (IdleSound != null && IdleSound.Length > 0) {
            idleAudio.clip = IdleSound[Random.Range(0, IdleSound.Length)];
        }

        StartCoroutine(BattleState());
    }
    #region "[Audio Util]"
    #region "[VR Audio]"
    /// <summary>
    /// Disables and re-enables the source before assigning the clip and playing it.
    /// </summary>
    private void VRAudioPlay(AudioSource ao, AudioClip ac) {
        ao.enabled = false;
        ao.enabled = true;
        ao.clip = ac;
        ao.Play();
    }

    private void VRAudioPlay(AudioClip ac) {
        Debug.Log("Play : " + ac.name);
        vrAudioSource.enabled = false;
        vrAudioSource.enabled = true;
        vrAudioSource.clip = ac;
        vrAudioSource.Play();

    }

    private void VRAudioPlay(AudioSource ao, AudioClip ac, float pitch) {
        ao.enabled = false;
        ao.enabled = true;
        ao.clip = ac;
        ao.pitch = pitch;
        ao.Play();
    }

    /// <summary>
    /// Unlike the other overloads, this one plays on the object's own source without toggling its
    /// enabled state.
    /// </summary>
    private void VRAudioPlay(AudioClip ac, float pitch) {
        vrAudioSource.clip = ac;
        vrAudioSource.pitch = pitch;
        vrAudioSource.Play();
    }

    private void VRAudioStop() {
        vrAudioSource.Stop();
    }

    private void VRAudioStop(AudioSource ao) {
        ao.Stop();
    }

    #endregion
    #endregion







    /// <summary>
    /// 배틀 상태일때 -> 배틀 끝날때까지 계속 돔
    /// </summary>
    /// <returns></returns>
    private IEnumerator BattleState() {
        // attackDelay is drawn once and reused for every later cycle, so each wait between cycles
        // has the same length. The loop checks bisDie once per frame.
        float currentTime = RealTime.time;

        float attackDelay = Random.Range(0.0F, AttackRandomMaxValue);
        float attackTime = currentTime + attackDelay;

        bisDie = false;
        bIsAttack = false;

        Debug.Log(RealTime.time + " / " + attackTime);
        while (!bisDie) {
            if (!bIsAttack) {
                // RealTime.time is compared with attackTime each frame, so the next cycle starts
                // on the first frame after the delay has passed.
                if (attackTime < RealTime.time) {
                    bIsAttack = true;
                }
            } else {
                //모션 실행 하지만 모션 동안 pc에게 공격받으면
                //그 즉시 실행 후 데미지 애니메이션으로 변경
                
                //이동 코루틴 - 이동 없을 수 있으니 yield return
                yield return EnemyMoveing();
                // After the walk the enemy turns to face the hero before the build-up sounds
                // start.
                transform.LookAt(targetHero.transform);
                // Silences the object's own source, which may still hold a clip from an earlier
                // play.
                VRAudioStop();

                // The standby sound is played to its end before the idle and angry sounds start,
                // holding the cycle for that clip's length.
                if (idleStandBySound.Length > 0) {
                    VRAudioPlay(idleAudio, idleStandBySound[Random.Range(0, idleStandBySound.Length)]);
                    while (idleAudio.isPlaying) {
                        yield return null;
                    }
                }
                if (IdleSound.Length > 0) {
                    VRAudioPlay(idleAudio, IdleSound[Random.Range(0, IdleSound.Length)]);
                }
                if (angrySound.Length > 0) {
                    VRAudioPlay(angryAudio, angrySound[Random.Range(0, angrySound.Length)]);
                }

                //총 어택까지 걸릴 시간 체크
                float idleTime = 0.0F;
                // The idle window lasts up to idlePlayTime seconds of frame time; a hit ends it at
                // once and skips the attack.
                while (!bIsDamage) {
                    idleTime += Time.deltaTime;

                    if (idleTime >= idlePlayTime) {
                        break;
                    }

                    yield return null;
                }

                //히트맞지 않았을때 UI 공격 및 AttackSound 활성화
                if (!bIsDamage) {
                    // AttackSound must hold at least one clip here, since the index is drawn from
                    // its length without a check.
                    VRAudioPlay(attackAudio, AttackSound[Random.Range(0, AttackSound.Length)], 1.0F);
                    ShowAttackUI();

                    bisRealAttack = true;

                    // The lunge runs in parallel with the attack window below and also stops when
                    // bIsDamage turns true.
                    StartCoroutine(EnemyAttackMove(moveForwardSpeed));

                    //몬스터 총 공격 시간
                    float attackTimeDelay = 0.0F;
                    while (!bIsDamage) {
                        attackTimeDelay += Time.deltaTime;

                        // The attack window is the rest of totalPlayTime: with the defaults 10 and
                        // 5 the enemy idles up to 5 s and then attacks for up to 5 s.
                        if (attackTimeDelay >= totalPlayTime - idlePlayTime) {
                            break;
                        }

                        yield return null;
                    }
                }






                //안맞았을 시 데미지 주기
                if (!bIsDie) {
                    // The hero takes damage only when the attack window ran out without a hit.
                    if (bisRealAttack && !bisDamage) {
                        targetHero.HeroDamage();
                    }

                    bisRealAttack = false;
                }

                //몬스터 데미지 받을 시 시간텀 주기
                if (bisDamage) {
                    // After a hit the enemy pauses one second before the cycle is reset.
                    yield return new WaitForSeconds(1.0F);
                }

                // Clearing these flags lets the next cycle replay the eye-meet sound and count
                // another hit.
                this.bIsEyeMeet = false;

                bIsAttack = false;
                bisDamage = false;










                // Leaves the eye-meet check in Update switched off until EnemyMoveing of the next
                // cycle finishes.
                bisMoveing = true;
                //이동 애니메이션 끝난 후 attack
                Debug.LogWarning("Battle Atk Ended");
                // The next cycle waits the same attackDelay, counted from now.
                attackTime = RealTime.time + attackDelay;
                Debug.Log(RealTime.time + " / " + attackTime);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Forward로 이동하는 몬스터
    /// </summary>
    /// <param name="totalTime"></param>
    /// <returns></returns>
    private IEnumerator EnemyAttackMove(float totalTime) {
        // The step per frame is fixed from the first frame's deltaTime: with totalTime 0.5 and a
        // 0.02 s frame it is 0.04, so the lunge covers half the way to the hero in about 13
        // frames.
        float timePer = (1.0F / totalTime) * Time.deltaTime;
        float totalPer = 0.0F;

        Vector3 startPos = this.transform.position;
        Vector3 endPos = targetHero.transform.position;

        while (!bIsDamage) {
            this.transform.position = Vector3.Lerp(startPos, endPos, totalPer);

            // The enemy stops halfway to the hero's position as it was when the lunge began, not
            // on top of the hero.
            if (totalPer >= 0.5F) {
                break;
            }

            yield return null;

            totalPer += timePer;
        }
    }

    private IEnumerator EnemyMoveing() {
        //몬스터 이동
        //모션 변경
        MoveAniPlay();

        bisMoveing = true;

        moveAudio.audioSource.loop = true;
        moveAudio.audioSource.Play();
        //목표 위치에서 이동할 랜덤 위치 얻기

        int moveCount = Random.Range(3, 6);   //이동할 횟수 계산

        // Random.Range with ints excludes the upper bound, so each walk makes 3, 4 or 5 moves.
        for(int i = 0; i< moveCount; ++i) {
            moveIndex = Random.Range(0, moveTargets.Length);
            Vector3 targetPos = moveTargets[moveIndex].position;

            transform.LookAt(targetPos);

            float distance = 0.0F;

            // Picking the waypoint the enemy already stands on is not counted as a move; while there
            // is another waypoint the index is stepped back so the cycle still makes moveCount real
            // moves, and with a single one the cycle makes none.
            if(transform.position.Equals(targetPos)) {
                if (moveTargets.Length > 1) {
                    i--;
                }
                continue;
            }

            //타겟 위치랑 초과하면 멈추기
            while (true) {
                // The enemy walks straight to the waypoint it faces after LookAt at 6 units per
                // second, never past it, then snaps onto it once within 0.75, so a long frame
                // cannot carry it away.
                transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * 6.0F);

                distance = Vector3.Distance(transform.position, targetPos);

                if (distance <= 0.75F) {
                    transform.position = targetPos;
                    break;
                }

                yield return null;
            }

            // Logs the planned move count and the index of the move just finished.
            Debug.LogError("RndNum : " + moveCount + " / " + i);
        }

        // Clears the walking flag, restores the idle animation and stops the looping footstep
        // sound once all moves are done.
        bisMoveing = false;

        MoveAniStop();

        moveAudio.audioSource.Stop();

        yield return null;
    }


    #endregion  //===== END ======//


    //===================================//
    //몬스터 맞는거 함수                 //
    //===================================//
    #region "[On Damage]"
    /// <summary>
    /// 몬스터가 맞았을 때 실행되는 함수
    /// </summary>
    public void EnemyDamage() {
        // Repeated hits within one cycle are ignored until BattleState clears bisDamage at the end
        // of that cycle.
        if (bisDamage) {
            return;
        }

        Debug.Log("Damage AudioPlay");

        //실제 공격중일때 뺏기면 조건 false
        bisRealAttack = false;

        //몬스터가 맞았을때
        bisDamage = true;
        Debug.Log(bisDamage);

        this.bIsEyeMeet = false;

        //사운드 중지
        idleAudio.Stop();
        angryAudio.Stop();
        attackAudio.Stop();

        //몬스터 VR사운드 재생
        //일반 사운드도 같이 재생 ui는 애니메이션 재생

        VRAudioPlay(damageAudio, DamageSound[Random.Range(0, DamageSound.Length)], 1.0F);

        ShowDamageUI();

        // One point of life is lost per counted hit; at zero or below the enemy dies.
        currentLife -= 1;

        //현재 생명력이 0이하일때 사망 로직
        if (currentLife <= 0) {
            //절대적으로 대기 코루틴 멈추기
            StopAllCoroutines();
            // The stop also cut the damage effect started above; it is started again so it hides
            // itself when it has played.
            ShowDamageUI();
            EnemyDie();
            return;
        }
    }

    public void EnemyDie() {
        bisDie = true;
        // Sets the clip, loop, pitch and volume on the object's source, then plays the death sound
        // at pitch 1.
        vrAudioSource.clip = DeathSound;
        vrAudioSource.loop = false;
        vrAudioSource.pitch = 1.0F;
        vrAudioSource.volume = 1.0F;
        VRAudioPlay(DeathSound, 1.0F);
        // LoseEnemy waits for the death clip's length, so DeathSound must be assigned.
        StartCoroutine(LoseEnemy());
    }
    #endregion


    #region "[Variable About UI]"    

    /// <summary>
    /// The attack effect appears only when the enemy is within findAngle of where the camera looks,
    /// using the same angle computation as Update.
    /// </summary>
    private void ShowAttackUI() {
        float angle = 0.0F;

        Vector3 between = this.transform.position - targetHero.battleCamera.transform.position;

        float distance = between.magnitude;
        between *= 1.0F / distance;

        angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(targetHero.battleCamera.transform.forward, between), -1.0F, 1.0F)) * Mathf.Rad2Deg;

        if (angle > findAngle) {
            return;
        }

        if (attackUI == null || attackUI_H == null) {
            return;
        }

        // Plays one effect by starting AttackUIShow as a new coroutine.
        StopCoroutine(AttackUIShow());
        StartCoroutine(AttackUIShow());
    }

    private IEnumerator AttackUIShow() {
        if (Singleton<UserInfo>.Instance.bIsJoyStick) {
            // Picks one of the effects at random, shows it from its first frame, waits for the
            // animation to stop playing and then hides it.
            attackUIIndex = Random.Range(0, attackUI_H.Length);

            attackUI_H[attackUIIndex].gameObject.SetActive(true);
            attackUI_H[attackUIIndex].ResetToBeginning();

            while (true) {
                if (!attackUI_H[attackUIIndex].isPlaying) {
                    break;
                }
                yield return null;
            }

            attackUI_H[attackUIIndex].gameObject.SetActive(false);
        } else {
            attackUIIndex = Random.Range(0, attackUI.Length);

            attackUI[attackUIIndex].gameObject.SetActive(true);
            attackUI[attackUIIndex].ResetToBeginning();

            while (true) {
                if (!attackUI[attackUIIndex].isPlaying) {
                    break;
                }
                yield return null;
            }

            attackUI[attackUIIndex].gameObject.SetActive(false);
        }
    }

    private void ShowDamageUI() {
        // Only damageUI is checked, though ShowDamage uses damageUI_H in joystick mode.
        if (damageUI == null) {
            return;
        }

        StartCoroutine(ShowDamage());
    }

    private IEnumerator ShowDamage() {
        if (Singleton<UserInfo>.Instance.bIsJoyStick) {
            // Shows the damage animation from its first frame and hides it once it stops playing.
            damageUI_H.gameObject.SetActive(true);
            damageUI_H.ResetToBeginning();

            while (true) {
                if (!damageUI_H.isPlaying) {
                    break;
                }
                yield return null;
            }

            damageUI_H.gameObject.SetActive(false);
        } else {
            damageUI.gameObject.SetActive(true);
            damageUI.ResetToBeginning();

            while (true) {
                if (!damageUI.isPlaying) {
                    break;
                }
                yield return null;
            }

            damageUI.gameObject.SetActive(false);
        }
    }


    #endregion

    #region "[Monster Move Func]"
    private void MoveAniPlay() {

    }

    /// <summary>
    /// After a walk, the idle animation of the current input mode is shown again from its first
    /// frame.
    /// </summary>
    private void MoveAniStop() {
        if (Singleton<UserInfo>.Instance.bIsJoyStick) {
            if (idleAni_H != null) {
                idleAni_H.gameObject.SetActive(true);
                idleAni_H.ResetToBeginning();
            }
        } else {
            if (idleAni != null) {
                idleAni.gameObject.SetActive(true);
                idleAni.ResetToBeginning();
            }
        }
    }

    #endregion

    #region "[Lose Func]"
    private IEnumerator LoseEnemy() {
        // Waits for the length of the death clip before removing the enemy.
        yield return new WaitForSeconds(DeathSound.length);

        this.gameObject.SetActive(false);

        // Passes true to the checker once the enemy has died.
        checker.WinloseChecker(true);

        idleAni.gameObject.SetActive(false);
        idleAni_H.gameObject.SetActive(false);
    }
    #endregion

    #region "[Stop Helper Routine]"
    /// <summary>
    /// Stops the enemy from outside: hides both idle animations, stops the movement, object, idle,
    /// attack and damage sounds, then stops every coroutine on this component.
    /// </summary>
    public void StateStop() {
        idleAni.gameObject.SetActive(false);
        idleAni_H.gameObject.SetActive(false);
        moveAudio.audioSource.Stop();

        vrAudioSource.Stop();
        VRAudioStop(idleAudio);
        VRAudioStop(attackAudio);
        VRAudioStop(damageAudio);

        // The state flags keep their values; a later AuroraBattleStart sets those it needs again.
        StopAllCoroutines();
    }

    #endregion
}
