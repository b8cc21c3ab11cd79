/*
 * Runs one stage of play inside a single scene. It goes from the intro panel through three enemy
 * waves and a boss to the reward boxes and the return to the Lobby scene. Awake builds the map,
 * lighting and bullet pools and rolls the buff roulette; a spin or the start button then leads to
 * StartInit for the first wave or NextStageReady for later ones, and each of those ends in the
 * paused Ready/Go sequence of TimeBackCor. Enemy deaths come back through EnemyOneDead, and when
 * EnemyCount reaches zero, Win chains GoToNextStageCor, ClickNextStage and ClickNextStageCor,
 * which raise StageSmallIndex and switch to the boss at 3. Run state lives in StageSmallIndex,
 * IsBoss, money_int, keyCount and Time.timeScale, while saved money, stage and HP sit on
 * DataManager.
 */
using MoreMountains.NiceVibrations;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    #region Attribute

    /// <summary>
    /// Set in Awake, so the most recently awakened GameManager is the one other scripts reach
    /// through GameManager.instance.
    /// </summary>
    public static GameManager instance;

    [Header("OBJ")]
    public GameObject BulletParent;
    public GameObject EnemyParent;
    public GameObject Player;
    [SerializeField]
    GameObject ReadyFightBack;
    [SerializeField]
    GameObject ReadyEffect;
    [SerializeField]
    GameObject GoEffect;
    /// <summary>
    /// Turned on by StartInit once the start panel has faded, just before the player rises into
    /// place.
    /// </summary>
    public GameObject StartEndPortalEffect;
    [Header("GameParameter")]
    [HideInInspector]
    public bool IsGameOn;
    /// <summary>
    /// Becomes true in ClickNextStageCor when StageSmallIndex reaches 3. NextStageReady then spawns
    /// the boss instead of enemies, and the next-stage buttons load the Lobby scene instead of
    /// another wave.
    /// </summary>
    [HideInInspector]
    public bool IsBoss;

    #region OBJPrefab
    #region Bullet
    /// <summary>
    /// 0 = Bullet || 1 = Fast Bullet || 2 = Greate ArcherBullet
    /// </summary>
    [Header("Bullets")]
    public GameObject[] Bullets;
    /// <summary>
    /// One pool per entry of Bullets, each holding Num_Bullet instances made inactive in
    /// MakeBullets; BulletIndex keeps, per pool, the slot BulletMake handed out last.
    /// </summary>
    GameObject[][] BulletsTemp;
    int[] BulletIndex;
    /// <summary>
    /// Pool size per bullet type, so the scene holds Bullets.Length times 100 bullet objects from
    /// the start.
    /// </summary>
    const int Num_Bullet = 100;
    /// <summary>
    /// EnemyBulletSpawnManage deactivates every object in this list and empties it whenever a new
    /// wave is spawned.
    /// </summary>
    [HideInInspector]
    public List<GameObject> BulletList;
    #endregion
    #region Enemy
    [Header("Enemy")]
    public GameObject[] Enemys;
    public GameObject[][] EnemysTemp;

    public GameObject[][] EnemyHPBar;
    public GameObject EnemyHPBarPrefab;
    public GameObject EnemyHPParent;
    /// <summary>
    /// Size of the current enemy wave. GameInitCor sets it from StageIndex, and NextStageReady adds
    /// one before each later non-boss wave, e.g. 5, 6 and 7 at StageIndex 0.
    /// </summary>
    int _enemyNum = 0;
    /// <summary>
    /// Enemies of the current wave; EnemyOneDead removes each one as it dies, while EnemyCount
    /// counts down separately.
    /// </summary>
    [HideInInspector]
    public List<GameObject> EnemyList;
    public GameObject[] BossPrefab;
    /// <summary>
    /// Boss instance made by BossSpawn; BossWinCor points the camera at it.
    /// </summary>
    GameObject BossTemp;
    #region Enemy CSV Index
    /// <summary>
    /// Archer  Left Buttom
    /// Mage    Left Top
    /// Knight  Let Top
    /// Spear   Right Top
    /// </summary>
    enum monster
    {
        /// <summary>
        /// The integer value of each member is what SelectEnemy returns, and it indexes both Enemys
        /// and the rows of DataManager.instance.MonsterCSV, so this order has to match the prefab
        /// array and the CSV.
        /// </summary>
        ArcherBulletFast,
        ArcherFastThreeShot,
        ArcherFive,
        ArcherHoming,
        ArcherNormal,
        ArcherThreeSmall,
        MageCross,
        MageFan,
        MageFast,
        MageNormal,
        MageRemain,
        MageStraight,
        KnightFan,
        KnightStraight,
        KnightStraightCross,
        SpearSmall,
        SpearSmallChase,
        SpearWhirl,
        SpearWhirlChase,
    }
    #endregion
    #endregion
    #region Obstacle
    [Header("Obstacle")]
    public GameObject[] obstacles;
    public GameObject obstaclesParent;
    /// <summary>
    /// Filled once by ObstacleSpawn; later waves reuse the same objects through ObstacleOnOff and
    /// ObstacleRandPos.
    /// </summary>
    [HideInInspector]
    public List<GameObject> sawList;
    [HideInInspector]
    public List<GameObject> crossbowList;
    #endregion
    #region MapObject
    [Header("Init")]
    public MapManager mapManager;
    Camera _camera;
    public GameObject MainLight;
    #endregion
    #endregion
    #region UI
    [Header("UI")]
    [SerializeField]
    RectTransform[] ReadyTxt;
    [SerializeField]
    RectTransform Gotxt;
    [SerializeField]
    RectTransform bossFightTxt;

    /// <summary>
    /// Original colour of the Ready images, captured in GameInit so TimeBackCor can restore it
    /// after they have been faded out.
    /// </summary>
    Color ReadytxtColor;

    public Text ComboText;
    public Image comboBack;
    public Image comboImage;
    /// <summary>
    /// Hits in the current combo; UIComboTexting raises it and UIComboInit puts it back to 0.
    /// </summary>
    public int ComboInt;
    [SerializeField]
    GameObject ComboEffect;
    /// <summary>
    /// Seconds the combo display takes to fade; a hit within this time restarts the fade and keeps
    /// the count.
    /// </summary>
    const float ComboTimer = 3f;
    public GameObject BossHPObj;
    public Image BossHPFillImage;
    public Image BossSPFillImage;
    [SerializeField]
    GameObject BossImage;
    [SerializeField]
    GameObject BossWarning;
    [SerializeField]
    Image FocusLine;
    [SerializeField]
    GameObject BossClearObj;

    [SerializeField]
    Image[] StageImage;
    [SerializeField]
    GameObject[] StageCompleteImage;
    [SerializeField]
    GameObject StartPanel;
    /// <summary>
    /// Sub-stage inside the current stage: 0 to 2 are enemy waves and 3 is the boss. It starts at
    /// 0, rises in ClickNextStageCor and indexes StageImage, so StageImage needs four entries.
    /// </summary>
    int StageSmallIndex;
    [SerializeField]
    GameObject Paper;

    [SerializeField]
    Image StageLine;
    [SerializeField]
    GameObject WinPanel;
    [SerializeField]
    Button WinNextBtn;
    [SerializeField]
    Button WinNextADBtn;
    [SerializeField]
    Text WinStageTxt;
    [SerializeField]
    GameObject StageClearObj;
    [SerializeField]
    Image[] Stars;
    [SerializeField]
    GameObject[] StartsEffect;

    [SerializeField]
    Text StageTxt;
    [SerializeField]
    Text StagenumTxt;
    [SerializeField]
    Text lv_txt;
    [SerializeField]
    Text stage_txt;

    [SerializeField]
    GameObject GameoverObj;
    [SerializeField]
    GameObject GameoverTxt;
    [SerializeField]
    Image blackPanel;
    [SerializeField]
    Text moneyTxt;
    [SerializeField]
    Text moenyMoreTxt;
    /// <summary>
    /// Money earned in this run only, from kills plus the boss bonus. It feeds the result texts,
    /// the box amounts and the ad rewards, while the saved total lives on DataManager.
    /// </summary>
    int money_int;

    [SerializeField]
    GameObject BuffCircle;
    [SerializeField]
    Image[] buffImage;
    /// <summary>
    /// For each roulette slot, the buff kind chosen by BuffPanelOn; it picks both the slot's sprite
    /// and the GetBuff case.
    /// </summary>
    int[] buffIndex;
    [SerializeField]
    Sprite[] buffSprite;
    [SerializeField]
    GameObject[] buffButton;
    /// <summary>
    /// Set in Start to 4 times (1 minus s / (s + 4)) plus 1 for StageIndex s: 5 at s = 0, 3 at s =
    /// 4, tending towards 1.
    /// </summary>
    [HideInInspector]
    public float KeyChance = 5f;
    /// <summary>
    /// Spin keys. RollBuff spends one, GetKeyEffect adds one, and BuffButtonOnOff decides which
    /// roulette buttons appear from whether any are left.
    /// </summary>
    [HideInInspector]
    public int keyCount = 1;
    [SerializeField]
    GameObject rullet;
    [SerializeField]
    Text keyTxt;

    [SerializeField]
    GameObject LosePaper;
    [SerializeField]
    Text loseStageTxt;
    [SerializeField]
    Text loseTxt;
    [SerializeField]
    Text loseTripleTxt;
    [SerializeField]
    Button loseNextBtn;
    [SerializeField]
    Button loseNextADBtn;

    [SerializeField]
    GameObject boxPanel;
    [SerializeField]
    Text goldTxt;
    /// <summary>
    /// Nine box amounts from MakeBoxMoneyRand; isBoxOpen and openBoxCount track which boxes are
    /// open and stop free opening after three.
    /// </summary>
    int[] boxMoney;
    [SerializeField]
    Button[] boxButton;
    [SerializeField]
    Text[] boxGoldTxt;
    bool[] isBoxOpen;
    [SerializeField]
    Sprite boxOpenSprite;
    [SerializeField]
    Sprite boxNormalSprite;
    [SerializeField]
    Button boxOpenAdBtn;
    [SerializeField]
    Button boxOpenBtn;
    int openBoxCount;

    [SerializeField]
    GameObject tutorialPanel;
    [SerializeField]
    GameObject revivePanel;
    [SerializeField]
    GameObject reviveOKBtn;
    [SerializeField]
    GameObject reviveNoBtn;
    #endregion
    #region Effect
    [Header("Effect")]
    public GameObject CelebrateEffect;
    public GameObject[] EnemyDeadEffect;
    public GameObject[] EnemyHitEffect;
    /// <summary>
    /// Ring-buffer cursors into EnemyDeadEffect and EnemyHitEffect, wrapping at the array length so
    /// the oldest effect is reused.
    /// </summary>
    private int enemyDeadEffect_index;
    private int enemyHitEffect_index;
    public GameObject[] buffSword;
    /// <summary>
    /// Next sword effect to turn on; GetBuff raises it each time the sword buff is won, and
    /// dragonEffectIndex works the same way.
    /// </summary>
    int buffSwordIndex;
    public GameObject[] buffShield;
    /// <summary>
    /// Set to 3 by the shield buff; while it is 3, BuffPanelOn keeps the shield off the roulette.
    /// </summary>
    [HideInInspector]
    public int buffShieldInt;
    public GameObject[] dragonEffect;
    int dragonEffectIndex;
    public GameObject KeyEffect;
    public GameObject moneyEffect;
    public GameObject buffDamage;
    public GameObject electricEffect;
    public GameObject electricHitEffect;
    public GameObject[] boxOpenEffect;

    #endregion
    #region FPS
    /// <summary>
    /// Smoothed frame time and its inverse, updated every frame by FrameCheckCor; TimeBackCor
    /// compares fps with 45.
    /// </summary>
    float deltaTime = 0.0f;
    float fps = 0f;
    #endregion

    #endregion

    /// <summary>
    /// Sets instance before anything else, so code reached from here can already use
    /// GameManager.instance. GameInit runs before the start panel is shown, so the map and player
    /// are already placed behind it, and the music starts on track 1 with a fade-in.
    /// </summary>
    private void Awake()
    {
        instance = this;
        GameInit();
        StartPanelFunc();
        BgmManager.instance.Play(1);
        BgmManager.instance.FadeInMusic();
    }
    /// <summary>
    /// 게임이 시작되면 나오는 패널에 일부 텍스트 수정
    /// </summary>
    void StartPanelFunc()
    {
        // Stage labels show the zero-based StageIndex plus one, and the small counters read
        // stage-sub, e.g. StageIndex 0 with StageSmallIndex 0 gives 1-1.
        WinStageTxt.text = "关卡 " + (DataManager.instance.StageIndex+1).ToString();
        StageTxt.text = "关卡 " + (DataManager.instance.StageIndex + 1).ToString();
        StagenumTxt.text = (DataManager.instance.StageIndex + 1).ToString() + "-" + (StageSmallIndex + 1).ToString();
        // Player level is shown as the sum of the three upgrade levels plus one, e.g. levels 2, 1
        // and 0 give 4.
        lv_txt.text = (DataManager.instance.HPLevel+ DataManager.instance.AttackLevel+ DataManager.instance.SPLevel+1).ToString();
        stage_txt.text = (DataManager.instance.StageIndex + 1).ToString() + "-" + (StageSmallIndex + 1).ToString();
        for(int i=0; i<StageCompleteImage.Length; i++)
        {
            StageCompleteImage[i].SetActive(false);
        }
        StageLine.fillAmount = 0f;
        tutorialPanel.SetActive(false);
        BuffPanelOn();

        Paper.SetActive(true);
        // The paper starts 2000 units off to the right and slides in over 1 s. Only then does the
        // progress line fill to 0.25 + 0.25 times StageSmallIndex, which is 0.25 for the first
        // sub-stage.
        Paper.GetComponent<RectTransform>().anchoredPosition = Vector3.right * 2000f;
        rullet.SetActive(true);
        StartPanel.SetActive(true);
        Paper.GetComponent<RectTransform>().DOAnchorPosX(0f, 1f).SetEase(Ease.OutBack)
            .OnComplete(delegate ()
            {
                StageLine.DOFillAmount(0.25f+StageSmallIndex* 0.25f, 1f);
            });
        // The current stage icon pulses in an endless yoyo loop; ClickNextStageCor rewinds and
        // kills it when the sub-stage changes.
        StageImage[StageSmallIndex].transform.DOScale(Vector3.one*1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Locks and shrinks every buff button first so no second spin can start. Sub-stage 0 slides
    /// the paper out and runs the intro cutscene; any later sub-stage goes straight to
    /// NextStageReady.
    /// </summary>
    public void PressStartBtn()
    {
        for(int i=0; i< buffButton.Length; i++)
        {
            buffButton[i].GetComponent<Button>().interactable = false;
            buffButton[i].transform.DOScale(0f, 0.2f).SetEase(Ease.InBack);
        }
        if(StageSmallIndex!=0)
        {
            NextStageReady();
        }
        else
        {
            Paper.GetComponent<RectTransform>().DOAnchorPosX(-2000f, 1f).SetEase(Ease.InBack)
            .OnComplete(delegate ()
            {
                StartPanel.SetActive(false);
            });
            StartInit();
        }
    }

    /// <summary>
    /// Works as a chain of callbacks. The camera cutscene starts and the start panel fades over 2
    /// s; then the portal appears and the player, lowered in GameInit, rises to y = 1 after 0.5 s.
    /// GameInitCor starts only when that move ends.
    /// </summary>
    void StartInit()
    {
        _camera.GetComponent<CameraMove>().CutScene();
        StartPanel.GetComponent<Image>().DOFade(0f, 2f).OnComplete(
            delegate ()
            {
                StartEndPortalEffect.SetActive(true);
                StartCoroutine(AnimationLaterCor());
                Player.transform.DOMoveY(1f, 1f).SetDelay(0.5f).OnComplete(
                    delegate ()
                    {
                        StartCoroutine(GameInitCor());
                    });
            });       
    }

    /// <summary>
    /// Sets animator state 4 for 0.1 s and then back to 0, starting 0.5 s after the portal opens.
    /// </summary>
    IEnumerator AnimationLaterCor()
    {
        yield return new WaitForSeconds(0.5f);
        Player.GetComponent<PlayerMove>().ChangeAnimator(4);
        yield return new WaitForSeconds(0.1f);
        Player.GetComponent<PlayerMove>().ChangeAnimator(0);
    }

    /// <summary>
    /// 게임 초기화
    /// </summary>
    void Start()
    {
        // Start runs after Awake and resets the run counters. boxMoney and isBoxOpen are sized 9
        // to match the nine amounts MakeBoxMoneyRand makes, and FrameCheck starts the FPS
        // measurement that TimeBackCor reads.
        IsGameOn = true;
        buffShieldInt = 0;
        enemyDeadEffect_index = 0;
        enemyHitEffect_index = 0;
        money_int = 0;
        KeyChance = 4f * (1f - DataManager.instance.StageIndex / (DataManager.instance.StageIndex + 4f)) + 1f;
        boxMoney = new int[9];
        openBoxCount = 0;
        isBoxOpen = new bool[9];
        FrameCheck();
        if (!DataManager.instance.isBannerOn)
        {
            DataManager.instance.isBannerOn = true;
        }
    }

    /// <summary>
    /// Enemy Script OnDisable에서 이 코드를 호출
    /// 
    /// 이 함수로부터 머니 획득 및 EnemyDeadEffect  이미 세팅되어져있는 3개의 이펙트를 같은 위치에 세팅
    /// </summary>
    public void EnemyOneDead(GameObject oneEnemy)
    {
        // Each kill pays StageIndex + 10 to both the saved total and money_int, e.g. 12 at
        // StageIndex 2. The shared death effect at the cursor is turned off, moved and turned on
        // again so it replays at the new spot, then the cursor wraps.
        DataManager.instance.Money += DataManager.instance.StageIndex + 10;
        money_int += DataManager.instance.StageIndex + 10;
        EnemyDeadEffect[enemyDeadEffect_index].SetActive(false);
        EnemyDeadEffect[enemyDeadEffect_index].transform.position = oneEnemy.transform.position;
        oneEnemy.GetComponent<AI>().HPBar.SetActive(false);
        EnemyList.Remove(oneEnemy);
        // EnemyCount, not EnemyList.Count, decides the end of the wave; at zero or below, Win
        // starts the move to the next sub-stage.
        EnemyCount--;
        if (EnemyCount <= 0)
        {
            Win();
        }
        EnemyDeadEffect[enemyDeadEffect_index].SetActive(true);
        enemyDeadEffect_index = (enemyDeadEffect_index + 1) % EnemyDeadEffect.Length;
    }

    /// <summary>
    /// PlayerBullet Script OnTriggerEnter()에서 이 코드를 호출
    /// 
    /// 이 함수로부터 EnemyHitEffect  이펙트 세팅
    /// </summary>
    public void EnemyGetHit(GameObject oneEnemy)
    {
        // Same ring-buffer pattern as EnemyOneDead: deactivating before moving restarts the hit
        // effect even when this slot is still playing.
        EnemyHitEffect[enemyHitEffect_index].SetActive(false);
        EnemyHitEffect[enemyHitEffect_index].transform.position = oneEnemy.transform.position;
        EnemyHitEffect[enemyHitEffect_index].SetActive(true);
        enemyHitEffect_index = (enemyHitEffect_index+1) % EnemyHitEffect.Length;
    }

    /// <summary>
    /// The boss bonus is StageIndex times 100, e.g. 300 at StageIndex 3 and nothing at StageIndex
    /// 0. Adding it to money_int before BossWinCor runs makes it part of the box amounts.
    /// </summary>
    public void BossWin()
    {
        money_int += DataManager.instance.StageIndex * 100;
        // The kills were paid one by one in EnemyOneDead, so only the bonus is added here.
        DataManager.instance.Money += DataManager.instance.StageIndex * 100;
        DataManager.instance.SaveMoney();
        StartCoroutine(BossWinCor());
    }

    /// <summary>
    /// Time.timeScale 0.1 gives a slow-motion finish, and the wait is real time so it lasts 1 s
    /// despite the slowdown. The focus line uses SetUpdate(true) to run at normal speed, while the
    /// camera FOV tweens run in scaled time and stay slowed until the scale returns to 1.
    /// </summary>
    IEnumerator BossWinCor()
    {
        Time.timeScale = 0.1f;
        _camera.GetComponent<CameraMove>().Outline.enabled = false;
        Player.GetComponent<PlayerMove>().EndInit();
        Player.GetComponent<PlayerMove>().enabled = false;
        _camera.DOKill();
        _camera.GetComponent<CameraMove>().ChaseBossCamera(BossTemp,1.3f);
        _camera.DOFieldOfView(40f, 0.25f).OnComplete(delegate ()
        {
            _camera.DOFieldOfView(20f, 0.25f);
        });
        FocusLine.DOFade(1f, 0.5f).SetUpdate(true).OnComplete(delegate () {
            FocusLine.DOFade(0f, 0.5f);
        });
        CelebrateEffect.SetActive(false);
        // The stage counter is raised and saved here, before any box is shown, so the progress is
        // kept however the box and win panels are left.
        DataManager.instance.StageIndex++;
        DataManager.instance.SaveStageIndex();
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = 1f;
        BgmManager.instance.FadeOutMusic();
        SoundManager.instance.Play(0);
        CelebrateEffect.SetActive(true);
        Player.GetComponent<PlayerMove>().ChangeAnimator(5);
        Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Player.GetComponent<Collider>().enabled = false;
        UIManager.instance.JoystickBack.SetActive(false);
        rullet.SetActive(false);
        // The start panel is reused as a dark backdrop, faded in from clear to 0.8 alpha.
        StartPanel.GetComponent<Image>().color = Color.clear;
        StartPanel.SetActive(true);
        StartPanel.GetComponent<Image>().DOFade(0.8f, 0.5f);
        boxOpenAdBtn.gameObject.SetActive(false);
        boxOpenBtn.gameObject.SetActive(false);
        // 박스 이미지 초기화
        for (int i=0; i<boxButton.Length;i++)
        {
            boxButton[i].image.sprite = boxNormalSprite;
            // Each box wobbles in an endless loop until it is opened; BoxClick and OpenBoxEffect
            // stop it with DOKill.
            boxButton[i].transform.DOPunchRotation(Vector3.one * 2f, 4f, 10, 1f).SetLoops(-1);
        }
        //박스 돈 생성
        MakeBoxMoneyRand();
        // 박스 돈 텍스트 초기화
        int sum = 0;
        for (int i = 0; i < boxMoney.Length; i++)
        {
            sum += boxMoney[i];
        }
        // The header shows the sum of all nine amounts.
        goldTxt.text = "总共 "+sum.ToString()+"金币, 9 宝箱";
        //박스 패널 출력
        boxPanel.transform.localScale = Vector3.zero;
        boxPanel.SetActive(true);
        // The panel pops in after a 1 s delay, once the celebration has started.
        boxPanel.transform.DOScale(1f, 0.2f).SetDelay(1f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 박스 안에 들어가는 돈 설정
    /// </summary>
    void MakeBoxMoneyRand()
    {
        // Splits money_int into nine shares of 180, 36, 21, 18, 15, 12, 9, 6 and 3 percent, 300
        // percent in all, each cut by integer division. For money_int 50 this gives 90, 18, 10, 9,
        // 7, 6, 4, 3 and 1, 148 in total. A Fisher–Yates shuffle then scatters the shares over the
        // boxes.
        int[] rand = new int[9];
        rand[0] = 180*money_int/ 100;
        rand[1] = 36 * money_int / 100;
        rand[2] = 21 * money_int / 100;
        rand[3] = 18 * money_int / 100;
        rand[4] = 15 * money_int / 100;
        rand[5] = 12 * money_int / 100;
        rand[6] = 9 * money_int / 100;
        rand[7] = 6 * money_int / 100;
        rand[8] = 3 * money_int / 100;
        for (int i = 0; i < rand.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so slot i swaps with a slot from i
            // to 8 and every order is equally likely.
            int randNum = UnityEngine.Random.Range(i, 9);
            int temp = rand[i];
            rand[i] = rand[randNum];
            rand[randNum] = temp;
        }

        // Copies one amount per box button and marks each box closed, so boxButton and boxGoldTxt
        // can have at most nine entries.
        for (int i = 0; i < boxButton.Length; i++)
        {
            boxMoney[i] = rand[i];
            boxGoldTxt[i].text = boxMoney[i].ToString();
            isBoxOpen[i] = false;
        }
    }

    /// <summary>
    /// Free opening stops at three boxes. The box is marked open and counted at once, but its money
    /// is added and saved only when the 0.2 s grow tween ends. The third click reveals the two
    /// buttons for opening the rest through an ad or moving on.
    /// </summary>
    public void BoxClick(int index)
    {
        if (openBoxCount >= 3) return;
        MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        SoundManager.instance.Play(2);
        isBoxOpen[index] = true;
        openBoxCount++;
        if(openBoxCount>=3)
        {
            boxOpenAdBtn.transform.localScale = Vector3.zero;
            boxOpenBtn.transform.localScale = Vector3.zero;
            boxOpenAdBtn.gameObject.SetActive(true);
            boxOpenBtn.gameObject.SetActive(true);
            boxOpenAdBtn.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
            boxOpenBtn.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        }
        // Disabling the button stops the same box from being clicked and counted twice.
        boxButton[index].interactable = false;
        boxButton[index].transform.DOScale(1.5f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            // Turning the effect off and on again restarts it even if it was still playing.
            boxOpenEffect[index].SetActive(false);
            boxOpenEffect[index].SetActive(true);
            boxButton[index].image.sprite = boxOpenSprite;
            boxButton[index].transform.DOScale(1f, 0.2f).OnComplete(delegate ()
            {
                boxButton[index].transform.DOKill();
                boxButton[index].transform.DORewind();
            });
            // The amount label starts 30 units right of the box and rises to y = 70 over 1 s.
            boxGoldTxt[index].rectTransform.localPosition = Vector3.right*30f;
            boxGoldTxt[index].gameObject.SetActive(true);
            boxGoldTxt[index].rectTransform.DOLocalMoveY(70f, 1f);
            DataManager.instance.Money += boxMoney[index];
            DataManager.instance.SaveMoney();
        });
    }
    /// <summary>
    /// 광고 보상받기를 누르면 이 함수 호출
    /// </summary>
    private void OpenAllBox()
    {
        // Opens every box still closed with the same animation and payout as BoxClick, but without
        // the sound, vibration or open count.
        for(int i= 0; i < boxButton.Length;i++)
        {
            if(!isBoxOpen[i])
            {
                boxButton[i].interactable = false;
                OpenBoxEffect(i);
            }
        }
    }

    private void OpenBoxEffect(int index)
    {
        boxButton[index].transform.DOScale(1.5f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            boxOpenEffect[index].SetActive(false);
            boxOpenEffect[index].SetActive(true);
            boxButton[index].image.sprite = boxOpenSprite;
            boxButton[index].transform.DOScale(1f, 0.2f).OnComplete(delegate ()
            {
                boxButton[index].transform.DOKill();
                boxButton[index].transform.DORewind();
            });
            boxGoldTxt[index].rectTransform.localPosition = Vector3.right * 30f;
            boxGoldTxt[index].gameObject.SetActive(true);
            boxGoldTxt[index].rectTransform.DOLocalMoveY(70f, 1f);
            DataManager.instance.Money += boxMoney[index];
            DataManager.instance.SaveMoney();
        });
    }


    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    ///
    /// 광고 보상받기
    /// </summary>
    public void BoxOpenAD()
    {
        // Both buttons stay locked while the ad is pending. The reward kind is stored on
        // AdsManager before the video is requested, and when no video is ready the reward is
        // granted at once through ADBoxGet.
        boxOpenAdBtn.interactable = false;
        boxOpenBtn.interactable = false;
        AdsManager.instance.RewardIndex = AdsManager.Reward.BoxMoney;
        if (Zaldetro.Api.ZaldetroAdvert.VideoIsReady())
        {
            Zaldetro.Api.ZaldetroAdvert.ShowRewardVideo("all_box");
        }
        else
        {
            ADBoxGet();
        }
    }
    /// <summary>
    /// 광고 보상받기
    /// </summary>
    public void ADBoxGet()
    {
        // Opens the remaining boxes; BoxOpenADCor then waits 2.5 s so their animations can finish
        // before the box panel closes and the win panel opens.
        OpenAllBox();
        StartCoroutine(BoxOpenADCor());
    }

    IEnumerator BoxOpenADCor()
    {
        yield return new WaitForSeconds(2.5f);
        boxPanel.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            boxPanel.SetActive(false);
        });
        WinpanelFunc();
    }
    /// <summary>
    /// 광고 보상받기 실패
    /// </summary>
    public void ADBoxFail()
    {
        // The box buttons come back after a 3 s scaled wait.
        StartCoroutine(ADBoxFailCor());
    }
    /// <summary>
    /// 광고 보상받기 실패
    /// </summary>
    IEnumerator ADBoxFailCor()
    {
        yield return new WaitForSeconds(3f);
        boxOpenAdBtn.interactable = true;
        boxOpenBtn.interactable = true;
    }

    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// Show result
    /// </summary>

    public void BoxOpen()
    {
        // Leaves the unopened boxes closed with their money unpaid and moves on to the win panel.
        boxOpenAdBtn.interactable = false;
        boxOpenBtn.interactable = false;
        
        boxPanel.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate ()
         {
             boxPanel.SetActive(false);
         });
        WinpanelFunc();
    }

    /// <summary>
    /// Once the backdrop darkens to 0.9, it shows the run earnings and three times that amount. The
    /// ad bonus in StageMoneyADGet pays money_int times 2 on top of money already banked, so the
    /// tripled figure matches: 120 earned shows 360 and the ad adds 240. The three stars then grow,
    /// turn and brighten at 0, 0.5 and 1 s, each lighting its effect when done.
    /// </summary>
    void WinpanelFunc()
    {
        StartPanel.GetComponent<Image>().DOFade(0.9f, 0.5f).OnComplete(delegate ()
        {
            _camera.transform.DORotate(Vector3.right * 44f, 0.2f);
            BossClearObj.transform.localScale = Vector3.zero;
            BossClearObj.SetActive(true);
            BossClearObj.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
            moneyTxt.text = money_int.ToString();
            moenyMoreTxt.text = (money_int * 3).ToString();
            WinPanel.transform.localScale = Vector3.zero;
            WinPanel.SetActive(true);
            for(int i=0; i<StartsEffect.Length;i++)
            {
                StartsEffect[i].SetActive(false);
            }
            Stars[0].color = Color.clear;
            Stars[1].color = Color.clear;
            Stars[2].color = Color.clear;
            Stars[0].transform.localScale = Vector3.zero;
            Stars[1].transform.localScale = Vector3.zero;
            Stars[2].transform.localScale = Vector3.zero;
            WinPanel.transform.DOScale(1f, 0.2f).OnComplete(
            delegate ()
            {
                Stars[0].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                Stars[1].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                Stars[2].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                Stars[0].DOColor(Color.white, 0.5f);
                Stars[0].transform.DORotate(Vector3.zero, 0.5f);
                Stars[0].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(
                   delegate ()
                   {
                       StartsEffect[0].SetActive(true);
                   });
                Stars[1].DOColor(Color.white, 0.5f).SetDelay(0.5f);
                Stars[1].transform.DORotate(Vector3.zero, 0.5f).SetDelay(0.5f);
                Stars[1].transform.DOScale(1f, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(
                   delegate ()
                   {
                       StartsEffect[1].SetActive(true);
                   });
                Stars[2].DOColor(Color.white, 0.5f).SetDelay(1f);
                Stars[2].transform.DORotate(Vector3.zero, 0.5f).SetDelay(1f);
                Stars[2].transform.DOScale(1f, 0.5f).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(
                   delegate ()
                   {
                       StartsEffect[2].SetActive(true);
                   });

                // The next buttons are enabled as soon as the panel has scaled in, before the star
                // animation ends.
                WinNextBtn.interactable = true;
                WinNextADBtn.interactable = true;
            });
        });


    }
    /// <summary>
    /// 승리 하기 위해 이 코드를 호출
    /// </summary>
    public void Win()
    {
        SetWin();
    }
    /// <summary>
    /// 패배 하기 위해 이 코드를 호출
    /// </summary>
    public void Lose()
    {
        SetLose();
    }
    /// <summary>
    /// 플레이어 사망 시 그림자 끄기 버프 꺼주기
    /// </summary>
    public void PlayerDeadEffectOff()
    {
        // Hides the dragon and sword buff effects; the shield effects and the counters behind
        // these buffs are left unchanged.
        for(int i=0; i<dragonEffect.Length;i++)
        {
            dragonEffect[i].SetActive(false);
        }
        for(int i=0; i < buffSword.Length;i++)
        {
            buffSword[i].SetActive(false);
        }
    }
    /// <summary>
    /// SetUpdate(true) lets the panel animate whatever Time.timeScale is.
    /// </summary>
    public void RevivePanelOn()
    {
        revivePanel.transform.localScale = Vector3.zero;
        revivePanel.SetActive(true);
        revivePanel.transform.DOScale(1f, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// Btn OnClick으로 연결되어져 있음
    /// 
    /// 광고 시청 버튼
    /// </summary>
    public void ReviveBtnClick()
    {
        // Same ad pattern as BoxOpenAD with the Revive reward; without a ready video the player
        // revives at once.
        reviveOKBtn.GetComponent<Button>().interactable = false;
        reviveNoBtn.GetComponent<Button>().interactable = false;
        AdsManager.instance.RewardIndex = AdsManager.Reward.Revive;
        if (Zaldetro.Api.ZaldetroAdvert.VideoIsReady())
        {
            Zaldetro.Api.ZaldetroAdvert.ShowRewardVideo("fail_continue");
        }
        else
        {
            ReviveGetReward();
        }
    }
    /// <summary>
    /// 광고 보상
    /// </summary>
    public void ReviveGetReward()
    {
        // Only after the panel has shrunk away does time resume, movement come back and
        // PlayerRevive run.
        revivePanel.transform.DOScale(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            Time.timeScale = 1f;
            PlayerMove.instance.enabled = true;
            PlayerMove.instance.PlayerRevive();
            revivePanel.SetActive(false);
        });
    }
    /// <summary>
    /// 광고 보상 실패
    /// </summary>
    public void ReviveFail()
    {
        StartCoroutine(ReviveFailCor());
    }
    /// <summary>
    /// 광고 보상 실패
    /// </summary>
    IEnumerator ReviveFailCor()
    {
        // Real-time wait, so the buttons come back after 3 s whatever Time.timeScale is.
        yield return new WaitForSecondsRealtime(3f);
        reviveOKBtn.GetComponent<Button>().interactable = true;
        reviveNoBtn.GetComponent<Button>().interactable = true;
    }
    /// <summary>
    /// Btn OnClick으로 연결되어져 있음
    /// 
    /// 거절 버튼
    /// </summary>

    public void ReviveNoBtnClick()
    {
        // Resets Time.timeScale to 1 before PlayerDead runs.
        reviveOKBtn.GetComponent<Button>().interactable = false;
        reviveNoBtn.GetComponent<Button>().interactable = false;
        revivePanel.transform.DOScale(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            Time.timeScale = 1f;
            PlayerMove.instance.PlayerDead();
        });
    }
    /// <summary>
    /// 현재 스테이지가 끝나면 다음 스테이지로 진행 시 씬 리메이크 없이 리셋 가능하게 끔
    /// </summary>
    private void GotoNextStage()
    {
        StartCoroutine(GoToNextStageCor());
    }

    /// <summary>
    /// The player's HP is stored in DataManager.LastCurHP so NextStageReady can restore it in the
    /// next wave. The collider and obstacles are switched off for the celebration.
    /// </summary>
    IEnumerator GoToNextStageCor()
    {
        DataManager.instance.LastCurHP = Player.GetComponent<PlayerMove>().CurHP;
        Player.GetComponent<Collider>().enabled = false;
        ObstacleOnOff(false);
        yield return new WaitForSeconds(1f);
        CelebrateEffect.SetActive(false);
        _camera.DOFieldOfView(20f, 0.5f).OnComplete(delegate () {
            CelebrateEffect.SetActive(true);
        });
        _camera.GetComponent<CameraMove>().Outline.enabled = false;
        Player.GetComponent<PlayerMove>().ChangeAnimator(5);
        Player.GetComponent<PlayerMove>().enabled = false;
        Player.GetComponent<PlayerMove>().EndInit();
        Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        UIManager.instance.JoystickBack.SetActive(false);
        StartPanel.SetActive(true);
        // StageSmallIndex 2 is the last enemy wave, so the boss warning is shown here over a
        // darker backdrop.
        if (StageSmallIndex >= 2)
        {
            StartPanel.GetComponent<Image>().DOFade(0.9f, 0.2f);
            BossAppearWarn();
        }
        yield return new WaitForSeconds(2f);
        StartPanel.GetComponent<Image>().DOFade(0.8f, 0.5f).OnComplete(delegate ()
        {
            // Before the boss, the map's own obstacles are removed. Between normal waves a new
            // random layout is drawn, and Random.Range excludes the upper bound so any index of
            // lv_Obstalce can come up.
            if(StageSmallIndex>=2)
            {
                BossAppearWarnOff();
                mapObj.GetComponent<MapObstacle>().MapObstacleOff();
            }
            else
            {
                mapObj.GetComponent<MapObstacle>().MakeObstacle(UnityEngine.Random.Range(0, mapObj.GetComponent<MapObstacle>().lv_Obstalce.Length));
            }
            
            // Between normal waves no button is pressed; ClickNextStage is called directly from
            // here.
            ClickNextStage();
        });
    }

    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// 광고 보상 후 리셋
    /// </summary>
    public void ClickNextStageAD()
    {
        // Locks both win buttons and stores the MoneyMoney reward kind; without a ready video
        // StageMoneyADGet pays at once.
        WinNextBtn.interactable = false;
        WinNextADBtn.interactable = false;
        AdsManager.instance.RewardIndex = AdsManager.Reward.MoneyMoney;
        if (Zaldetro.Api.ZaldetroAdvert.VideoIsReady())
        {
            Zaldetro.Api.ZaldetroAdvert.ShowRewardVideo("triple_money");
        }
        else
        {
            StageMoneyADGet();
        }
    }
    /// <summary>
    /// Adds money_int times 2, then closes the panels like ClickNextStage and either loads the
    /// Lobby after a boss or starts the next sub-stage.
    /// </summary>
    public void StageMoneyADGet()
    {
        moneyEffect.SetActive(false);
        moneyEffect.SetActive(true);
        DataManager.instance.Money += money_int * 2;
        DataManager.instance.SaveMoney();
        WinPanel.transform.DOScale(0f, 0.2f).OnComplete(delegate ()
        {
            WinPanel.SetActive(false);
        });
        StageClearObj.transform.DOScale(0f, 0.2f).OnComplete(delegate () {
            StageClearObj.SetActive(false);
            if (IsBoss)
            {
                // 로비 씬으로
                // The scene loads in the background but only activates once the black fade has
                // finished.
                AsyncOperation oper = SceneManager.LoadSceneAsync("Lobby");
                oper.allowSceneActivation = false;
                blackPanel.DOFade(1f, 1f).OnComplete(delegate ()
                {
                    oper.allowSceneActivation = true;
                });
            }
            else
            {
                StartCoroutine(ClickNextStageCor());
            }
        });
    }

    public void StageMoneyADFail()
    {
        StartCoroutine(StageMoneyADFailCor());
    }
    /// <summary>
    /// Re-enables both win buttons after 3 s of scaled time.
    /// </summary>
    IEnumerator StageMoneyADFailCor()
    {
        yield return new WaitForSeconds(3f);
            WinNextBtn.interactable = true;
            WinNextADBtn.interactable = true;
    }

    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// 바로 리셋
    /// </summary>
    public void ClickNextStage()
    {
        // Money is saved at once, while the panels are still shrinking; the IsBoss branch runs
        // later in the tween callback.
        WinNextBtn.interactable = false;
        WinNextADBtn.interactable = false;
        WinPanel.transform.DOScale(0f, 0.2f).OnComplete(delegate ()
        {
            WinPanel.SetActive(false);
        });
        StageClearObj.transform.DOScale(0f, 0.2f).OnComplete(delegate () {
            StageClearObj.SetActive(false);
            if (IsBoss)
            {
                // 로비 씬으로
                AsyncOperation oper = SceneManager.LoadSceneAsync("Lobby");
                oper.allowSceneActivation = false;
                blackPanel.DOFade(1f, 1f).OnComplete(delegate ()
                {
                    oper.allowSceneActivation = true;
                });
            }
            else
            {
                StartCoroutine(ClickNextStageCor());
            }
        });
        DataManager.instance.SaveMoney();
        
    }

    /// <summary>
    /// The paper is reset to full scale because NextStageReady shrank it to 0, and it is moved off
    /// screen to slide in again. StageSmallIndex is raised before any text or image uses it.
    /// </summary>
    IEnumerator ClickNextStageCor()
    {
        Paper.transform.localScale = Vector3.one;
        Paper.GetComponent<RectTransform>().anchoredPosition = Vector3.right * 2000f;
        StageSmallIndex++;
        WinStageTxt.text = "关卡 " + (DataManager.instance.StageIndex + 1).ToString();
        StageTxt.text = "关卡 " + (DataManager.instance.StageIndex + 1).ToString();
        StagenumTxt.text = (DataManager.instance.StageIndex + 1).ToString() + "-" + (StageSmallIndex + 1).ToString();
        stage_txt.text = (DataManager.instance.StageIndex + 1).ToString() + "-" + (StageSmallIndex + 1).ToString();
        Paper.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.5f).SetEase(Ease.OutBack)
            .OnComplete(delegate ()
            {
                // Stamps the sub-stage just finished: its image starts ten times larger and clear,
                // then settles to normal size and white in 0.5 s. The line then fills to 0.25 +
                // 0.25 times StageSmallIndex, e.g. 0.5 after the first wave and 1.0 before the
                // boss.
                StageCompleteImage[StageSmallIndex - 1].transform.localScale = Vector3.one * 10f;
                StageCompleteImage[StageSmallIndex - 1].GetComponent<Image>().color = Color.clear;
                StageCompleteImage[StageSmallIndex - 1].SetActive(true);
                StageCompleteImage[StageSmallIndex - 1].transform.DOScale(1f, 0.5f);
                StageCompleteImage[StageSmallIndex - 1].GetComponent<Image>().DOColor(Color.white, 0.5f);
                StageLine.DOFillAmount(0.25f + StageSmallIndex * 0.25f, 1f).SetDelay(1f);
                // Stops the previous icon's pulse and starts the new icon pulsing 2 s later.
                StageImage[StageSmallIndex - 1].transform.DORewind();
                StageImage[StageSmallIndex - 1].transform.DOKill();
                StageImage[StageSmallIndex].transform.DOScale(Vector3.one * 1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(2f);
            });
        // Rerolls the roulette for the coming sub-stage; BuffPanelOn also brings the spin buttons
        // in.
        BuffPanelOn();
        // At sub-stage 3 the boss round starts. The buttons just shown are hidden while the boss
        // image appears, BuffButtonOnOff brings them back after 1 s, and another 2 s pass before
        // the collider returns.
        if (StageSmallIndex >= 3)
        {
            IsBoss = true;
            for (int i = 0; i < buffButton.Length; i++)
            {
                buffButton[i].SetActive(false);
            }
            BossImage.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        if (StageSmallIndex >= 3)
        {
            BuffButtonOnOff();
            yield return new WaitForSeconds(2f);
        }
        Player.GetComponent<Collider>().enabled = true;
    }



    /// <summary>
    /// Places the player at (0, 1, 0), or at (0, 1, -10) facing -90 degrees for the boss. The boss
    /// prefab is picked by StageIndex modulo BossPrefab.Length, e.g. StageIndex 7 with three
    /// prefabs gives prefab 1. The backdrop fade uses SetUpdate(true), so it runs whatever
    /// Time.timeScale is.
    /// </summary>
    private void NextStageReady()
    {
        if (IsBoss)
        {
            Player.transform.position = Vector3.up + Vector3.back * 10f;
            Player.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        }
        else
        {
            Player.transform.position = Vector3.up;
        }
        if(IsBoss)
        {
            BossSpawn(DataManager.instance.StageIndex % BossPrefab.Length);
            BgmManager.instance.Play(2);
            BossWarning.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate ()
            {
                BossWarning.SetActive(false);
            });
        }
        Paper.transform.DOScale(0f, 0.2f).SetUpdate(true);
        StartPanel.GetComponent<Image>().DOFade(0f, 0.5f).SetUpdate(true).OnComplete(delegate ()
        {
            _camera.GetComponent<CameraMove>().Outline.enabled = true;
            Player.GetComponent<PlayerMove>().enabled = true;
            Player.GetComponent<PlayerMove>().ChangeAnimator(0);
            // HP comes back from LastCurHP, which GoToNextStageCor saved and GetBuff may have
            // raised since.
            Player.GetComponent<PlayerMove>().CurHP = DataManager.instance.LastCurHP;
            Player.GetComponent<PlayerMove>().ChangeHPBarImage();
            StartPanel.SetActive(false);
            ObstacleOnOff(true);
            ObstacleRandPos();
            if (!IsBoss)
            {
              // Pre-increment gives each later wave one more enemy than the one before; boss waves
              // spawn no regular enemies.
              EnemyBulletSpawnManage(++_enemyNum);
            }
            // Starts the Ready/Go sequence, which holds time at 0 until it ends.
            GameStartTimeBack();
        });
        _camera.transform.DORotate(Vector3.right * 45f, 0.2f);
        _camera.DOFieldOfView(30, 0.5f);
    }


    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// 패배 후 광고 보상 리셋
    /// </summary>
    public void ClickLoseAD()
    {
        // Same ad pattern with the LoseMoney reward; without a ready video GetLoseADReward pays at
        // once.
        loseNextBtn.interactable = false;
        loseNextADBtn.interactable = false;
        AdsManager.instance.RewardIndex = AdsManager.Reward.LoseMoney;
        if (Zaldetro.Api.ZaldetroAdvert.VideoIsReady())
        {
            Zaldetro.Api.ZaldetroAdvert.ShowRewardVideo("");
        }
        else
        {
            GetLoseADReward();
        }
    }

    /// <summary>
    /// Pays money_int times 2 before Lose returns to the Lobby. The lose paper tween uses
    /// SetUpdate(true), so it plays whatever Time.timeScale is.
    /// </summary>
    public void GetLoseADReward()
    {
        moneyEffect.SetActive(false);
        moneyEffect.SetActive(true);
        DataManager.instance.Money += money_int * 2;
        DataManager.instance.SaveMoney();
        LosePaper.transform.DOScale(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            LosePaper.SetActive(false);
            Lose();
        });
    }

    /// <summary>
    /// 광고 보상 실패
    /// </summary>
    public void ClickLoseADFail()
    {
        StartCoroutine(ClickLoseADFailCor());
    }
    /// <summary>
    /// 광고 보상 실패
    /// </summary>
    IEnumerator ClickLoseADFailCor()
    {
        yield return new WaitForSeconds(3f);
        loseNextBtn.interactable = true;
        loseNextADBtn.interactable = true;
    }

    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// 바로 리셋
    /// </summary>
    public void ClickLose()
    {
        // Leaves for the Lobby without the bonus, once the lose paper has shrunk.
        loseNextBtn.interactable = false;
        loseNextADBtn.interactable = false;
        LosePaper.transform.DOScale(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            LosePaper.SetActive(false);
            Lose();
        });
    }

    /// <summary>
    /// 게임이 시작되거나 다음 스테이지로 넘어 갈 시 몬스터 적당히 때리면 시간이 감소되며 적들 UI 등장하는 연출 코드
    /// </summary>
    void GameStartTimeBack()
    {
        StartCoroutine(TimeBackCor());
    }

    /// <summary>
    /// Resets the joystick to its home spot and makes it translucent. Time.timeScale 0 freezes play
    /// during Ready/Go, so every tween here uses SetUpdate(true) and every wait is real time, since
    /// scaled waits would not advance. When smoothed FPS is below 45, the occlusion effect is
    /// switched off first.
    /// </summary>
    IEnumerator TimeBackCor()
    {
        UIManager.instance.JoystickBack.GetComponent<RectTransform>().anchoredPosition = Vector2.up*450f;
        UIManager.instance.Joystick.transform.localPosition = Vector3.zero;
        UIManager.instance.Joystick.GetComponent<Image>().color = new Color(1f,1f,1f,0.3f);
        UIManager.instance.JoystickBack.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
        UIManager.instance.JoystickBack.SetActive(true);
        if (fps < 45f)
        {
            AmplifyOptimize();
        }
        Time.timeScale = 0f;
        _camera.GetComponent<CameraMove>().CameraOriView();
        _camera.GetComponent<CameraMove>().Outline.enabled = true;
        Player.GetComponent<PlayerMove>().enabled = true;
        ReadyFightBack.SetActive(true);
        ReadyTxt[0].GetComponent<Image>().color = ReadytxtColor;
        ReadyTxt[1].GetComponent<Image>().color = ReadytxtColor;
        ReadyTxt[0].anchoredPosition = Vector2.left * 1000f;
        ReadyTxt[1].anchoredPosition = Vector2.right * 1000f;
        ReadyTxt[0].gameObject.SetActive(true);
        ReadyTxt[1].gameObject.SetActive(true);
        ReadyTxt[0].DOAnchorPosX(0f, 1f).SetUpdate(true);
        // After both halves meet, the right half turns white and moves to (-15, 15), then both
        // give a short punch.
        ReadyTxt[1].DOAnchorPosX(0f, 1f).SetUpdate(true).OnComplete(delegate ()
        {
            ReadyEffect.SetActive(true);
            ReadyTxt[1].GetComponent<Image>().color = Color.white;
            ReadyTxt[1].DOAnchorPos(Vector2.left * 15f + Vector2.up * 15f, 0.3f).SetUpdate(true).OnComplete(delegate ()
            {
                ReadyTxt[0].transform.DOPunchScale(Vector3.one * 0.2f, 0.2f, 10, 1f).SetUpdate(true);
                ReadyTxt[1].transform.DOPunchScale(Vector3.one * 0.2f, 0.2f, 10, 1f).SetUpdate(true);
            });
        });
        yield return new WaitForSecondsRealtime(2f);
        ReadyTxt[0].GetComponent<Image>().DOFade(0f, 0.5f).SetUpdate(true);
        ReadyTxt[1].GetComponent<Image>().DOFade(0f, 0.5f).SetUpdate(true);
        // At the boss sub-stage Gotxt is replaced by the boss text, and the field keeps that
        // reference for the rest of the scene.
        if (StageSmallIndex >= 3)
        {
            Gotxt = bossFightTxt;
        }
        Gotxt.transform.localScale = Vector3.one *10f;
        Gotxt.GetComponent<Image>().color = Color.clear;
        Gotxt.gameObject.SetActive(true);
        Gotxt.transform.DOScale(1f, 0.5f).SetUpdate(true).OnComplete(delegate ()
        {
            GoEffect.SetActive(true);
        });
        Gotxt.GetComponent<Image>().DOColor(Color.white, 0.5f).SetUpdate(true).OnComplete(delegate () {
            Gotxt.transform.DOPunchScale(Vector3.one * 0.4f, 0.2f, 10, 1f).SetUpdate(true);
        });
        yield return new WaitForSecondsRealtime(1f);
        Gotxt.GetComponent<Image>().DOFade(0f, 0.5f).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.5f);
        ReadyTxt[0].gameObject.SetActive(false); 
        ReadyTxt[1].gameObject.SetActive(false); 
        Gotxt.gameObject.SetActive(false);
        ReadyEffect.SetActive(false);
        GoEffect.SetActive(false);
        ReadyFightBack.SetActive(false);

        // While TutoCount is below 3, the tutorial panel appears and time stays at 0 until
        // TutoClick, with the raised count saved each time. Otherwise play resumes here.
        if (DataManager.instance.TutoCount < 3)
        {
            tutorialPanel.transform.localScale = Vector3.one;
            tutorialPanel.GetComponent<Image>().raycastTarget = true;
            tutorialPanel.SetActive(true);
            DataManager.instance.TutoCount++;
            DataManager.instance.SaveTuto();
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    /// <summary>
    /// 현재 mapObj에 찍혖져있는 Index를 토대로 광원의 방향과 색을 세팅한다.
    /// </summary>
    /// <param name="Stage_Index"></param>
    void LightSetting(int Stage_Index)
    {
        // Picks the lighting by StageIndex modulo the number of maps, e.g. StageIndex 3 with two
        // maps uses set 1. Slots 0 and 1 are written unconditionally, so at least two map objects
        // are needed, and for an index above 1 no case matches and the light stays as it was.
        int index = Stage_Index % mapManager.MapObjs.Length;
        Color[] colors = new Color[mapManager.MapObjs.Length];
        colors[0] = new Color(219f / 255f, 190f / 255f, 146f / 255f);
        colors[1] = new Color(135f / 255f, 43f / 255f, 40f / 255f);
        Vector3[] eulers = new Vector3[mapManager.MapObjs.Length];
        eulers[0] = new Vector3(50f , -135f , 0f);
        eulers[1] = new Vector3(135f, 250f, 0f);
        switch(index)
        {
            case 0:
                RenderSettings.ambientLight = colors[0];
                MainLight.GetComponent<Light>().intensity = 1.2f;
                MainLight.transform.rotation = Quaternion.Euler(eulers[0]);
                break;
            case 1:
                RenderSettings.ambientLight = colors[1];
                MainLight.GetComponent<Light>().intensity = 1.2f;
                MainLight.transform.rotation = Quaternion.Euler(eulers[1]);
                break;
        }
    }

    /// <summary>
    /// Caches the main camera, which later methods use, and keeps the outline and player control
    /// off until the intro finishes. The player is moved 6 units down so StartInit can raise it to
    /// y = 1.
    /// </summary>
    public void GameInit()
    {
        _camera = Camera.main;
        LightSetting(DataManager.instance.StageIndex);
        ComboInt = 0;
        _camera.GetComponent<CameraMove>().Outline.enabled = false;
        Player.GetComponent<PlayerMove>().enabled = false;
        MakeBullets();
        mapObj = mapManager.MapInitSetting();
        mapObj.GetComponent<MapObstacle>().MakeObstacle(UnityEngine.Random.Range(0, mapObj.GetComponent<MapObstacle>().lv_Obstalce.Length));
        Player.transform.position += Vector3.down * 6f;
        ReadytxtColor = ReadyTxt[0].GetComponent<Image>().color;
    }
    /// <summary>
    /// 게임이 시작되면 한번 호출되는 코드
    /// </summary>
    /// <returns></returns>
    IEnumerator GameInitCor()
    {
        // The first wave has StageIndex / 4 + 5 enemies in integer maths, clamped to 5 to 40, e.g.
        // 5 at StageIndex 3, 7 at 10 and 40 from 140. Obstacles are created only here. TimeBackCor
        // sets Time.timeScale to 0 before this coroutine resumes, so the 0.1 s scaled wait ends
        // only after Ready/Go, or the tutorial, is over.
        yield return new WaitForSeconds(0.5f);
        _enemyNum = Mathf.Clamp(DataManager.instance.StageIndex / 4 + 5,5,40);
        EnemyBulletSpawnManage(_enemyNum);
        ObstacleSpawn();
        ObstacleRandPos();
        GameStartTimeBack();
        yield return new WaitForSeconds(0.1f);
        _camera.GetComponent<CameraMove>().Outline.enabled = true;
        Player.GetComponent<PlayerMove>().enabled = true;
    }

    #region EnemyBullet Settings
    /// <summary>
    /// Enemies left in the current wave; EnemyBulletSpawnManage sets it and EnemyOneDead counts it
    /// down.
    /// </summary>
    public int EnemyCount;
    #region Make Bullet and Spawn Enemy
    /// <summary>
    /// Bullet 이미 만들어놓고 큐기법을 통해 몇백개의 총알 사용 - new 키워드나 Destroy, Instantiate 를 사용하지 않는데 망할 유니티 ㅆㅂ
    /// </summary>
    private void MakeBullets()
    {
        // Creates every bullet up front, Num_Bullet per prefab type under BulletParent, all
        // inactive. Cursors start at 0, so the first BulletMake for a type returns slot 1.
        BulletsTemp = new GameObject[Bullets.Length][];
        BulletIndex = new int[Bullets.Length];
        for (int i=0; i<BulletIndex.Length;i++)
        {
            BulletsTemp[i] = new GameObject[Num_Bullet];
            BulletIndex[i] = 0;
            for (int j = 0; j < Num_Bullet; j++)
            {
                BulletsTemp[i][j] = Instantiate(Bullets[i], BulletParent.transform);
                BulletsTemp[i][j].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Advances the type's cursor and scans at most Num_Bullet slots in a circle for an inactive
    /// bullet, returning it still inactive for the caller to set up; a cursor at 99 moves to 0
    /// first. If all are active, the scan ends where it began and that in-use bullet is returned.
    /// </summary>
    public GameObject BulletMake(int index)
    {
        int count = 0;
        BulletIndex[index] = (BulletIndex[index] + 1) % Num_Bullet;
        while (count < Num_Bullet)
        {
            count++;
            if (!BulletsTemp[index][BulletIndex[index]].activeSelf)
            {
                return BulletsTemp[index][BulletIndex[index]];
            }
            else
            {
                BulletIndex[index] = (BulletIndex[index] + 1) % Num_Bullet;
            }
        }
        return BulletsTemp[index][BulletIndex[index]];
    }

    /// <summary>
    /// Map instance from mapManager.MapInitSetting in GameInit; its MapObstacle component swaps
    /// obstacle layouts between waves.
    /// </summary>
    GameObject mapObj;
    /// <summary>
    /// Gives each enemy its own HP bar under EnemyHPParent, linked both ways: the bar knows its
    /// enemy, and the AI knows its bar and cool-time image. EnemyOneDead later hides this bar.
    /// </summary>
    GameObject EnemySpawn(int index)
    {
        GameObject go = Instantiate(Enemys[index], EnemyParent.transform);
        GameObject tempHPBar = Instantiate(EnemyHPBarPrefab, EnemyHPParent.transform);
        tempHPBar.GetComponent<HPScript>().thisObject = go;
        go.GetComponent<AI>().HPBar = tempHPBar;
        go.GetComponent<AI>().CooltimeImage = tempHPBar.GetComponent<HPScript>().cooltimeImage;
        return go;
    }
    /// <summary>
    /// The old wave is deactivated, not destroyed, and the list cleared. Each new enemy gets a
    /// random spot with integer x in -30..29 and z in -45..44 at y = 1, redrawn until a 2.5-unit
    /// sphere there touches no collider.
    /// </summary>
    public void EnemyBulletSpawnManage(int Enemynum)
    {
        GameObject tempGo;
        Vector3 pos;
        int tempInt;
        for (int i = 0; i < EnemyList.Count; i++)
        {
            EnemyList[i].SetActive(false);
        }
        EnemyList.RemoveRange(0, EnemyList.Count);
        for (int i = 0; i < Enemynum; i++)
        {
            tempInt = SelectEnemy();
            tempGo = EnemySpawn(tempInt);
            pos.x = UnityEngine.Random.Range(-30, 30);
            pos.z = UnityEngine.Random.Range(-45, 45);
            pos.y = 1f;
            while(Physics.OverlapSphere(pos,2.5f).Length != 0)
            {
                pos.x = UnityEngine.Random.Range(-30, 30);
                pos.z = UnityEngine.Random.Range(-45, 45);
                pos.y = 1f;
            }
            
            tempGo.transform.position = pos;
            // Stats come from the CSV row of the chosen type, scaled by StageIndex s. HP and
            // Damage are multiplied by (s + 1), so 100 HP at s = 2 becomes 300. AttackBetweenTimer
            // is multiplied by 1 - s/(s + 20), which halves it at s = 20. AttackCoolTime loses
            // 0.05 s per stage and is clamped to 1..5, so 3 at s = 10 becomes 2.5.
            tempGo.GetComponent<AI>().MaxHP = float.Parse(DataManager.instance.MonsterCSV[tempInt]["MaxHP"].ToString()) * (DataManager.instance.StageIndex+1);
            tempGo.GetComponent<AI>().CurHP = tempGo.GetComponent<AI>().MaxHP;
            tempGo.GetComponent<AI>().AttackBetweenTimer = float.Parse(DataManager.instance.MonsterCSV[tempInt]["AttackBetweenTimer"].ToString())* (1f-(float)DataManager.instance.StageIndex/ (DataManager.instance.StageIndex+20));
            tempGo.GetComponent<AI>().AttackCoolTime = Mathf.Clamp(float.Parse(DataManager.instance.MonsterCSV[tempInt]["AttackCoolTime"].ToString()) - 0.05f * DataManager.instance.StageIndex, 1f, 5f);
            tempGo.GetComponent<AI>().Damage = float.Parse(DataManager.instance.MonsterCSV[tempInt]["Damage"].ToString()) * (DataManager.instance.StageIndex + 1);
            // This multiplies the value already on the prefab. StageIndex 0 with AttackLevel 0
            // (shown as level 1) gives 500 times that value.
            tempGo.GetComponent<AI>().Indurance = 100f * (DataManager.instance.StageIndex + 5) / (DataManager.instance.AttackLevel + 1) * tempGo.GetComponent<AI>().Indurance;
            // Prefab speed is multiplied by 0.5 + s/(s + 8): half at s = 0, unchanged at s = 8,
            // approaching 1.5 times.
            tempGo.GetComponent<AI>().MaxSpeed *= 0.5f+ (float)DataManager.instance.StageIndex / (DataManager.instance.StageIndex+8);
            EnemyList.Add(tempGo);
        }
        // EnemyCount is taken after spawning, and leftover bullets in BulletList are deactivated
        // and removed.
        EnemyCount = EnemyList.Count;
        for (int i = 0; i < BulletList.Count; i++)
        {
            BulletList[i].SetActive(false);
        }
        BulletList.RemoveRange(0, BulletList.Count);
    }

    /// <summary>
    /// Returns a monster value cast to int, used as both prefab and CSV index. At StageIndex 0 and
    /// 1 the roll covers 0 to 19 - StageSmallIndex: 0 gives the rare type, 1 to 3 the second type
    /// and the rest the common one. That is 1/20, 3/20 and 16/20 in the first wave and 1/18, 3/18
    /// and 14/18 in the third.
    /// </summary>
    private int SelectEnemy()
    {
        float rand = UnityEngine.Random.Range(0f,100f);
        int roll;
        monster tempMonster;
        if (DataManager.instance.StageIndex == 0)
        {
            roll = UnityEngine.Random.Range(0, 20-StageSmallIndex);
            if (roll == 0)
            {
                tempMonster = monster.ArcherFive;
            }
            else if (roll <=3)
            {
                tempMonster = monster.ArcherThreeSmall;
            }
            else
            {
                tempMonster = monster.ArcherNormal;
            }
            return (int)tempMonster;
        }
        else if (DataManager.instance.StageIndex == 1)
        {
            roll = UnityEngine.Random.Range(0, 20 - StageSmallIndex);
            if(roll == 0)
            {
                tempMonster = monster.MageRemain;
            }
            else if(roll <=3)
            {
                tempMonster = monster.MageFast;
            }
            else
            {
                tempMonster = monster.MageNormal;
            }
            return (int)tempMonster;
        }
        else if (DataManager.instance.StageIndex == 2)
        {
            // At StageIndex 2 and 3 about half the enemies are a basic archer or mage. The rest
            // split 1:2:2 over the knights or 1:1:2:2 over the spears.
            if (rand > 50f)
            {
                roll = UnityEngine.Random.Range(0, 5);
                if (roll == 0)
                { tempMonster = monster.KnightStraightCross; }
                else if (roll == 1 || roll == 2)
                { tempMonster = monster.KnightFan; }
                else
                { tempMonster = monster.KnightStraight; }
            }
            else
            { tempMonster = monster.ArcherNormal; }
            return (int)tempMonster;
        }
        else if (DataManager.instance.StageIndex == 3)
        {
            if (rand > 50f)
            {
                roll = UnityEngine.Random.Range(0, 6);
                if (roll == 0)
                {
                    tempMonster = monster.SpearWhirlChase;
                }
                else if (roll == 1)
                {
                    tempMonster = monster.SpearSmallChase;
                }
                else if (roll == 2 || roll == 3)
                {
                    tempMonster = monster.SpearSmall;
                }
                else
                {
                    tempMonster = monster.SpearWhirl;
                }
            }
            else
            {
                tempMonster = monster.MageNormal;
            }
            return (int)tempMonster;
        }
        else
        {
            // From StageIndex 4 on, every prefab in Enemys is equally likely.
            return UnityEngine.Random.Range(0, Enemys.Length);
        }
    }
    #endregion
    #endregion
    #region Obstacle
    /// <summary>
    /// 필드에 소환된 미끼들 배치하는 코드
    /// </summary>
    void ObstacleSpawn()
    {
        // Saws number StageIndex / 4 and crossbows (StageIndex - 2) / 4, both in integer division
        // clamped to 0..8. StageIndex 6 gives one of each and 3 gives none; C# truncates towards
        // zero, so -2 / 4 is 0.
        sawList.Clear();
        for(int i=0;i< Mathf.Clamp(DataManager.instance.StageIndex/4,0,8);i++)
        {
            GameObject tempGo = Instantiate(obstacles[0], obstaclesParent.transform);
            sawList.Add(tempGo);
        }
        crossbowList.Clear();
        for (int i = 0; i < Mathf.Clamp((DataManager.instance.StageIndex-2) / 4, 0, 8); i++)
        {
            GameObject tempGo = Instantiate(obstacles[1], obstaclesParent.transform);
            crossbowList.Add(tempGo);
        }
    }
    /// <summary>
    /// 필드에 소환된 미끼들을 배치하기 위해 방향 계산
    /// </summary>
    void ObstacleRandPos()
    {
        // Saws go to free spots at y = 0 with a 4-unit clearance, and crossbows at y = -2 with a
        // 2.5-unit clearance.
        Vector3 pos, vec;
        int vecInt=0;
        RaycastHit hit;
        Vector3[] vecArr = new Vector3[4];
        vecArr[0] = Vector3.forward;
        vecArr[1] = Vector3.right;
        vecArr[2] = Vector3.back;
        vecArr[3] = Vector3.left;
        float Maxdist = 0f;

        for (int i = 0; i < sawList.Count; i++)
        {
            pos.x = UnityEngine.Random.Range(-30, 30);
            pos.z = UnityEngine.Random.Range(-45, 45);
            pos.y = 0f;
            while (Physics.OverlapSphere(pos, 4f).Length != 0)
            {
                pos.x = UnityEngine.Random.Range(-30, 30);
                pos.z = UnityEngine.Random.Range(-45, 45);
                pos.y = 0f;
            }
            sawList[i].transform.position = pos;
        }
        for (int i = 0; i < crossbowList.Count; i++)
        {
            pos.x = UnityEngine.Random.Range(-30, 30);
            pos.z = UnityEngine.Random.Range(-45, 45);
            pos.y = -2f;
            while (Physics.OverlapSphere(pos, 2.5f).Length != 0)
            {
                pos.x = UnityEngine.Random.Range(-30, 30);
                pos.z = UnityEngine.Random.Range(-45, 45);
                pos.y = -2f;
            }
            Maxdist = 0f;
            vec = pos;
            vec.y = 1f;
            // From one unit above the crossbow, a ray is cast forward, right, back and left up to
            // 100 units against layer 9 only. The crossbow turns by 90 degrees times j towards the
            // direction whose hit object's transform is farthest. If no ray hits, vecInt keeps the
            // previous crossbow's value, or 0 for the first.
            for (int j =0; j<4; j++)
            {
                if (Physics.Raycast(vec,vecArr[j],out hit, 100f, 1<<9))
                {
                    if(Maxdist < Vector3.Distance(vec,hit.transform.position))
                    {
                        vecInt = j;
                        Maxdist = Vector3.Distance(vec, hit.transform.position);
                    }
                }
            }
            crossbowList[i].transform.position = pos;
            crossbowList[i].transform.rotation = Quaternion.Euler(Vector3.up * 90f * vecInt);
        }
    }

    /// <summary>
    /// Shows or hides every saw and crossbow made by ObstacleSpawn.
    /// </summary>
    void ObstacleOnOff(bool isOn)
    {
        for(int i=0; i<sawList.Count;i++)
        {
            sawList[i].SetActive(isOn);
        }
        for (int i = 0; i < crossbowList.Count; i++)
        {
            crossbowList[i].SetActive(isOn);
        }
    }
    #endregion


    void FrameCheck()
    {
        StartCoroutine(FrameCheckCor());
    }

    IEnumerator FrameCheckCor()
    {
        while(true)
        {
            // This is an exponential moving average of the frame time with weight 0.1. It uses
            // unscaled time, so it keeps measuring while timeScale is 0. TimeBackCor reads fps to
            // decide on AmplifyOptimize.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
            // fps is the inverse of the smoothed frame time, so steady 0.02 s frames settle near
            // 50. The loop has no exit and runs until the GameObject is deactivated or destroyed.
            fps = 1.0f / deltaTime;
            yield return null;
        }
    }

    #region Win Lose Next
    /// <summary>
    /// Controller UIComboCheck() 에서 이 코드를 호출
    /// </summary>
    public void UIComboTexting() 
    {
        // Each hit raises the count and restarts the look. Earlier tweens are rewound and killed,
        // so the fades start from full white and the previous fade's reset callback cannot fire.
        ComboInt++;
        ComboText.text = ComboInt.ToString();
        ComboEffect.SetActive(false);
        ComboText.transform.DORewind();
        ComboText.transform.DOKill();
        comboImage.DORestart();
        comboImage.DOKill();
        comboImage.color = Color.white;
        comboBack.DORestart();
        comboBack.DOKill();
        comboBack.color = Color.white;
        ComboText.transform.DOPunchScale(Vector3.one * 0.2f, 0.2f, 10, 1f);
        ComboText.DORewind();
        ComboText.DOKill();
        // When the fade ends without another hit, the counter resets.
        ComboText.DOFade(0f, ComboTimer).OnComplete(UIComboInit);
        comboBack.DOFade(0f, ComboTimer);
        comboImage.DOFade(0f, ComboTimer);
        ComboEffect.SetActive(true);
    }
    /// <summary>
    /// Clears the text and restores its alpha, which the fade left at 0.
    /// </summary>
    public void UIComboInit() 
    {
        ComboInt = 0;
        ComboText.text = "";
        ComboText.color = Color.white; 
    }
    /// <summary>
    /// Win() 에서 이 코드를 호출
    /// </summary>
    public void SetWin()
    {
        // Every cleared wave goes through GotoNextStage.
        GotoNextStage();
    }
    /// <summary>
    /// Lose() 에서 이 코드를 호출
    /// </summary>
    public void SetLose()
    {
        // Saves money, runs DataManager's game-over handling and resets Time.timeScale before
        // loading the Lobby scene directly.
        DataManager.instance.SaveMoney();
        DataManager.instance.GameLose();
        Time.timeScale = 1f;
        SceneManager.LoadScene("Lobby");
    }

    /// <summary>
    /// Shows the game-over text and the lose paper with this run's earnings and three times that
    /// amount, the same figures as the win panel.
    /// </summary>
    public void LosePanel()
    {
        DataManager.instance.SaveMoney();
        StartPanel.SetActive(true);
        GameoverTxt.GetComponent<Image>().color = Color.clear;
        GameoverObj.SetActive(true);
        GameoverTxt.GetComponent<Image>().DOColor(Color.white, 1f);
        LosePaper.transform.localScale = Vector3.zero;
        LosePaper.SetActive(true);
        LosePaper.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        loseTxt.text = money_int.ToString();
        loseStageTxt.text = "关卡 " + (DataManager.instance.StageIndex + 1).ToString();
        loseTripleTxt.text = (money_int * 3).ToString();
    }

    /// <summary>
    /// Locks the pressed button and the buff buttons, and loads the Lobby with activation held
    /// until the black fade ends, as in StageMoneyADGet. The black panel also starts catching
    /// raycasts, so nothing else can be pressed in the meantime.
    /// </summary>
    public void GoBacktoLobby()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
        for(int i =0; i < buffButton.Length;i++)
        {
            buffButton[i].GetComponent<Button>().interactable = false;
        }

        AsyncOperation oper = SceneManager.LoadSceneAsync("Lobby");
        oper.allowSceneActivation = false;
        DataManager.instance.SaveMoney();
        blackPanel.DOFade(1f, 1f).OnComplete(delegate ()
        {
            oper.allowSceneActivation = true;
        });
        blackPanel.raycastTarget = true;
    }
    #endregion


    #region Buff
    /// <summary>
    /// Fills each roulette slot with a buff kind. A slot is redrawn, with i-- undoing the loop
    /// step, when it would get the shield while the shield is active, a full heal at sub-stage 0 or
    /// at full HP, or a repeat of an earlier slot. Enough distinct allowed kinds must exist to fill
    /// every slot, or the loop cannot end.
    /// </summary>
    private void BuffPanelOn()
    {
        BuffButtonOnOff();
        buffIndex = new int[buffImage.Length];
        for (int i = 0; i < buffIndex.Length; i++)
        {
            buffIndex[i] = UnityEngine.Random.Range(0, buffSprite.Length);
            if (buffIndex[i] == 1 && buffShieldInt == 3)
            {
                i--;
            }
            else
            {
                if (buffIndex[i] == 4)
                {
                    if (StageSmallIndex == 0)
                    {
                        i--;
                        continue;
                    }
                    // The null check covers the case where no PlayerMove instance exists yet.
                    if (PlayerMove.instance != null && PlayerMove.instance.MaxHP == PlayerMove.instance.CurHP)
                    {
                        i--;
                        continue;
                    }
                }
                for (int j = 0; j < i; j++)
                {
                    if (buffIndex[j] == buffIndex[i])
                    {
                        i--;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < buffImage.Length; i++)
        {
            buffImage[i].sprite = buffSprite[buffIndex[i]];
        }
    }
    /// <summary>
    /// With no keys, buttons 1 and 2 pop in, and 2 is hidden again when no video is ready. With
    /// keys, the key count is shown and buttons 0 and 1 pop in.
    /// </summary>
    private void BuffButtonOnOff()
    {
        if (keyCount <= 0)
        {
            buffButton[1].transform.localScale = Vector3.zero;
            buffButton[1].GetComponent<Button>().interactable = true;
            buffButton[1].transform.DOScale(1,0.2f).SetEase(Ease.OutBack);
            buffButton[1].SetActive(true);
            buffButton[2].transform.localScale = Vector3.zero;
            buffButton[2].GetComponent<Button>().interactable = true;
            buffButton[2].transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
            buffButton[2].SetActive(true);
            if (!Zaldetro.Api.ZaldetroAdvert.VideoIsReady())
            {
                buffButton[2].SetActive(false);
            }
        }
        else
        {
            keyTxt.text = "X   " + keyCount.ToString();
            buffButton[0].transform.localScale = Vector3.zero;
            buffButton[0].GetComponent<Button>().interactable = true;
            buffButton[0].transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
            buffButton[0].SetActive(true);
            buffButton[1].transform.localScale = Vector3.zero;
            buffButton[1].GetComponent<Button>().interactable = true;
            buffButton[1].transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
            buffButton[1].SetActive(true);
        }
    }
    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// 바로 돌리기
    /// </summary>
    public void RollBuff()
    {
        // Spends a key and spins the wheel five turns plus 90 degrees times rand and a jitter of
        // -45 to 44 degrees, so it stops within slot rand's quarter; rand 2 with jitter 10 gives
        // 1990 degrees. GetBuff applies when the spin stops, and the 1.5 s punch that follows
        // leads into PressStartBtn for sub-stage 0 or NextStageReady otherwise.
        keyCount--;
        keyTxt.text = "X   " + keyCount.ToString();
        for (int i = 0; i < buffButton.Length; i++)
        {
            buffButton[i].GetComponent<Button>().interactable = false;
            buffButton[i].transform.DOScale(0f, 0.2f).SetEase(Ease.InBack);
        }
        int rand = UnityEngine.Random.Range(0, 4);
        int rot = UnityEngine.Random.Range(-45, 45);
        BuffCircle.transform.DORotate(Vector3.forward * (360 * 5 + 90 * rand + rot), 2f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad)
            .OnComplete(delegate ()
            {
                if (StageSmallIndex == 0)
                {
                    buffImage[rand].transform.DOPunchScale(Vector3.one * 0.1f, 1.5f, 10, 1).OnComplete(PressStartBtn);
                }
                else
                {
                    buffImage[rand].transform.DOPunchScale(Vector3.one * 0.1f, 1.5f, 10, 1).OnComplete(NextStageReady);
                }
                GetBuff(buffIndex[rand]);
            });
    }
    /// <summary>
    /// Btn OnClick 으로 연결되어져 있음
    /// 
    /// 광고 보상 돌리기
    /// </summary>
    public void RollADBuff()
    {
        // Hides the buttons and stores the Buff reward kind; without a ready video the spin starts
        // at once through ADBuffGet.
        for (int i = 0; i < buffButton.Length; i++)
        {
            buffButton[i].GetComponent<Button>().interactable = false;
            buffButton[i].transform.DOScale(0f, 0.2f).SetEase(Ease.InBack);
        }
        AdsManager.instance.RewardIndex = AdsManager.Reward.Buff;
        if (Zaldetro.Api.ZaldetroAdvert.VideoIsReady())
        {
            Zaldetro.Api.ZaldetroAdvert.ShowRewardVideo("free_spin");
        }
        else
        {
            ADBuffGet();
        }
    }
    /// <summary>
    /// 광고 보상 돌리기
    /// </summary>
    public void ADBuffGet()
    {

        // Same spin as RollBuff, but no key is spent and the punch is a shorter 0.4 s.
        for (int i = 0; i < buffButton.Length; i++)
        {
            buffButton[i].GetComponent<Button>().interactable = false;
            buffButton[i].transform.DOScale(0f, 0.2f).SetEase(Ease.InBack);
        }
        int rand = UnityEngine.Random.Range(0, 4);
        int rot = UnityEngine.Random.Range(-45, 45);
        BuffCircle.transform.DORotate(Vector3.forward * (360 * 5 + 90 * rand + rot), 2f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad)
            .OnComplete(delegate ()
            {
                if (StageSmallIndex == 0)
                {
                    buffImage[rand].transform.DOPunchScale(Vector3.one * 0.2f, 0.4f, 10, 1).OnComplete(PressStartBtn);
                }
                else
                {
                    buffImage[rand].transform.DOPunchScale(Vector3.one * 0.2f, 0.4f, 10, 1).OnComplete(NextStageReady);
                }
                GetBuff(buffIndex[rand]);
            });
    }


    public void ADBuffCancel()
    {
        StartCoroutine(ADBuffCancelCor());
    }

    /// <summary>
    /// After 3 s every spin button is made clickable and scaled back to 1; buttons that
    /// BuffButtonOnOff left inactive stay hidden.
    /// </summary>
    IEnumerator ADBuffCancelCor()
    {
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < buffButton.Length; i++)
        {
            buffButton[i].GetComponent<Button>().interactable = true;
            buffButton[i].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        }
    }
    /// <summary>
    /// 버프 회전판을 브아아아 도는 도중에 이 함수가 호출되어서
    /// 
    /// 회전판 버프 종류에 따른 버프 지급
    /// </summary>
    /// <param name="index"></param>
    private void GetBuff(int index)
    {
        // index is a buff kind taken from buffIndex.
        switch (index)
        {
            case 0:
                // Each sword win lights the next entry of buffSword.
                buffSword[buffSwordIndex].SetActive(true);
                buffSwordIndex++;
                break;
            case 1:
                for (int i = 0; i < buffShield.Length; i++)
                {
                    buffShield[i].SetActive(true);
                }
                // Marks the shield as active, which makes BuffPanelOn leave it off the roulette.
                buffShieldInt = 3;
                break;
            case 2:
                // Damage rises by AttackLevel times 10 plus 10, e.g. 30 at AttackLevel 2.
                PlayerMove.instance.Damage += DataManager.instance.AttackLevel * 10 + 10;
                buffDamage.SetActive(true);
                break;
            case 3:
                // Max and current HP both rise by HPLevel times 50 plus 100, e.g. 150 at HPLevel
                // 1. LastCurHP is updated because NextStageReady sets CurHP from it after the
                // spin.
                PlayerMove.instance.MaxHP += DataManager.instance.HPLevel * 50 + 100;
                PlayerMove.instance.CurHP += DataManager.instance.HPLevel * 50 + 100;
                DataManager.instance.LastCurHP = PlayerMove.instance.CurHP;
                PlayerMove.instance.ChangeHPBarImage();
                break;
            case 4:
                // Full heal; LastCurHP is updated for the same reason.
                PlayerMove.instance.CurHP = PlayerMove.instance.MaxHP;
                DataManager.instance.LastCurHP = PlayerMove.instance.CurHP;
                PlayerMove.instance.ChangeHPBarImage();
                break;
            case 5:
                dragonEffect[dragonEffectIndex].SetActive(true);
                dragonEffectIndex++;
                break;
            case 6:
                electricEffect.SetActive(true);
                PlayerMove.instance.ElectricPower++;
                break;
            case 7:
                PlayerMove.instance.SwordPower++;
                PlayerMove.instance.WeaponSizeChange();
                break;
        }
    }

    /// <summary>
    /// boss 클리어 시 key를 얻는 연출
    /// </summary>
    /// <param name="_obj"></param>
    public void GetKeyEffect(GameObject _obj)
    {
        // Restarts the key effect at the given object and flies it over 1 s to where the player is
        // now; the spin key is granted at once.
        KeyEffect.SetActive(false);
        KeyEffect.transform.DOKill();
        KeyEffect.transform.position = _obj.transform.position;
        KeyEffect.SetActive(true);
        KeyEffect.transform.DOMove(Player.transform.position, 1f);
        keyCount++;
    }



    /// <summary>
    /// Pops in, then pulses between scale 1 and 1.2 without end; BossAppearWarnOff kills that loop
    /// before shrinking it.
    /// </summary>
    private void BossAppearWarn()
    {
        BossWarning.transform.localScale = Vector3.zero;
        BossWarning.SetActive(true);
        BossWarning.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate ()
        { 
            BossWarning.transform.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        });
    }
    private void BossAppearWarnOff()
    {
        BossWarning.transform.DOKill();
        BossWarning.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            
            BossWarning.SetActive(false);
        });
    }

    /// <summary>
    /// Instantiates the boss at the prefab's own position with no parent and keeps it in BossTemp.
    /// </summary>
    public void BossSpawn(int bossindex)
    {
        BossTemp = Instantiate(BossPrefab[bossindex]);
    }

    #endregion

    /// <summary>
    /// Nothing in this class turns the occlusion effect back on.
    /// </summary>
    private void AmplifyOptimize()
    {
        _camera.GetComponent<AmplifyOcclusionEffect>().enabled = false;
    }

    /// <summary>
    /// Raycasts go off so a second tap does nothing, and SetUpdate(true) is needed because time is
    /// still at 0 from TimeBackCor.
    /// </summary>
    public void TutoClick()
    {
        tutorialPanel.GetComponent<Image>().raycastTarget = false;
        tutorialPanel.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetUpdate(true)
            .OnComplete(delegate () {
                Time.timeScale = 1f;
                tutorialPanel.SetActive(false);
            });
    }
}
