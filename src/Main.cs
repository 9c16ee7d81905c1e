using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Board cells live in m_TileSet, m_OnTile and m_DevTile under one index, y + x * 6, where x is the
/// column counted from the board's left edge and y the row counted from the edge with the smallest
/// world y, as DetectClickPosition measures them; index 0 is that corner, 5 is the far end of the
/// first column and 35 the opposite corner. Object types are 0 for empty, 1–16 and 17–32 for the
/// two object families (played with the nature and city sounds), 33 for the engineer, 34 for the
/// excavator and 35 for the magician.
/// </summary>
public class Main : MonoBehaviour
{
    private Transform m_Tr;
    /// <summary>
    /// The board's own sprite, read once in Awake; DetectClickPosition scales its bounds by the
    /// local scale to get the board's half-size when it maps a click to a tile.
    /// </summary>
    private Sprite m_Spr;
    /// <summary>
    /// False from ConfigStage until FadeActionFinished; while it is false Update only keeps the
    /// fade panel active and skips input, the excavator poll and the clear-panel wait.
    /// </summary>
    private bool m_IsFadeFinished;

    // Background
    public GameObject m_Panel_FadeOutIn;

    // UI Textures
    private Text m_Text_Stage;
    private Text m_Text_TurnNo;
    private Text m_Text_Score;

    // TileSprites
    public Sprite[] m_ObjSprite;
    /// <summary>
    /// Indexed [object type − 1][special level − 1, capped at 2]; Start fills every slot either
    /// from a resource or from a fallback sprite, so SetOnTileSprite can index it for any type
    /// 1–32.
    /// </summary>
    public Sprite[][] m_SpecialObjSprite = new Sprite[32][];
    /// <summary>
    /// Thirty-six renderers, one per board index; Start sends each its own index through SetSerial,
    /// and most board code reaches a tile's world position through this array.
    /// </summary>
    public SpriteRenderer[] m_OnTile;
    /// <summary>
    /// Used as a two-slot ring by DisplayPlaceObjEffect, so the array needs at least two assigned
    /// elements.
    /// </summary>
    public GameObject[] m_PlaceObjEffect;
    /// <summary>
    /// Next slot of m_PlaceObjEffect to reuse; it wraps from 1 back to 0.
    /// </summary>
    private int m_PlaceObjEffectPointer;
    /// <summary>
    /// Filled with nine instances in Start and reused in turn by DisplayEffect; a tenth effect
    /// fired in quick succession restarts the first slot's animation at its new position.
    /// </summary>
    public GameObject[] m_OnTileEffects = new GameObject[9];
    /// <summary>
    /// Next slot in m_OnTileEffects to reuse; wraps when it reaches 9.
    /// </summary>
    private int m_OnTileEffectsPointer;
    /// <summary>
    /// Indexed directly by the tile's deactivatedTile value.
    /// </summary>
    public Sprite[] m_DeactivatedSprite;
    /// <summary>
    /// The desert, flood and ghost arrays are indexed by disrupter level, so each needs an entry
    /// for every level up to the stage's maximum.
    /// </summary>
    public Sprite[] m_DistrupterSprite_Desert;
    public Sprite[] m_DistrupterSprite_Flood;
    public Sprite[] m_DistrupterSprite_Ghost;
    public GameObject m_Prefab_DistEffect_Desert;
    public GameObject m_Prefab_DistEffect_Flood;
    public GameObject m_Prefab_Effects;
    /// <summary>
    /// Per-tile renderers for the development-tile layer under the objects, sharing the board
    /// index; their sprite is picked by type and remaining level.
    /// </summary>
    public SpriteRenderer[] m_DevTile;
    /// <summary>
    /// The stone, steel and wasteland arrays are indexed by remaining level; element 0 of the
    /// wasteland array doubles as the picture for a tile with no development tile at all.
    /// </summary>
    public Sprite[] m_DevTileSprite_Stone;
    public Sprite[] m_DevTileSprite_Steel;
    public Sprite[] m_DevTileSprite_Wasteland;
    /// <summary>
    /// Hidden except while an excavator dig runs; Update uses its enabled flag to know that a dig
    /// is in progress.
    /// </summary>
    public SpriteRenderer m_ExcavatorNode;
    public SpriteRenderer m_EngineerNode;
    public SpriteRenderer m_MagicianNode;
    /// <summary>
    /// Four target markers for the magician, slot 0 for x − 1, 1 for y − 1, 2 for x + 1 and 3 for y
    /// + 1.
    /// </summary>
    public SpriteRenderer[] m_MagicMoveSelection;

    // Sprite Mover
    public SpriteRenderer[] m_SprMover;

    // NextObj
    public Image m_NextObj;
    /// <summary>
    /// Written by RefreshNextObject and SetUndo only while m_IsNextOfNextActivated is true;
    /// SetNextOfNextActivated looks it up by name in the scene.
    /// </summary>
    public Image m_NextOfNextObj;

    /// <summary>
    /// Hint renderer that ShowNextObjOnMap moves to the free tile nearest the last placement; it is
    /// hidden while the player drags and shown again on release.
    /// </summary>
    public SpriteRenderer m_NextObjOnMap;
    /// <summary>
    /// Drag ghost that sits on the pressed tile between mouse down and mouse up.
    /// </summary>
    public SpriteRenderer m_TryingToPlace;

    // Game Progression
    private bool m_IsStageGoing;
    /// <summary>
    /// Four goal slots: object type, required count and count reached so far; CheckStageGoalObj
    /// advances the first matching unfilled slot and CheckMissionSuccess compares reached against
    /// required.
    /// </summary>
    private int[] m_GoalObj = new int[4];
    private int[] m_GoalObjNum = new int[4];
    private int[] m_GoalAchieved = new int[4];
    private int m_TutorialCode;

    // Process
    private int m_WaitingClearPanelCounter;
    /// <summary>
    /// Set from outside through SetUIBlocked; while true Update skips all mouse handling but still
    /// polls the excavator and the clear-panel wait.
    /// </summary>
    private bool m_IsUIBlocked;

    // Stage Information
    private int m_StageObjective;
    /// <summary>
    /// Score reference for the star gauge and the star count, loaded from the stage's
    /// standardClearTurn field.
    /// </summary>
    private int m_StandardScore;
    /// <summary>
    /// Upper bound for the level-up roll in ProcessDistrupterAction.
    /// </summary>
    private int m_MaxDistrupterLv;

    // Probability Table
    private float[] m_Prob_Obj;
    /// <summary>
    /// Thirty-two weights, element i for object type i + 1, summed in order by GetNewObject and by
    /// the clear ceremony.
    /// </summary>
    private float[] m_Prob_NormalObj;
    /// <summary>
    /// Weights for "do nothing", "level up" and "spread", used as cumulative thresholds in
    /// ProcessDistrupterAction.
    /// </summary>
    private float[] m_Prob_DistrupterAction;

    // ScoreTable
    private int[] m_ScoreTable_Obj; // 오브젝트별 점수
    /// <summary>
    /// Score per disrupter type, indices 1–3, paid each time a disrupter loses a level.
    /// </summary>
    private int[] m_ScoreTable_Distrupter; // 방해자별 점수
    /// <summary>
    /// Score per development-tile type, indices 1–3, paid each time one loses a level.
    /// </summary>
    private int[] m_ScoreTable_DevTile; // 개발불능지역별 점수
    /// <summary>
    /// Score added for every rabbit that leaves the board.
    /// </summary>
    private int m_ScoreTable_Rabbit; // 토끼 탈출로 인한 점수

    // Game Information
    private int m_NumOfTurn;
    /// <summary>
    /// Running score; every change goes through SetScore or IncreaseScore so the text and star
    /// gauge stay in step.
    /// </summary>
    private int m_Score;
    /// <summary>
    /// Gold earned this stage; OpenClearPanel reports half of it, rounded down.
    /// </summary>
    private int m_EarnedGold;
    /// <summary>
    /// Set by SetNextOfNextActivated and cleared by ConfigStage; it switches RefreshNextObject to a
    /// two-deep queue.
    /// </summary>
    private bool m_IsNextOfNextActivated;
    /// <summary>
    /// Type the player places next; 0 before the first draw of a stage.
    /// </summary>
    private int m_NextObjType;
    /// <summary>
    /// Type waiting behind m_NextObjType in two-deep mode; 0 means the back slot is empty and
    /// RefreshNextObject does not promote it.
    /// </summary>
    private int m_NextOfNextObjType;
    /// <summary>
    /// Anchor the hint distance is measured from; ConfigStage starts it at 14 (column 2, row 2),
    /// placements and magician moves overwrite it, and SetTutorialArrow moves it to the arrow tile.
    /// </summary>
    private int m_LastPlaced; // 마지막에 오브젝트를 배치한 칸 (배치 후보 표시를 위해)

    // Tiles : getting 36 tiles from left-up(0) to right-down(35)
    private sTile[] m_TileSet;

    // 보류중인 Rabbit
    private int[] m_SideRabbit;

    // Rabbit Object
    public RabbitManager m_RabbitManager;
    /// <summary>
    /// Rabbits on the board or still animating; the clear panel waits for this list to be empty,
    /// and entries leave it only through RemoveRabbitInWorkingList or ClearRabbits.
    /// </summary>
    private List<Rabbit> m_List_WorkingRabbits;

    // Mouse Input
    private int m_TileTryingToPlace;

    /// <summary>
    /// Board indices currently playing the merge-preview animation; kept free of duplicates so
    /// ResetMovingObjList finishes each one once.
    /// </summary>
    private List<int> m_ListMovingObj;

    // Excavator
    private Animator m_ExcavatorAnimator;
    /// <summary>
    /// Becomes true once the excavator animator reaches an Action-tagged state; only then does
    /// Update wait for an Idle-tagged state, so the Idle state seen before the trigger takes effect
    /// is not mistaken for the end of the dig.
    /// </summary>
    private bool m_IsExcavatorAnimating;
    /// <summary>
    /// Target column and row of the excavator, kept from ProcessExcavatorAction until
    /// ProcessExcavator runs after the animation.
    /// </summary>
    private int m_ExcavaterPositionX;
    private int m_ExcavaterPositionY;

    // Magician
    private int m_MagicianActingSeq; // 삽입->Sel->변환
    /// <summary>
    /// Column and row of the object the magician sits on, kept from ProcessMagicianPlace through
    /// ProcessMagicFinish.
    /// </summary>
    private int m_MagicianPositionX;
    private int m_MagicianPositionY;
    /// <summary>
    /// Board index the magician's object moves to, chosen in ProcessMagicMove and read by
    /// ProcessMagicFinish.
    /// </summary>
    private int m_MagicDestination;
    private Animator m_MagicianAnimator;

    // Effects
    public ParticleSystem m_Effect_End;

    // ScorePopUp : A : Adjust, M : Move
    private Queue<ScorePopUp> m_Q_IdlingScoreAni;
    /// <summary>
    /// Popups currently animating; each returns to the idle queue through ScorePopUpFinish, and the
    /// clear panel waits for this list to be empty.
    /// </summary>
    private List<ScorePopUp> m_List_WorkingScoreAni;
    public GameObject m_ScorePUParent;
    public GameObject m_Prefab_ScoreAni;

    // Tutorial
    public SpriteRenderer m_TutorialArrow;

    // ClearCeremony
    private bool m_isConductingCeremony;

    // Save for undo
    private int m_SvudCandidate_Score;
    /// <summary>
    /// Candidate snapshot taken on every accepted release before the board changes; it becomes the
    /// undo state only when SaveForUndo copies it after the move completes.
    /// </summary>
    private sTile[] m_SvudCandidate_TileSet;
    private int m_SvudCandidate_NextObjType;
    private int m_SvudCandidate_NextOfNextObjType;
    private int[] m_SvudCandidate_GoalAchieved = new int[4];

    /// <summary>
    /// Undo state restored by SetUndo: the board, score, goals and next objects as they were before
    /// the last completed move.
    /// </summary>
    private int m_Svud_Score;
    private sTile[] m_Svud_TileSet;
    private int m_Svud_NextObjType;
    private int m_Svud_NextOfNextObjType;
    private int[] m_Svud_GoalAchieved = new int[4];

    /// <summary>
    /// Found in ConfigStage; null until the first stage is configured, which is why SetScore and
    /// IncreaseScore test it before use.
    /// </summary>
    private InGameUIMgr m_InGameUIMgr;

    /// <summary>
    /// Runs before Start, so the board sprite, tile array and side-rabbit counts exist before
    /// ConfigStage touches them.
    /// </summary>
    void Awake()
    {
        m_Tr = GetComponent<Transform>();
        m_Spr = GetComponent<SpriteRenderer>().sprite;
        // The shown code calls methods and writes fields on these elements without constructing
        // them, so sTile works here as a value type and every slot starts at its default.
        m_TileSet = new sTile[36];
        // Twelve side-rabbit counts; they are added to the on-board rabbits for the escape
        // objective and must all reach 0 for it to succeed.
        m_SideRabbit = new int[12];

        // Hidden until CheckMissionSuccess plays it.
        m_Effect_End.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the fixed pools and lookup tables once, then configures the stage selected in
    /// UserInfoManager; later stages reuse everything built here through ConfigStage.
    /// </summary>
    void Start()
    {
        m_IsStageGoing = false;
        m_WaitingClearPanelCounter = 0;
        m_Prob_Obj = new float[4];
        m_Prob_NormalObj = new float[32];
        m_Prob_DistrupterAction = new float[3];
        // The score tables must exist before any placement can score.
        SetScoreTable();

        m_Text_Stage = GameObject.Find("Text_Stage").GetComponent<Text>();
        m_Text_TurnNo = GameObject.Find("Text_TurnNo").GetComponent<Text>();
        m_Text_Score = GameObject.Find("Text_Score").GetComponent<Text>();
        m_NextObj = GameObject.Find("Img_NextObj").GetComponent<Image>();
        m_TryingToPlace.enabled = false;

        m_ListMovingObj = new List<int>();

        m_ExcavatorNode.enabled = false;
        m_IsExcavatorAnimating = false;
        m_ExcavatorAnimator = m_ExcavatorNode.GetComponent<Animator>();

        m_MagicianNode.enabled = false;
        m_MagicianActingSeq = 0;
        m_MagicianAnimator = m_MagicianNode.GetComponent<Animator>();

        // The rabbit manager receives this instance before InitRabbitObjects, run inside
        // ConfigStage, asks it for rabbits.
        m_RabbitManager.Init(this);
        m_List_WorkingRabbits = new List<Rabbit>();

        // Magic Selection
        for (int z = 0; z < 4; z++)
        {
            m_MagicMoveSelection[z].enabled = false;
        }

        // Sprite Movers
        for (int w = 0; w < 8; w++)
        {
            // Each mover is told its index in m_SprMover; SprMoverFinish frees a mover by that
            // same index.
            m_SprMover[w].SendMessage("SetSerial", w);
            m_SprMover[w].enabled = false;
        }

        // Score Animation
        m_Q_IdlingScoreAni = new Queue<ScorePopUp>();
        m_List_WorkingScoreAni = new List<ScorePopUp>();
        // Sixteen popups are made up front; SetScorePopup instantiates more only when this queue
        // runs dry, and finished ones come back through ScorePopUpFinish.
        for (int k = 0; k < 16; k++)
        {
            GameObject go = Instantiate(m_Prefab_ScoreAni, m_ScorePUParent.transform);
            ScorePopUp sp = go.GetComponent<ScorePopUp>();
            sp.SetInGamePlay(this);
            go.SetActive(false);
            m_Q_IdlingScoreAni.Enqueue(sp);
        }

        // Tiles ||||||||||||||||||||||||||||||||||||||||||||||||||| Middle Process |||||||||||||||||||||||||||||||||||||||||||||||||||
        for (int i = 0; i < 36; i++)
        {
            // Tiles learn their board index the same way.
            m_OnTile[i].SendMessage("SetSerial", i);
        }

        // Sprite 로드
        for (int g = 0; g < 32; g++)
        {
            m_SpecialObjSprite[g] = new Sprite[3];
            for (int h = 0; h < 3; h++)
            {
                // Resource path is the two-digit object number and the special level, for example
                // g = 4 and h = 1 load "InGamePlay/SPObj_05_2".
                m_SpecialObjSprite[g][h] = Resources.Load("InGamePlay/SPObj_" + string.Format("{0:00}", (g + 1)) + "_" + (h + 1), typeof(Sprite)) as Sprite;
                // Missing level 1 falls back to the plain sprite of the same type, a missing
                // higher level to the level below it, so a type with only a plain sprite shows
                // that sprite at every special level.
                if (m_SpecialObjSprite[g][h] == null)
                {
                    // 특수 오브젝트의 스프라이트가 없을 시 기본 스프라이트나 낮은 레벨의 특수 스프라이트를 사용함.
                    if (h == 0)
                        m_SpecialObjSprite[g][h] = m_ObjSprite[1 + g];
                    else
                        m_SpecialObjSprite[g][h] = m_SpecialObjSprite[g][h - 1];
                }
            }
        }

        // Effect Preset Generator
        for (int i = 0; i < 9; i++)
        {
            // These nine instances form the ring that DisplayEffect cycles through.
            m_OnTileEffects[i] = Instantiate(m_Prefab_Effects, gameObject.transform);
        }

        // NextOfNextObj
        m_IsNextOfNextActivated = false;
        m_NextOfNextObjType = 0;

        // Both snapshot arrays start as default tiles so CopyTile has targets before the first
        // commit.
        m_SvudCandidate_TileSet = new sTile[36];
        m_Svud_TileSet = new sTile[36];


        // 00. Stage 정보를 받은 후 Stage 작동시작
        ConfigStage(StageFileLoader.GetInstance().GetStageDataByIndex(UserInfoManager.GetInstance().GetPlayStageIndex()));
    }

    /// <summary>
    /// Per frame: hold input until the fade ends, handle one mouse phase (release, press or hold),
    /// then poll the excavator animation and advance the clear-panel wait.
    /// </summary>
    void Update()
    {
        // 페이드 인/아웃이 되었는지를 확인하는 처리
        // 도중에 공백 화면을 출력하지 않기 위해 페이드 인/아웃을 먼저 처리
        if (m_IsFadeFinished == false)
        {
            // Until FadeActionFinished fires, the fade panel is forced visible and nothing else in
            // Update runs.
            if (m_Panel_FadeOutIn.activeSelf == false)
            {
                m_Panel_FadeOutIn.SetActive(true);
            }
        }
        else
        {
            // Key Input Process
            if (m_IsUIBlocked == false)
            {
                // Release is tested first, so in a frame that reports both a press and a release
                // only the release is handled.
                if (Input.GetMouseButtonUp(0)) // UP
                {
                    if (m_IsStageGoing)
                    {
                        // A refused release (tile reported busy by OnMapTile, or not the
                        // tutorial's tile) only cancels the preview and restores the hint.
                        if (CheckPositionForTutorial())
                        {
                            // Taken before any board change; SaveForUndo promotes it only if this
                            // release completes a move.
                            SaveCandidateForUndo();

                            // 마법사 대상 선택일 경우
                            if (m_MagicianActingSeq == 1)
                            {
                                // While the magician waits for a target (sequence 1) the release
                                // chooses the destination instead of placing the next object.
                                ProcessMagicMove();
                            }
                            else
                            {
                                ProgressGame();
                            }

                            // Whatever the release did, the merge previews stop, the drag ghost
                            // hides and the hint returns.
                            ResetMovingObjList();
                            m_TryingToPlace.enabled = false;
                            m_NextObjOnMap.gameObject.SetActive(true);
                        }
                        else
                        {
                            ResetMovingObjList();
                            m_TryingToPlace.enabled = false;
                            m_NextObjOnMap.gameObject.SetActive(true);
                        }
                    }
                }
                else if (Input.GetMouseButtonDown(0)) // DOWN
                {
                    if (m_IsStageGoing)
                    {
                        // During target choice only a press on one of the four orthogonal
                        // neighbours of the magician starts a preview; other presses do nothing.
                        if (m_MagicianActingSeq == 1) // 마법사 처리 중일 시
                        {
                            int tileXA = 0;
                            int tileYA = 0;

                            // 마우스의 누른 위치가 인게임 보드 상의 타일이었는지를 확인하는 처리 (isMagician가 true)
                            if (DetectClickPosition(ref tileXA, ref tileYA))
                            {
                                if (((tileXA == m_MagicianPositionX) && (tileYA == m_MagicianPositionY - 1))
                                    || ((tileXA == m_MagicianPositionX) && (tileYA == m_MagicianPositionY + 1))
                                    || ((tileXA == m_MagicianPositionX - 1) && (tileYA == m_MagicianPositionY))
                                    || ((tileXA == m_MagicianPositionX + 1) && (tileYA == m_MagicianPositionY)))
                                {
                                    // Previews what the magician's object would merge with around
                                    // its current tile and points m_TileTryingToPlace at that
                                    // tile; the ghost below then shows the object on the pressed
                                    // neighbour.
                                    SetMergeCandidateAnimation(m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj, m_MagicianPositionY + m_MagicianPositionX * 6);

                                    // 드래스 시작한 칸을 지정하는 처리
                                    m_TryingToPlace.sprite = m_ObjSprite[m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj];
                                    m_TryingToPlace.transform.position = m_OnTile[tileYA + tileXA * 6].transform.position;
                                    m_TryingToPlace.enabled = true;
                                    m_NextObjOnMap.gameObject.SetActive(false);
                                    // The magician's own tile is animated toward the pressed
                                    // neighbour, so the player sees the move.
                                    AddMovingObj(m_MagicianPositionY + m_MagicianPositionX * 6, tileYA + tileXA * 6);
                                }
                            }
                        }
                        else // 미수행 상태에서 다른 오브젝트 처리나 토끼 제거
                        {
                            // Called before DetectClickPosition because it is what sets
                            // m_TileTryingToPlace, which the ghost position below reads.
                            SetMergeCandidateAnimation();

                            // 마우스의 누른 위치가 인게임 보드 상의 타일이었는지를 확인하는 처리 (isMagician가 false)
                            int tileX = 0;
                            int tileY = 0;
                            if (DetectClickPosition(ref tileX, ref tileY))
                            {
                                // 드래스 시작한 칸을 지정하는 처리
                                m_TryingToPlace.sprite = m_NextObj.sprite;
                                // Uses the index SetMergeCandidateAnimation just set from the
                                // pressed tile.
                                m_TryingToPlace.transform.position = m_OnTile[m_TileTryingToPlace].transform.position;
                                m_TryingToPlace.enabled = true;
                                m_NextObjOnMap.gameObject.SetActive(false);
                            }
                        }
                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    // Hold: previews are rebuilt only when the pointer enters a different tile, so
                    // the per-tile animations are not restarted every frame.
                    if (m_IsStageGoing)
                    {
                        if (m_MagicianActingSeq == 1) // 마법사 처리 중일 시
                        {
                            int tileXA = 0;
                            int tileYA = 0;

                            // 마우스의 누른 위치가 인게임 보드 상의 타일이었는지를 확인하는 처리 (isMagician가 true)
                            if (DetectClickPosition(ref tileXA, ref tileYA))
                            {
                                if (tileYA + tileXA * 6 != m_TileTryingToPlace) // m_TileTryingToPlace Normalization Process
                                {
                                    // Entering another neighbour restarts the magician preview
                                    // aimed there; entering any other tile hides the ghost and
                                    // stops the magician tile's animation.
                                    if (((tileXA == m_MagicianPositionX) && (tileYA == m_MagicianPositionY - 1))
                                        || ((tileXA == m_MagicianPositionX) && (tileYA == m_MagicianPositionY + 1))
                                        || ((tileXA == m_MagicianPositionX - 1) && (tileYA == m_MagicianPositionY))
                                        || ((tileXA == m_MagicianPositionX + 1) && (tileYA == m_MagicianPositionY)))
                                    {
                                        // 움직임 리스트 정리 -> Down에서 했지만 여전히 필요함
                                        DeleteMovingObj(m_MagicianPositionY + m_MagicianPositionX * 6);

                                        // 변신 후보 처리
                                        SetMergeCandidateAnimation(m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj, m_MagicianPositionY + m_MagicianPositionX * 6);

                                        // mouse 인식 애니메이션
                                        m_TileTryingToPlace = tileYA + tileXA * 6;
                                        m_TryingToPlace.sprite = m_ObjSprite[m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj];
                                        m_TryingToPlace.transform.position = m_OnTile[tileYA + tileXA * 6].transform.position;
                                        m_TryingToPlace.enabled = true;
                                        AddMovingObj(m_MagicianPositionY + m_MagicianPositionX * 6, tileYA + tileXA * 6);

                                    }
                                    else
                                    {
                                        m_TryingToPlace.enabled = false;
                                        DeleteMovingObj(m_MagicianPositionY + m_MagicianPositionX * 6);
                                    }
                                }
                            }
                        }
                        else // 미수행 상태에서 다른 오브젝트 처리나 토끼 제거
                        {
                            // 마우스의 누른 위치가 인게임 보드 상의 타일이었는지를 확인하는 처리 (isMagician가 false)
                            int tileX = 0;
                            int tileY = 0;
                            if (DetectClickPosition(ref tileX, ref tileY))
                            {
                                try
                                {
                                    // Tile changed: old previews are reset and new ones built for
                                    // the hovered tile, which SetMergeCandidateAnimation reads
                                    // from the mouse again.
                                    if (tileY + tileX * 6 != m_TileTryingToPlace) // m_TileTryingToPlace Normalization Process
                                    {
                                        m_TileTryingToPlace = tileY + tileX * 6;
                                        m_TryingToPlace.transform.position = m_OnTile[m_TileTryingToPlace].transform.position;

                                        // 움직임 리스트 정리
                                        ResetMovingObjList();
                                        SetMergeCandidateAnimation();
                                    }
                                }catch(IndexOutOfRangeException)
                                {
                                    // Logs the coordinates if the index falls outside m_OnTile.
                                    Debug.Log("tileX : " + tileX + ", tileY : " + tileY);
                                }
                            }
                        }
                    }
                }
            }


            // 진열로봇 애니메이션 관련
            if (m_ExcavatorNode.enabled)
            {
                // Second phase of the dig wait; the first phase below sets this flag once the
                // Action state is reached.
                if (m_IsExcavatorAnimating)
                {
                    // Back in an Idle-tagged state on Layer1 means the dig animation is over, so
                    // the board change is applied now rather than when the excavator was placed.
                    if (m_ExcavatorAnimator.GetCurrentAnimatorStateInfo(m_ExcavatorAnimator.GetLayerIndex("Layer1")).IsTag("Idle"))
                    {
                        // 실제타일의 오브젝트에 대한 처리를 한다.
                        ProcessExcavator();

                        m_ExcavatorNode.enabled = false;
                        m_IsExcavatorAnimating = false;

                        // RabbitAction 확인
                        if (m_StageObjective == (int)ObjectiveType.OBJTYPE_ESCAPERABBITS)
                            ProcessRabbitAction();

                        // MissionSuccess 확인
                        if (CheckMissionSuccess() == false)
                        {
                            // ProgressGame did not advance the turn for an excavator, so it
                            // happens here after the dig; on success the clear ceremony has taken
                            // over instead.
                            IncreaseTurnNo();
                            RefreshNextObject(false);
                        }
                    }
                }
                else
                {
                    if (m_ExcavatorAnimator.GetCurrentAnimatorStateInfo(m_ExcavatorAnimator.GetLayerIndex("Layer1")).IsTag("Action"))
                    {
                        m_IsExcavatorAnimating = true;
                    }
                }
            }

            // Clear Panel 대기
            if (m_WaitingClearPanelCounter == 1) // ParticleAni
            {
                // Step 1 of the clear-panel wait: no score popup and no rabbit may still be
                // animating.
                if (m_List_WorkingScoreAni.Count == 0 && m_List_WorkingRabbits.Count == 0)
                {
                    // From 2 the counter rises by one per frame until it reaches 50, a fixed pause
                    // of 48 frames.
                    m_WaitingClearPanelCounter = 2;
                }
            }
            else if (m_WaitingClearPanelCounter == 50)
            {
                // At 50 the wait continues until no tile is still playing a ghost animation, then
                // the panel opens and the counter returns to idle.
                bool isGhostAniFinished = true;

                // 애니메이션이 완료되었는지 확인 후 다음 단계로 진입
                for (int m = 0; m < 36; m++)
                {
                    if (m_OnTile[m].GetComponent<OnMapTile>().IsGhostAnimating())
                    {
                        isGhostAniFinished = false;
                        break;
                    }
                }

                if (isGhostAniFinished)
                {
                    m_WaitingClearPanelCounter = 0;
                    OpenClearPanel();
                }
            }
            else if (m_WaitingClearPanelCounter != 0)
            {
                m_WaitingClearPanelCounter++;
            }
        }
    }

    void FixedUpdate()
    {
    }

    // 게임 진행 코드
    private void ProgressGame()
    {
        int tileX = 0;
        int tileY = 0;

        // The tile is resolved again from the current mouse position; a release outside the board
        // ends here with nothing changed.
        if (DetectClickPosition(ref tileX, ref tileY) == false)
            return;

        // tileX, tileY, isMagic, originalObj = 0, specialObjChecker = 0, p_IsCeremony = false
        int placeResult = ProcessTilePlace(tileX, tileY, false);

        // 마지막 배치
        m_LastPlaced = tileY + tileX * 6;

        // 오브젝트 배치 사운드
        if (placeResult == 1)
        {
            // 일반
            if (m_NextObjType >= 1 && m_NextObjType <= 16)
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_NATURE);
            else if (m_NextObjType >= 17 && m_NextObjType <= 32)
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_CITY);
        }
        else if (placeResult == 7)
        {
            // 배치 합치기
            if (m_NextObjType >= 1 && m_NextObjType <= 16)
            {
                // A merge plays both the place and the merge sound for the placed type's family.
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_NATURE);
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.MERGEOBJ_NATURE);
            }
            else if (m_NextObjType >= 17 && m_NextObjType <= 32)
            {
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_CITY);
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.MERGEOBJ_CITY);
            }

            // 병합 기술자 동시 배치
            if (m_NextObjType == 33)
            {
                // The engineer, type 33, lies outside both family ranges, so only its own sound
                // plays; the quest check receives the tile's world position.
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACE_ENGINEER);
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.USEITEM_ENGINEER, GetOnTileObjPosition(tileY + tileX * 6));
            }
        }
        else if (placeResult == 3)
        {
            // Result 3: the excavator was accepted; its dig and the turn advance come later in
            // Update.
            SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACE_EXCAVATOR);
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.USEITEM_EXCAVATOR, GetOnTileObjPosition(tileY + tileX * 6));
        }
        else if (placeResult == 5)
        {
            // Result 5: the magician waits for a target; nothing else happens until the next
            // release.
            SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACE_MAGICIAN);
        }

        // MissionSuccess 확인
        if (placeResult == 1 || placeResult == 7)
        {
            // Only escape-rabbit stages move rabbits, once per completed placement.
            if (m_StageObjective == (int)ObjectiveType.OBJTYPE_ESCAPERABBITS)
                ProcessRabbitAction();

            // CheckMissionSuccess runs first and on success starts the clear ceremony; because
            // StartCoroutine runs the coroutine up to its first yield at once,
            // m_isConductingCeremony is already true below and the normal turn advance is skipped.
            // Game over is tested only while the mission is unmet.
            if (CheckMissionSuccess() == false && CheckGameOver())
            {
                m_InGameUIMgr.OpenGameOverPanel();
                m_IsStageGoing = false;
            }
            else
            {
                if (!m_isConductingCeremony)
                {
                    // Undo본 저장
                    IncreaseTurnNo();
                    // Turn first, then the new object: SetTurnNo may run the tutorial step for the
                    // new turn, and the tutorial object table reads that turn number.
                    RefreshNextObject(false);
                    // Promotes the snapshot taken at this release to the undo state.
                    SaveForUndo();
                }
            }
        }
        else if (placeResult == 3)
        {
            // The excavator move is saved for undo now, before the dig changes the board.
            SaveForUndo();
        }
        else if (placeResult == 2 || placeResult == 4 || placeResult == 6)// 꽝과 중복배치 실패
        {
            // Results 2, 4 and 6 (engineer with nothing to merge, excavator or magician on an
            // empty free tile) spend the item and the turn without changing the board. Result 0
            // reaches none of these branches, so a refused placement keeps the turn.
            IncreaseTurnNo();
            RefreshNextObject(false);
            SaveForUndo();
        }
    }

    // 새 오브젝트를 설정하는 경우의 수
    private int GetNewObject(bool p_IsInit)
    {
        // −1 means no scripted object for this turn.
        int objType = -1;

        // 튜토리얼의 경우 특정 오브젝트만 내도록 조절
        if (m_TutorialCode != 0)
            objType = GetNewObjectForTutorial();


        if (objType == -1)
        {
            int createObj = 0;

            // Category from the four m_Prob_Obj weights by running sum: with weights 0.7, 0.1,
            // 0.1, 0.1 and a draw of 0.75 the sum first exceeds the draw at index 1, the engineer.
            int typeOfObj = 0;
            float typeProb = 0.0f;
            float typeTemp = UnityEngine.Random.value;
            for (typeOfObj = 0; typeOfObj < 4; typeOfObj++)
            {
                typeProb += m_Prob_Obj[typeOfObj];
                if (typeTemp < typeProb) // 타입 확정
                    break;
            }
            // Category 0 draws a family type from the 32 weights the same way; index i gives type
            // i + 1.
            if (typeOfObj == 0)
            {
                int normalObj = 0;
                float normalObjProb = 0.0f;
                float normalObjTemp = UnityEngine.Random.value;
                for (normalObj = 0; normalObj < 32; normalObj++)
                {
                    normalObjProb += m_Prob_NormalObj[normalObj];
                    if (normalObjTemp < normalObjProb) // 오브젝트 확정
                        break;
                }
                // A draw not below the total of the weights ends the loop at 32 and gives 33; a
                // category draw that exhausts the four weights likewise leaves 4 and reaches the
                // final branch, 35.
                createObj = 1 + normalObj;
            }
            else if (typeOfObj == 1)
            {
                // Categories 1, 2 and 3 map to the engineer (33), excavator (34) and magician
                // (35).
                createObj = 33;
            }
            else if (typeOfObj == 2)
            {
                createObj = 34;
            }
            else
            {
                createObj = 35;
            }

            // 스테이지 시작 시 튜토리얼이 아닌 경우 마법사 / 굴삭기가 나오지 않도록 조정
            if (p_IsInit)
            {
                // On the first draw of a stage any item becomes type 1.
                if (createObj >= 33)
                {
                    createObj = 1;
                }
            }

            return createObj;
        }

        // Scripted tutorial objects skip both the random draw and the first-draw filter, so a
        // tutorial can start with an item.
        return objType;

    }
    // 현재 터치가 타일판 내부인지 확인
    private bool DetectClickPosition(ref int tileX, ref int tileY)
    {
        // 클릭한 좌표를 월드 좌표로 변환한다.
        Vector2 tilePosition;
        Vector3 tempMPos = Input.mousePosition;
        Vector3 worldPos = new Vector3();
        Camera cam = Camera.main;
        // extents is half the sprite's size; multiplying by the local scale gives the board's
        // half-width and half-height.
        Vector3 spriteBounds = m_Spr.bounds.extents;
        spriteBounds.x *= transform.localScale.x;
        spriteBounds.y *= transform.localScale.y;
        // Screen position converted to world space at the camera's near clip plane.
        worldPos = cam.ScreenToWorldPoint(new Vector3(tempMPos.x, tempMPos.y, cam.nearClipPlane));
        // The code treats transform.position as the board's centre, so adding the half-size moves
        // the origin to the corner with the smallest x and y.
        tilePosition.x = worldPos.x + spriteBounds.x - transform.position.x;
        tilePosition.y = worldPos.y + spriteBounds.y - transform.position.y;
        // Outside the board rectangle the method returns false and leaves tileX and tileY
        // untouched.
        if (tilePosition.x < 0f || tilePosition.y < 0f || (tilePosition.x > spriteBounds.x * 2f || tilePosition.y > spriteBounds.y * 2f))
            return false;

        // 타일 36가지 경우의 수를 중 어떤 타일인지 판별
        tileX = 0;
        // Column is the first band whose far edge is at or past the offset; with a half-width of 3
        // each band is 1 wide, so an offset of 2.5 gives column 2. The range test above keeps the
        // result at most 5.
        while (tileX < 6)
        {
            if (tilePosition.x <= spriteBounds.x * 2f / 6f * (tileX + 1))
                break;
            else
                tileX++;
        }
        // Rows are found the same way, measured from the lower edge.
        tileY = 0;
        while (tileY < 6)
        {
            if (tilePosition.y <= spriteBounds.y * 2f / 6f * (tileY + 1))
                break;
            else
                tileY++;
        }

        return true;
    }
    // 다음 오브젝트 갱신
    private void RefreshNextObject(bool isInit = false)
    {
        // Drawn before the queue shifts, so in two-deep mode the fresh type lands in the back
        // slot.
        int newObj = GetNewObject(isInit);

        // In two-deep mode the waiting type moves to the front; while the back slot is still 0
        // (just after activation) the current next object stays and only the back slot is filled.
        if (m_IsNextOfNextActivated)
        {
            if (m_NextOfNextObjType != 0)
            {
                SetObjOnNext(m_NextOfNextObjType);
            }
            m_NextOfNextObj.sprite = m_ObjSprite[newObj];

            float multiX = 0.0f;
            float multiY = 0.0f;
            float sourceX = m_ObjSprite[newObj].rect.width;
            float sourceY = m_ObjSprite[newObj].rect.height;
            float destX = m_NextOfNextObj.rectTransform.rect.width;
            float destY = m_NextOfNextObj.rectTransform.rect.height;
            // Same sizing rule that SetObjOnNext uses for the front image.
            GetNextObjMulti(ref multiX, ref multiY, sourceX, sourceY, destX, destY);

            Vector3 multi = new Vector3(multiX, multiY, 1f);
            m_NextOfNextObj.gameObject.transform.localScale = multi;

            m_NextOfNextObjType = newObj;
        }
        else
        {
            SetObjOnNext(newObj);
        }
    }

    /// <summary>
    /// Object 이미지 배율 비 구하기
    /// </summary>
    /// <param name="multiX"></param>
    /// <param name="multiY"></param>
    /// <param name="sourceX"></param>
    /// <param name="sourceY"></param>
    /// <param name="destX"></param>
    /// <param name="destY"></param>
    private void GetNextObjMulti(ref float multiX, ref float multiY, float sourceX, float sourceY, float destX, float destY)
    {
        // Scale factors that fit a sprite of sourceX by sourceY into an image of destX by destY
        // while keeping its aspect. Tall sprite taller than the image: height scale 1 and width
        // scaled by the aspect, so 100×200 in a 150-high image gives 0.5 and 1.
        if (sourceX < sourceY) //세로가 긴 경우
        {
            if (destY < sourceY) // 컨테이너의 세로 길이가 더 긴 경우 - 기존 코드 유지
            {
                multiX = sourceX / sourceY;
                multiY = 1.0f;
            }
            else
            {
                // Tall sprite that fits: both sides are scaled against the image height, so 60×100
                // in a 150-high image gives 0.4 and about 0.67.
                multiX = sourceX / destY;
                multiY = sourceY / destY;
            }
        }
        else //가로가 긴 경우
        {
            // Wide or square sprite wider than the image: width scale 1 and height by the aspect,
            // so 200×100 in a 150-wide image gives 1 and 0.5.
            if (destX < sourceX)
            {
                multiX = 1.0f;
                multiY = sourceY / sourceX;
            }
            else
            {
                // Fitting wide sprite: each side against the matching image side.
                multiX = sourceX / destX;
                multiY = sourceY / destY;
            }
        }
    }

    /// <summary>
    /// Moves the hint to the free tile closest to m_LastPlaced by Manhattan distance; free means no
    /// object, disrupter, deactivation or rabbit, and the anchor tile itself is excluded. If no
    /// tile qualifies the hint keeps its previous state.
    /// </summary>
    private void ShowNextObjOnMap()
    {
        // OnTile과 Distrupter가 없이 타일이며 마지막 배치 타일보다 이전에 있으며 가장 가까운 타일을 배치할 수 있는 타일을 찾는다.
        int destination = -1;

        // Scan runs row by row, y outer and x inner, and only a strictly shorter distance replaces
        // the choice, so ties go to the lower row, then the lower column; with the anchor at 14
        // (column 2, row 2) and its neighbours free, 13 (row 1) wins over 8, 15 and 20. In the
        // distance, m_LastPlaced / 6 is the anchor's column and % 6 its row.
        for (int y = 0; y < 6; y++)
        {
            for (int x = 0; x < 6; x++)
            {
                if (m_TileSet[y + x * 6].onTileObj == 0 && m_TileSet[y + x * 6].distrupterType == 0 && m_TileSet[y + x * 6].deactivatedTile == 0 && m_TileSet[y + x * 6].rabbit == RabbitDirectionInfo.NO_RABBIT && (y + x * 6) != m_LastPlaced)
                {
                    // destination이 -1일 경우 타당한 처리는 일단 OK
                    if (destination == -1)
                    {
                        destination = y + x * 6;
                    }
                    else
                    {
                        // destination과 바뀔지 말지를 비교하여 바꾸는 처리
                        if (Mathf.Abs(x - m_LastPlaced / 6) + Mathf.Abs(y - m_LastPlaced % 6) < Mathf.Abs(destination / 6 - m_LastPlaced / 6) + Mathf.Abs(destination % 6 - m_LastPlaced % 6))
                        {
                            destination = y + x * 6;
                        }
                    }
                }
            }
        }

        // 배치할 수 있는 타일이 있을 시
        if (destination != -1)
        {
            if (m_NextObjOnMap.gameObject.activeSelf == false)
            {
                m_NextObjOnMap.gameObject.SetActive(true);
            }

            m_NextObjOnMap.sprite = m_NextObj.sprite;
            m_NextObjOnMap.gameObject.transform.position = m_OnTile[destination].transform.position;
            // The hint's Action animation is retriggered on every refresh.
            m_NextObjOnMap.gameObject.GetComponent<Animator>().SetTrigger("Action");
        }
    }

    /// <summary>
    /// 심는 거 처리
    /// </summary>
    /// <param name="tileX"></param>
    /// <param name="tileY"></param>
    /// <param name="isMagic"></param>
    /// <param name="originalObj"></param>
    /// <param name="specialObjChecker"></param>
    /// <param name="p_IsCeremony"></param>
    /// <returns></returns>
    private int ProcessTilePlace(int tileX, int tileY, bool isMagic, int originalObj = 0, int specialObjChecker = 0, bool p_IsCeremony = false)
    {
        // 내려놓을 오브젝트 종류
        int transObj;
        // Returns a code the callers branch on: 0 refused, 1 placed, 7 placed and merged (or
        // engineer merged), 2 engineer found nothing, 3 excavator started, 4 excavator on a free
        // tile, 5 magician waiting for a target, 6 magician on an empty tile. With isMagic the
        // object comes from originalObj (a magician move or the clear ceremony) instead of the
        // next-object slot.
        if (isMagic)
            transObj = originalObj;
        else
            transObj = m_NextObjType;

        // 굴삭기는 바로 반응해야 함
        if (transObj == 34)
        {
            // The excavator and magician are resolved before the occupancy tests below because
            // they target occupied tiles.
            return ProcessExcavatorAction(tileX, tileY);
        }
        else if (transObj == 35)
        {
            return ProcessMagicianPlace(tileX, tileY);
        }


        // OnTile 내부에 Object가 배치되어 있을 시
        if (m_TileSet[tileY + tileX * 6].onTileObj > 0)
        {
            // A family object or the engineer needs a free tile; each blocked case returns 0
            // without spending the turn.
            return 0;
        }

        // Distrupter가 OnTile 내부에 배치되어 있을 시
        if (m_TileSet[tileY + tileX * 6].distrupterType > 0)
        {
            return 0;
        }

        // OnTile 내부에 Rabbit이 집에 숨어있을 시
        if (m_TileSet[tileY + tileX * 6].rabbit != RabbitDirectionInfo.NO_RABBIT)
        {
            return 0;
        }

        // OnTile 내부에 설치 불능 표시가 되어있을 시
        if (m_TileSet[tileY + tileX * 6].deactivatedTile > 0)
        {
            return 0;
        }

        // 이동중이며 Merge가 아닐 경우 반응하지 않음
        if (IsTileMoving(tileY + tileX * 6))
        {
            return 0;
        }



        // Engineer 처리
        if (transObj == 33)
        {
            // The engineer is never stored on the board; it only merges groups around this tile,
            // and the merge result is written to this tile.
            if (ProcessEngineer(tileX, tileY))
            {
                m_EngineerNode.transform.position = m_OnTile[tileY + tileX * 6].transform.position;
                m_EngineerNode.GetComponent<Animator>().SetTrigger("Action");
                // Counted as a merge, so ProgressGame runs its merge handling and advances the
                // turn.
                return 7;
            }
            else
            {
                return 2;
            }
        }

        // OnTile에 오브젝트를 배치
        m_TileSet[tileY + tileX * 6].onTileObj = transObj;
        // The caller's special level goes with the object; normal placements pass 0.
        m_TileSet[tileY + tileX * 6].specialObjChecker = specialObjChecker;
        // OnTile에 배치된 오브젝트에 대한 스프라이트 설정
        SetOnTileSprite(tileY + tileX * 6);

        // 점수 증가 처리
        IncreaseScore(m_ScoreTable_Obj[transObj], tileY + tileX * 6);
        // Gold for the placed type itself; types 1 and 17 give none.
        IncreaseGoldByObject(transObj);

        // 스테이지 클리어 조건 확인
        if (!isMagic && !p_IsCeremony)
            CheckStageGoalObj(m_TileSet[tileY + tileX * 6].onTileObj, specialObjChecker, tileY + tileX * 6);


        // 오브젝트 병합 확인 처리
        bool isMerged = false;
        // Stays true once any merge in the chain has hit a disrupter.
        bool isDistrupterAffected = false;
        // Chain merging: each pass merges the tile's current type when at least two linked tiles
        // match, raising it by one, so a 1 placed beside two linked 1s becomes a 2, and if two
        // linked 2s then touch it, a 3. At most four passes run; if all four merge, the loop falls
        // to the final return 1 without the star effect or the disrupter roll.
        for (int x = 0; x < 4; x++)
        {
            bool _isDistrupterAffected = false;
            bool isMerging = MergeIfPossible(tileX, tileY, ref _isDistrupterAffected);
            if (isMerging)
            {
                isMerged = true;
            }

            if (_isDistrupterAffected)
            {
                isDistrupterAffected = _isDistrupterAffected;
            }

            // 병합이 되지 않을 때 까지
            if (!isMerging)
            {
                // The first pass without a merge ends the chain and decides between 7 and 1.
                if (isMerged)
                {
                    DisplayPlaceObjEffect(tileX, tileY);

                    // Disrupters act on their own only when this placement did not already damage
                    // one, and never during the clear ceremony.
                    if (isDistrupterAffected == false && !p_IsCeremony)
                        ProcessDistrupterAction();

                    return 7;
                }
                else
                {
                    DisplayPlaceObjEffect(tileX, tileY);

                    if (isDistrupterAffected == false && !p_IsCeremony)
                        ProcessDistrupterAction();
                        
                    return 1;
                }
            }
            else
            {
                // Each merge result is checked against the goals, including magician moves, whose
                // initial placement is not checked above.
                if (!p_IsCeremony)
                    CheckStageGoalObj(m_TileSet[tileY + tileX * 6].onTileObj, m_TileSet[tileY + tileX * 6].specialObjChecker, tileY + tileX * 6);

            }
        }

        return 1;
    }

    private bool ProcessEngineer(int tileX, int tileY)
    {
        // 이어진 오브젝트를 바로 병합시킴
        return EngineerMerge(tileX, tileY);
    }

    private bool EngineerMerge(int tileX, int tileY)
    {
        int candidateSize = 0;
        int candidateType = 0;
        int[] foundSame = new int[8];
        int[] mergeableSubObj = new int[3];
        int[] mergeableSubObjCount = new int[3];

        // The candidate group is computed first and applied only if one exists; false leaves the
        // board unchanged.
        if (GetEngineerMergeCandidate(tileX, tileY,
                                        ref candidateType, ref candidateSize, ref foundSame,
                                        ref mergeableSubObj, ref mergeableSubObjCount))
        {
            EngineerMergeConfirm(tileX, tileY,
                                    candidateType, candidateSize, ref foundSame,
                                    ref mergeableSubObj, ref mergeableSubObjCount);

            return true;
        }
        else
            return false;
    }

    // 병합 기술자 병합 합성 후보
    private bool GetEngineerMergeCandidate(int tileX, int tileY,
                                            ref int mergeResultType, ref int sameCount, ref int[] foundSame,
                                            ref int[] mergeableSubObj, ref int[] mergeableSubObjCount)
    {
        // 최대 4방향의 오브젝트를 확인함 : L(0) T(1) R(2) B(3)
        int[] otherObjs = new int[4];
        // Direction slots are 0 for x − 1, 1 for y + 1, 2 for x + 1 and 3 for y − 1; otherObjs
        // holds each neighbour's type, tileXonCheck and tileYonCheck its coordinates, and
        // containObjs with containObjCount the tiles grouped under that slot.
        int[] tileXonCheck = new int[4];
        int[] tileYonCheck = new int[4];
        int[][] containObjs = new int[4][];
        for (int c = 0; c < 4; c++)
            containObjs[c] = new int[8];
        int[] containObjCount = new int[4];

        // 연결된 오브젝트의 수에 따른 판별을 위해 현재(방향5) 및 L(0) T(1) R(2) B(3) 방향의 오브젝트를 파악함
        try
        {
            // 방향 0 : L
            if (tileX == 0)
            {
                // A side past the board edge reads as type 0, the same as an empty neighbour, and
                // is skipped below.
                otherObjs[0] = 0;
            }
            else
            {
                otherObjs[0] = m_TileSet[tileY + (tileX - 1) * 6].onTileObj;
                tileXonCheck[0] = tileX - 1;
                tileYonCheck[0] = tileY;
            }
            // 방향 1 : T
            if (tileY == 5)
            {
                otherObjs[1] = 0;
            }
            else
            {
                otherObjs[1] = m_TileSet[tileY + 1 + tileX * 6].onTileObj;
                tileXonCheck[1] = tileX;
                tileYonCheck[1] = tileY + 1;
            }
            // 방향 2 : R
            if (tileX == 5)
            {
                otherObjs[2] = 0;
            }
            else
            {
                otherObjs[2] = m_TileSet[tileY + (tileX + 1) * 6].onTileObj;
                tileXonCheck[2] = tileX + 1;
                tileYonCheck[2] = tileY;
            }
            // 방향 3 : B
            if (tileY == 0)
            {
                otherObjs[3] = 0;
            }
            else
            {
                otherObjs[3] = m_TileSet[tileY - 1 + tileX * 6].onTileObj;
                tileXonCheck[3] = tileX;
                tileYonCheck[3] = tileY - 1;
            }
        }
        catch (IndexOutOfRangeException)
        {
            Debug.Log("tileX : " + tileX + ", tileY : " + tileY);
        }

        // 연결된 오브젝트의 종류에 대한 조작
        for (int s = 0; s < 4; s++)
        {
            // Neighbours of the same type share one group: a later slot whose type matches an
            // earlier one adds its tile to that earlier slot, and d ends up pointing at the slot
            // that received it.
            if (otherObjs[s] != 0)
            {
                // 이전 방향의 오브젝트와 가지를 비교
                int d;
                bool found = false;
                for (d = 0; d < s; d++)
                {
                    if (otherObjs[d] == otherObjs[s])
                    {
                        containObjs[d][containObjCount[d]] = tileYonCheck[s] + tileXonCheck[s] * 6;
                        containObjCount[d]++;
                        found = true;
                        break;
                    }
                }

                // 이전 방향의 오브젝트와 가지가 다른 경우
                if (!found)
                {
                    containObjs[s][containObjCount[s]] = tileYonCheck[s] + tileXonCheck[s] * 6;
                    containObjCount[s]++;
                    d = s;
                }


                // 이전 방향의 오브젝트와 가지가 다른 경우 해당 가지의 다음 오브젝트도 확인함.
                for (int r = 0; r < 4; r++)
                {
                    // 가지의 앞쪽에서 발견된 오브젝트 바로 다음 번 오브젝트를 확인함.
                    int subAdded = -1;
                    // Each neighbour also pulls in its own same-type neighbours one step further
                    // out, into the same group. On the placement path the engineer's tile is free
                    // and the search type is non-zero, so that tile is never matched.
                    subAdded = FindLinkedSameObj(otherObjs[s], tileXonCheck[s], tileYonCheck[s], r);

                    // 같은 가지의 오브젝트인 경우 다음 번 오브젝트를 추가함.
                    if (subAdded != -1)
                    {
                        containObjs[d][containObjCount[d]] = subAdded;
                        containObjCount[d]++;
                    }
                }
            }
        }


        // 가지의 갯수가 가장 많은 오브젝트를 확인함. + 해당 오브젝트의 하위 오브젝트가 2개 이상인 경우 탐색한다.
        int largestAmount = -1;
        // Among groups with at least two tiles, the one with the highest level (type, or type − 16
        // for the second family) is chosen; ties keep the earliest slot. No such group, or a
        // chosen level of 8, means no engineer merge.
        int resultSelection = -1;
        for (int i = 0; i < 4; i++)
        {
            if (otherObjs[i] != 0)
            {
                if (containObjCount[i] >= 2)
                {
                    int otherObjLevel;
                    if (otherObjs[i] > 16)
                        otherObjLevel = otherObjs[i] - 16;
                    else
                        otherObjLevel = otherObjs[i];

                    if (otherObjLevel > largestAmount)
                    {
                        largestAmount = otherObjLevel;
                        resultSelection = i;
                    }
                }
            }
        }

        // 결과가 없으면 false를 반환한다.
        if (largestAmount == -1)
            return false;

        // 만약 결과가 Distrupter거나 인간일 경우 false를 반환한다.
        if (largestAmount == 8 || largestAmount == 24)
            return false;

        // 바뀔 후보 오브젝트를 찾으면 바뀔 후보 오브젝트의 한 단계 하위 오브젝트가 연결되어 있는지 확인하며 위 과정을 반복함.
        int subObjLevelCheck = 1;
        // Lower levels are then added one step at a time: for k = 1, 2, … a group of type chosen −
        // k with at least two tiles is appended to the chosen group, and its type + 1 and size are
        // recorded as sub-merge k − 1; the first missing level stops it. Neighbours 3, 3 (one
        // group) and 2, 2 (another) give four tiles, sub-merge 3 with count 2, and result 4.
        while (true)
        {
            bool found = false;
            for (int l = 0; l < 4; l++)
            {
                if (otherObjs[l] == otherObjs[resultSelection] - subObjLevelCheck && containObjCount[l] >= 2)
                {
                    for (int k = 0; k < containObjCount[l]; k++)
                    {
                        containObjs[resultSelection][containObjCount[resultSelection]] = containObjs[l][k];
                        containObjCount[resultSelection]++;
                    }
                    mergeableSubObj[subObjLevelCheck - 1] = m_TileSet[tileYonCheck[l] + tileXonCheck[l] * 6].onTileObj + 1;
                    mergeableSubObjCount[subObjLevelCheck - 1] = containObjCount[l];
                    found = true;
                    subObjLevelCheck++;
                    break;
                }
            }
            if (!found)
                break;
        }

        // The result is one above the chosen type, and foundSame now refers to the chosen slot's
        // array.
        mergeResultType = otherObjs[resultSelection] + 1;
        foundSame = containObjs[resultSelection];
        sameCount = containObjCount[resultSelection];
        return true;
    }

    /// <summary>
    /// Applies a group at the engineer's tile. Tiles of the chosen type are sameCount minus all
    /// sub-merge counts; for the four-tile example (two 3s, two 2s) that is 2, so the new 4 is
    /// plain and scores 15 × 1, and the sub-merge of 3 adds 10 × 1. Three main tiles would give
    /// special level 1 and score 15 × 2.
    /// </summary>
    private void EngineerMergeConfirm(int tileX, int tileY, int mergeResultType, int sameCount, ref int[] foundSame, ref int[] mergeableSubObj, ref int[] mergeableSubObjCount)
    {
        // 낮은 등급의 오브젝트 수 계산
        int mainObjLevel = sameCount;
        for (int x = 0; x < 3; x++)
            mainObjLevel -= mergeableSubObjCount[x];

        // 같은 오브젝트가 기록된 위치 중 가장 마지막 위치의 오브젝트를 가장 상위로 대체
        // 같은 오브젝트를 빈 칸으로 표시
        m_TileSet[tileY + tileX * 6].onTileObj = mergeResultType;
        if (mainObjLevel == 2)
        {
            m_TileSet[tileY + tileX * 6].specialObjChecker = 0;
            SetOnTileSprite(tileY + tileX * 6);
        }
        else
        {
            m_TileSet[tileY + tileX * 6].specialObjChecker = mainObjLevel - 2;
            SetOnTileSprite(tileY + tileX * 6);
        }
        IncreaseScore(m_ScoreTable_Obj[m_TileSet[tileY + tileX * 6].onTileObj] * (mainObjLevel - 1), tileY + tileX * 6);
        IncreaseGoldByObject(m_TileSet[tileY + tileX * 6].onTileObj);
        // Goal and quest check for the result, with the special level taken from the main-tile
        // count.
        CheckStageGoalObj(m_TileSet[tileY + tileX * 6].onTileObj, mainObjLevel - 2, tileY + tileX * 6);

        // 개발불능지역 판정
        ClearDevTile(tileY + tileX * 6, mergeResultType);
        // Sub-merges are recorded from index 0 upward, so the first empty entry ends the list.
        for (int x = 0; x < 3; x++)
        {
            if (mergeableSubObj[x] > 0)
            {
                IncreaseScore(m_ScoreTable_Obj[mergeableSubObj[x]] * (mergeableSubObjCount[x] - 1), tileY + tileX * 6);
                IncreaseGoldByObject(mergeableSubObj[x]);
                // Each sub-merge also counts as building its type for the goals, with its own
                // special level from its count.
                CheckStageGoalObj(mergeableSubObj[x], mergeableSubObjCount[x] - 2, tileY + tileX * 6);
            }
            else
            {
                break;
            }
        }


        // Distrupter 병합 가능 확인 처리
        if (CheckDistrupterDecrease(tileY + tileX * 6, ref foundSame, sameCount) == false)
        {
            // Disrupters next to the group or the engineer's tile are hit while the consumed tiles
            // still hold their types; only when none was hit does a random disrupter action
            // follow.
            ProcessDistrupterAction();
        }


        // 같은 오브젝트의 갯수만큼 OnTile 위의 오브젝트를 제거한다.
        for (int y = 0; y < sameCount; y++)
        {
            // 합쳐지는 오브젝트가 제자리로 돌아가는 애니메이션을 붙인다.
            SetSprMove(foundSame[y], tileY + tileX * 6, m_TileSet[foundSame[y]].onTileObj);
            // Each consumed tile flies to the engineer's tile before ClearObj empties it, since
            // the flight sprite is read from the tile's type; ClearObj receives the result type
            // for the development-tile test beneath.
            ClearObj(foundSame[y], mergeResultType);
        }
    }

    /// <summary>
    /// Previews what placing objType at a tile would merge: sets m_TileTryingToPlace to that tile
    /// and starts the move animation on every tile that would be consumed. Without forcePosition
    /// the tile comes from the mouse, without forceType the type is the next object. Returns true
    /// when anything is previewed.
    /// </summary>
    private bool SetMergeCandidateAnimation(int forceType = 0, int forcePosition = -1)
    {
        int x = 0;
        int y = 0;
        if (forcePosition == -1)
        {
            if (!DetectClickPosition(ref x, ref y))
                return false;
        }
        else
        {
            // forcePosition is a board index, split back into column and row.
            x = forcePosition / 6;
            y = forcePosition % 6;
        }

        int objType;
        if (forceType != 0)
        {
            objType = forceType;
        }
        else
        {
            objType = m_NextObjType;
        }
        m_TileTryingToPlace = y + x * 6;

        // 병합 기술자
        if (objType == 33)
        {
            int mergeResultType = 0;
            int candidateSize = 0;
            int[] foundSame = new int[8];
            int[] subObjs = new int[3];
            int[] subObjCounts = new int[3];

            // The engineer preview uses the same group search as the real merge.
            if (GetEngineerMergeCandidate(x, y, ref mergeResultType, ref candidateSize, ref foundSame, ref subObjs, ref subObjCounts))
            {
                for (int a = 0; a < candidateSize; a++)
                {
                    AddMovingObj(foundSame[a], m_TileTryingToPlace);
                }

                return true;
            }

            return false;
        }
        else if (objType >= 1 && objType <= 32)
        {
            int candidateCount = 0;
            int[] mergeCandidate = new int[8];

            // Family types: the chain is simulated by asking for groups of objType, then objType +
            // 1, up to four levels, stopping at the first level without a group; the board is not
            // changed, so each level only sees tiles already next to the target.
            for (int i = 0; i < 4; i++)
            {
                int candidateSize = 0;
                int[] checkCandidate = new int[8];
                if (GetMergeCandidate(x, y, objType + i, ref candidateSize, ref checkCandidate))
                {
                    for (int a = 0; a < candidateSize; a++)
                    {
                        mergeCandidate[candidateCount] = checkCandidate[a];
                        candidateCount++;
                    }
                }
                else
                {
                    break;
                }
            }

            if (candidateCount > 0)
            {
                for (int i = 0; i < candidateCount; i++)
                {
                    AddMovingObj(mergeCandidate[i], m_TileTryingToPlace);
                }
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Merge 병합 Animation을 위한 사전 처리
    /// </summary>
    /// <param name="p_Start"></param>
    /// <param name="p_Destination"></param>
    private void AddMovingObj(int p_Start, int p_Destination)
    {
        // The list holds each index once, but the animation message is sent on every call, which
        // retargets a tile that is already moving.
        if (m_ListMovingObj.IndexOf(p_Start) == -1)
        {
            m_ListMovingObj.Add(p_Start);
        }

        m_OnTile[p_Start].SendMessage("StartAnimation", m_OnTile[p_Destination].transform.position);
    }
    /// <summary>
    /// Merge 병합 Animation을 종료
    /// </summary>
    /// <param name="p_Position"></param>
    private void DeleteMovingObj(int p_Position)
    {
        // FinishAnimation is sent whether or not the index was listed.
        if (m_ListMovingObj.IndexOf(p_Position) != -1)
        {
            m_ListMovingObj.Remove(p_Position);
        }

        m_OnTile[p_Position].SendMessage("FinishAnimation");
    }

    /// <summary>
    /// MovingObjAny 리스트 정리
    /// </summary>
    private void ResetMovingObjList()
    {
        int i = 0;
        // Removes from the front until empty; each DeleteMovingObj removes its entry, so the list
        // shrinks by one per pass. The cap of ten passes ends the loop if it does not shrink and
        // is reported below; entries past the tenth stay listed.
        for (; m_ListMovingObj.Count > 0 && i < 10; i++)
        {
            DeleteMovingObj(m_ListMovingObj[0]);
        }
        if (i >= 10)
        {
            Debug.Log("ALERT, List doesn't work as intended.");
        }
    }

    /// <summary>
    /// Accepts an excavator only on a tile holding a family object (1–32) and starts its animation;
    /// the object is removed later by ProcessExcavator once Update sees the animation end. A fully
    /// free tile gives 4, spending the item, and anything else 0.
    /// </summary>
    private int ProcessExcavatorAction(int tileX, int tileY)
    {
        if (m_TileSet[tileY + tileX * 6].onTileObj >= 1 && m_TileSet[tileY + tileX * 6].onTileObj <= 32)
        {
            m_ExcavaterPositionX = tileX;
            m_ExcavaterPositionY = tileY;

            m_ExcavatorNode.enabled = true;
            m_ExcavatorNode.transform.position = m_OnTile[tileY + tileX * 6].transform.position;
            // The hint is hidden while the excavator works.
            m_NextObjOnMap.gameObject.SetActive(false);
            m_ExcavatorAnimator.SetTrigger("Action");

            return 3;
        }
        else if (m_TileSet[tileY + tileX * 6].distrupterType == 0 && m_TileSet[tileY + tileX * 6].deactivatedTile == 0 && m_TileSet[tileY + tileX * 6].rabbit == RabbitDirectionInfo.NO_RABBIT)
        {
            return 4;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Runs after the dig animation. It checks that an object is still there, hits each orthogonal
    /// disrupter this object can affect (tested before the tile is cleared, since the rule reads
    /// the object's type), rolls a random disrupter action if none was hit, takes back the object's
    /// score and clears the tile.
    /// </summary>
    private void ProcessExcavator()
    {
        if (m_TileSet[m_ExcavaterPositionY + m_ExcavaterPositionX * 6].onTileObj >= 1 && m_TileSet[m_ExcavaterPositionY + m_ExcavaterPositionX * 6].onTileObj <= 32)
        {
            bool adjoinedDistrupterCheck = false;

            if (m_ExcavaterPositionX > 0)
            {
                if (CheckDistrupterDecreaseCondition(m_ExcavaterPositionY + (m_ExcavaterPositionX - 1) * 6, m_ExcavaterPositionY + m_ExcavaterPositionX * 6))
                {
                    ProcessAffectedDistrupter(m_ExcavaterPositionY + (m_ExcavaterPositionX - 1) * 6);
                    adjoinedDistrupterCheck = true;
                }
            }

            if (m_ExcavaterPositionY > 0)
            {
                if (CheckDistrupterDecreaseCondition(m_ExcavaterPositionY - 1 + m_ExcavaterPositionX * 6, m_ExcavaterPositionY + m_ExcavaterPositionX * 6))
                {
                    ProcessAffectedDistrupter(m_ExcavaterPositionY - 1 + m_ExcavaterPositionX * 6);
                    adjoinedDistrupterCheck = true;
                }
            }

            if (m_ExcavaterPositionX < 5)
            {
                if (CheckDistrupterDecreaseCondition(m_ExcavaterPositionY + (m_ExcavaterPositionX + 1) * 6, m_ExcavaterPositionY + m_ExcavaterPositionX * 6))
                {
                    ProcessAffectedDistrupter(m_ExcavaterPositionY + (m_ExcavaterPositionX + 1) * 6);
                    adjoinedDistrupterCheck = true;
                }
            }

            if (m_ExcavaterPositionY < 5)
            {
                if (CheckDistrupterDecreaseCondition(m_ExcavaterPositionY + 1 + m_ExcavaterPositionX * 6, m_ExcavaterPositionY + m_ExcavaterPositionX * 6))
                {
                    ProcessAffectedDistrupter(m_ExcavaterPositionY + 1 + m_ExcavaterPositionX * 6);
                    adjoinedDistrupterCheck = true;
                }
            }

            if (adjoinedDistrupterCheck == false)
            {
                ProcessDistrupterAction();
            }

            // The object's table score is subtracted and popped up as a negative value; digging a
            // type-5 object costs 30.
            IncreaseScore(m_ScoreTable_Obj[m_TileSet[m_ExcavaterPositionY + m_ExcavaterPositionX * 6].onTileObj] * -1, m_ExcavaterPositionY + m_ExcavaterPositionX * 6);
            // ClearObj receives the removed type, so a development tile beneath it can still
            // crack.
            ClearObj(m_ExcavaterPositionY + m_ExcavaterPositionX * 6, m_TileSet[m_ExcavaterPositionY + m_ExcavaterPositionX * 6].onTileObj);
        }
    }

    /// <summary>
    /// Magician 처리 후 나타나는 결과
    /// 0 : 실패
    /// 5 : 이동 대기
    /// 6 : 빈 칸
    /// </summary>
    /// <param name="tileX"></param>
    /// <param name="tileY"></param>
    private int ProcessMagicianPlace(int tileX, int tileY)
    {
        // Refused on deactivated, disrupter or rabbit tiles.
        if (m_TileSet[tileY + tileX * 6].deactivatedTile > 0)
        {
            return 0;
        }
        else if (m_TileSet[tileY + tileX * 6].distrupterType != 0)
        {
            return 0;
        }
        else if (m_TileSet[tileY + tileX * 6].rabbit != RabbitDirectionInfo.NO_RABBIT)
        {
            return 0;
        }
        else if (m_TileSet[tileY + tileX * 6].onTileObj == 0)
        {
            // An empty free tile spends the magician with no effect.
            return 6;
        }
        else
        {
            // EnableCandidate Checker
            bool isSurrounded = true;

            // The object can move only if at least one orthogonal neighbour is free (no
            // deactivation, disrupter, object or rabbit); the else-if chain stops at the first
            // free one.
            if (tileX > 0 && (m_TileSet[tileY + (tileX - 1) * 6].deactivatedTile == 0 && m_TileSet[tileY + (tileX - 1) * 6].distrupterType == 0 && m_TileSet[tileY + (tileX - 1) * 6].onTileObj == 0 && m_TileSet[tileY + (tileX - 1) * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                isSurrounded = false;
            else if (tileY > 0 && (m_TileSet[tileY - 1 + tileX * 6].deactivatedTile == 0 && m_TileSet[tileY - 1 + tileX * 6].distrupterType == 0 && m_TileSet[tileY - 1 + tileX * 6].onTileObj == 0 && m_TileSet[tileY - 1 + tileX * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                isSurrounded = false;
            else if (tileX < 5 && (m_TileSet[tileY + (tileX + 1) * 6].deactivatedTile == 0 && m_TileSet[tileY + (tileX + 1) * 6].distrupterType == 0 && m_TileSet[tileY + (tileX + 1) * 6].onTileObj == 0 && m_TileSet[tileY + (tileX + 1) * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                isSurrounded = false;
            else if (tileY < 5 && (m_TileSet[tileY + 1 + tileX * 6].deactivatedTile == 0 && m_TileSet[tileY + 1 + tileX * 6].distrupterType == 0 && m_TileSet[tileY + 1 + tileX * 6].onTileObj == 0 && m_TileSet[tileY + 1 + tileX * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                isSurrounded = false;

            if (isSurrounded)
            {
                return 0;
            }
            else
            {
                // Navigation
                m_MagicianActingSeq = 1;
                // Sequence 1 routes the next release in Update to ProcessMagicMove; m_NextObjType
                // stays 35 until the move ends.
                m_MagicianNode.enabled = true;
                m_MagicianNode.transform.position = m_OnTile[tileY + tileX * 6].transform.position;
                m_MagicianAnimator.SetTrigger("Standby");
                m_MagicianPositionX = tileX;
                m_MagicianPositionY = tileY;

                // NextObj Update
                m_NextObj.sprite = m_ObjSprite[0];
                // The next-object image was set to the empty sprite and the hint cleared, so
                // nothing suggests a new placement while a target is chosen.
                m_NextObjOnMap.sprite = null;


                // Each free neighbour gets its marker; the same free-tile rule as above decides
                // which.
                if (tileX > 0 && (m_TileSet[tileY + (tileX - 1) * 6].deactivatedTile == 0 && m_TileSet[tileY + (tileX - 1) * 6].distrupterType == 0 && m_TileSet[tileY + (tileX - 1) * 6].onTileObj == 0 && m_TileSet[tileY + (tileX - 1) * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                {
                    m_MagicMoveSelection[0].enabled = true;
                    m_MagicMoveSelection[0].transform.position = m_OnTile[tileY + (tileX - 1) * 6].transform.position;
                }
                if (tileY > 0 && (m_TileSet[tileY - 1 + tileX * 6].deactivatedTile == 0 && m_TileSet[tileY - 1 + tileX * 6].distrupterType == 0 && m_TileSet[tileY - 1 + tileX * 6].onTileObj == 0 && m_TileSet[tileY - 1 + tileX * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                {
                    m_MagicMoveSelection[1].enabled = true;
                    m_MagicMoveSelection[1].transform.position = m_OnTile[tileY - 1 + tileX * 6].transform.position;
                }
                if (tileX < 5 && (m_TileSet[tileY + (tileX + 1) * 6].deactivatedTile == 0 && m_TileSet[tileY + (tileX + 1) * 6].distrupterType == 0 && m_TileSet[tileY + (tileX + 1) * 6].onTileObj == 0 && m_TileSet[tileY + (tileX + 1) * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                {
                    m_MagicMoveSelection[2].enabled = true;
                    m_MagicMoveSelection[2].transform.position = m_OnTile[tileY + (tileX + 1) * 6].transform.position;
                }
                if (tileY < 5 && (m_TileSet[tileY + 1 + tileX * 6].deactivatedTile == 0 && m_TileSet[tileY + 1 + tileX * 6].distrupterType == 0 && m_TileSet[tileY + 1 + tileX * 6].onTileObj == 0 && m_TileSet[tileY + 1 + tileX * 6].rabbit == RabbitDirectionInfo.NO_RABBIT))
                {
                    m_MagicMoveSelection[3].enabled = true;
                    m_MagicMoveSelection[3].transform.position = m_OnTile[tileY + 1 + tileX * 6].transform.position;
                }

                return 5;
            }
        }
    }
    /// <summary>
    /// Handles the release while the magician waits for a target. Only a free orthogonal neighbour
    /// is accepted; any other release keeps sequence 1 and the markers, so the player can choose
    /// again.
    /// </summary>
    private void ProcessMagicMove()
    {
        int tileX = 0;
        int tileY = 0;

        if (DetectClickPosition(ref tileX, ref tileY) == false)
        {
            return;
        }
        if ((tileX == m_MagicianPositionX - 1 && tileY == m_MagicianPositionY) ||
            (tileX == m_MagicianPositionX + 1 && tileY == m_MagicianPositionY) ||
            (tileX == m_MagicianPositionX && tileY == m_MagicianPositionY - 1) ||
            (tileX == m_MagicianPositionX && tileY == m_MagicianPositionY + 1))
        {
            if (m_TileSet[tileY + tileX * 6].deactivatedTile == 0 && m_TileSet[tileY + tileX * 6].distrupterType == 0 && m_TileSet[tileY + tileX * 6].onTileObj == 0 && m_TileSet[tileY + tileX * 6].rabbit == RabbitDirectionInfo.NO_RABBIT)
            {
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.ACTION_MAGICIAN);
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.USEITEM_MAGICIAN, GetOnTileObjPosition(tileY + tileX * 6));
                // The destination becomes the hint anchor.
                m_LastPlaced = tileY + tileX * 6;

                // The snapshot taken at this release becomes the undo state.
                SaveForUndo();

                // Sequence 2 stops releases from choosing targets and makes SprMoverFinish call
                // ProcessMagicFinish when the flight ends.
                m_MagicianActingSeq = 2;
                m_MagicianAnimator.SetTrigger("Action");

                m_MagicDestination = tileY + tileX * 6;
                // The object flies on a sprite mover; the board data still holds it at the source
                // until ProcessMagicFinish.
                SetSprMove(m_MagicianPositionY + m_MagicianPositionX * 6, m_MagicDestination, m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj);
                // The source renderer shows the empty sprite during the flight.
                m_OnTile[m_MagicianPositionY + m_MagicianPositionX * 6].sprite = m_ObjSprite[0];

                for (int i = 0; i < 4; i++)
                {
                    m_MagicMoveSelection[i].enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Completes the move: lifts object type and special level off the source, clears the source,
    /// and places them at the destination through ProcessTilePlace with isMagic set, so they can
    /// merge there, then runs the usual end-of-turn steps.
    /// </summary>
    private void ProcessMagicFinish()
    {
        int originalObj = m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj;
        int specialObjChecker = m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].specialObjChecker;

        // The source must be emptied before placement, or the moved object would find its own old
        // tile as a same-type merge partner next to the destination.
        m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].onTileObj = 0;
        m_TileSet[m_MagicianPositionY + m_MagicianPositionX * 6].specialObjChecker = 0;

        m_MagicianActingSeq = 0;
        // tileX, tileY, isMagic, originalObj, specialObjChecker
        int placeResult = ProcessTilePlace(m_MagicDestination / 6, m_MagicDestination % 6, true, originalObj, specialObjChecker);
        if (placeResult == 1 || placeResult == 7 || placeResult == 3)
        {
            if (m_StageObjective == (int)ObjectiveType.OBJTYPE_ESCAPERABBITS)
                ProcessRabbitAction();

            if (CheckMissionSuccess() == false && CheckGameOver())
            {
                m_InGameUIMgr.OpenGameOverPanel();
                m_IsStageGoing = false;
            }
            else
            {
                // Otherwise the turn advances and a new next object is drawn.
                IncreaseTurnNo();
                RefreshNextObject();
            }
        }
        else
        {
            // Any other result still draws a new next object but keeps the turn number.
            RefreshNextObject();
        }
    }

    /// <summary>
    /// One merge step at a tile: when GetMergeCandidate finds at least two linked partners of the
    /// tile's type, the type rises by one, partners fly in and are cleared, and score, gold and
    /// special level are set. A 1 beside two linked 1s becomes a plain 2 scoring 3 × 1; with three
    /// partners it becomes special level 1 and scores 3 × 2.
    /// </summary>
    private bool MergeIfPossible(int tileX, int tileY, ref bool p_IsDistrupterAffected)
    {
        int sameOneCounter = 0;
        int[] foundSameOnes = new int[8];

        if (GetMergeCandidate(tileX, tileY, m_TileSet[tileY + tileX * 6].onTileObj, ref sameOneCounter, ref foundSameOnes))
        {
            m_TileSet[tileY + tileX * 6].onTileObj++;

            // The development tile under the merged tile is tested with the new type.
            ClearDevTile(tileY + tileX * 6, m_TileSet[tileY + tileX * 6].onTileObj);

            // Disrupters are hit before the partners are cleared because the hit rules read the
            // partners' types.
            p_IsDistrupterAffected = CheckDistrupterDecrease(tileY + tileX * 6, ref foundSameOnes, sameOneCounter);

            for (int i = 0; i < sameOneCounter; i++)
            {
                // 합쳐지는 오브젝트가 제자리로 돌아가는 애니메이션을 붙인다.
                SetSprMove(foundSameOnes[i], tileY + tileX * 6, m_TileSet[foundSameOnes[i]].onTileObj);
                // SetSprMove reads the partner's type before ClearObj empties it; ClearObj
                // receives the new type for the development-tile test under the partner.
                ClearObj(foundSameOnes[i], m_TileSet[tileY + tileX * 6].onTileObj);
            }

            // 스페셜 오브젝트 표시 처리
            if (sameOneCounter == 2)
            {
                // 일반
                m_TileSet[tileY + tileX * 6].specialObjChecker = 0;
                SetOnTileSprite(tileY + tileX * 6);
            }
            else
            {

                // 스페셜
                m_TileSet[tileY + tileX * 6].specialObjChecker = sameOneCounter - 2;
                // Two partners make a plain object; more give special level partners − 2, for
                // example four partners give level 2.
                SetOnTileSprite(tileY + tileX * 6);
            }

            // Score is the new type's table value times partners − 1.
            IncreaseScore(m_ScoreTable_Obj[m_TileSet[tileY + tileX * 6].onTileObj] * (sameOneCounter - 1), tileY + tileX * 6);
            IncreaseGoldByObject(m_TileSet[tileY + tileX * 6].onTileObj);

            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Collects tiles of searchObjType linked to the tile: each direct neighbour of that type plus
    /// that neighbour's own same-type neighbours other than the tile itself; two or more means a
    /// merge. The tile's stored type, not searchObjType, decides the refusal for 8–16 and 24–32, so
    /// merging stops at 8 and 24. Counting continues from the incoming counter, so callers pass 0
    /// and a fresh array.
    /// </summary>
    private bool GetMergeCandidate(int tileX, int tileY, int searchObjType, ref int sameOneCounter, ref int[] foundSameOnes)
    {
        int foundMerge = -1;
        int foundMergeMore = -1;

        if ((m_TileSet[tileY + tileX * 6].onTileObj >= 8 && m_TileSet[tileY + tileX * 6].onTileObj <= 16) || (m_TileSet[tileY + tileX * 6].onTileObj >= 24 && m_TileSet[tileY + tileX * 6].onTileObj <= 32))
        {
            // 최대치의 인간은 병합할 후보 대상을 찾지 않음
            return false;
        }

        // 4방향으로 묶이는 Object가 존재하는지 확인함
        // 0 : 좌 1 : 하 2 : 우 3 : 상
        for (int d = 0; d < 4; d++)
        {
            // Direction order is 0 for x − 1, 1 for y + 1, 2 for x + 1, 3 for y − 1.
            foundMerge = FindLinkedSameObj(searchObjType, tileX, tileY, d);
            if (foundMerge != -1)
            {
                foundSameOnes[sameOneCounter] = foundMerge;
                sameOneCounter++;
                for (int x = 0; x < 4; x++)
                {
                    foundMergeMore = FindLinkedSameObj(searchObjType, foundMerge / 6, foundMerge % 6, x);
                    if (foundMergeMore != -1 && foundMergeMore != tileY + tileX * 6)
                    {
                        // The array holds eight entries; writing past them is caught and the board
                        // is logged row by row instead.
                        try
                        {
                            foundSameOnes[sameOneCounter] = foundMergeMore;
                            sameOneCounter++;
                        }
                        catch (System.Exception)
                        {
                            Debug.Log("##########################################################################################################################################################################################");
                            Debug.Log("### Critical Error, MergeCandidate Failure : Tile(" + tileX + "," + tileY + "), sameOneCounter(" + sameOneCounter + ")foundSameOnes(" + foundSameOnes[0] + "," + foundSameOnes[0] + "," + foundSameOnes[0] + "," + foundSameOnes[0] + "," + foundSameOnes[0] + "," + foundSameOnes[0] + "," + foundSameOnes[0] + "," + foundSameOnes[0] + ")");
                            Debug.Log(m_TileSet[5].onTileObj + "," + m_TileSet[11].onTileObj + "," + m_TileSet[17].onTileObj + "," + m_TileSet[23].onTileObj + "," + m_TileSet[29].onTileObj + "," + m_TileSet[35].onTileObj);
                            Debug.Log(m_TileSet[4].onTileObj + "," + m_TileSet[10].onTileObj + "," + m_TileSet[16].onTileObj + "," + m_TileSet[22].onTileObj + "," + m_TileSet[28].onTileObj + "," + m_TileSet[34].onTileObj);
                            Debug.Log(m_TileSet[3].onTileObj + "," + m_TileSet[9].onTileObj + "," + m_TileSet[15].onTileObj + "," + m_TileSet[21].onTileObj + "," + m_TileSet[27].onTileObj + "," + m_TileSet[33].onTileObj);
                            Debug.Log(m_TileSet[2].onTileObj + "," + m_TileSet[8].onTileObj + "," + m_TileSet[14].onTileObj + "," + m_TileSet[20].onTileObj + "," + m_TileSet[26].onTileObj + "," + m_TileSet[32].onTileObj);
                            Debug.Log(m_TileSet[1].onTileObj + "," + m_TileSet[7].onTileObj + "," + m_TileSet[13].onTileObj + "," + m_TileSet[19].onTileObj + "," + m_TileSet[25].onTileObj + "," + m_TileSet[31].onTileObj);
                            Debug.Log(m_TileSet[0].onTileObj + "," + m_TileSet[6].onTileObj + "," + m_TileSet[12].onTileObj + "," + m_TileSet[18].onTileObj + "," + m_TileSet[24].onTileObj + "," + m_TileSet[30].onTileObj);
                            Debug.Log("##########################################################################################################################################################################################");
                        }
                    }
                }
            }
        }

        if (sameOneCounter >= 2)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Setting Tile Sprite
    /// </summary>
    /// <param name="p_Position"></param>
    /// <param name="p_IsFirstSetup"></param>
    private void SetOnTileSprite(int p_Position, bool p_IsFirstSetup = false)
    {
        // Redraws one tile from m_TileSet in priority order: deactivation, then desert, flood or
        // ghost disrupter, then the object. Type 0 draws m_ObjSprite[0], the sprite used elsewhere
        // to blank a tile.
        bool isNeedGhostAni = false;

        if (p_IsFirstSetup)
        {
            // First setup stops any ghost animation left from a previous stage.
            m_OnTile[p_Position].GetComponent<OnMapTile>().StopGhostAnimation();
        }

        // Old disrupter effect children tagged DistEffect are removed so redraws do not stack
        // them; Destroy takes effect at the end of the frame, so childCount and the indices stay
        // stable during this loop. The desert and flood branches then add a fresh effect for the
        // current level.
        for (int i = 0; i < m_OnTile[p_Position].transform.childCount; i++)
            if (m_OnTile[p_Position].transform.GetChild(i).tag == "DistEffect")
                Destroy(m_OnTile[p_Position].transform.GetChild(i).gameObject);

        if (m_TileSet[p_Position].deactivatedTile != 0)
        {
            m_OnTile[p_Position].sprite = m_DeactivatedSprite[m_TileSet[p_Position].deactivatedTile];
        }
        else if (m_TileSet[p_Position].distrupterType == 1)
        {
            m_OnTile[p_Position].sprite = m_DistrupterSprite_Desert[m_TileSet[p_Position].distrupterLv];

            GameObject go = Instantiate(m_Prefab_DistEffect_Desert, m_OnTile[p_Position].transform);
            DistEffect de = go.GetComponent<DistEffect>();
            // The effect receives the level and the disrupter type number.
            de.SetEffect(m_TileSet[p_Position].distrupterLv, 1);
        }
        else if (m_TileSet[p_Position].distrupterType == 2)
        {
            m_OnTile[p_Position].sprite = m_DistrupterSprite_Flood[m_TileSet[p_Position].distrupterLv];

            GameObject go = Instantiate(m_Prefab_DistEffect_Flood, m_OnTile[p_Position].transform);
            DistEffect de = go.GetComponent<DistEffect>();
            de.SetEffect(m_TileSet[p_Position].distrupterLv, 2);
        }
        else if (m_TileSet[p_Position].distrupterType == 3)
        {
            m_OnTile[p_Position].sprite = m_DistrupterSprite_Ghost[m_TileSet[p_Position].distrupterLv];

            // Ghost tiles hand their look to OnMapTile's animation and skip the die call below.
            m_OnTile[p_Position].GetComponent<OnMapTile>().SetGhostSBAnimation(m_TileSet[p_Position].distrupterLv);
            isNeedGhostAni = true;
        }
        else if (m_TileSet[p_Position].onTileObj <= 32)
        {
            Debug.Log("SOTS Check( " + p_Position + ") : OTO:" + m_TileSet[p_Position].onTileObj + ", SOC:" + m_TileSet[p_Position].specialObjChecker + ", Dis:" + m_TileSet[p_Position].distrupterType + "(" + m_TileSet[p_Position].distrupterLv + ")");

            try
            {
                if (m_TileSet[p_Position].specialObjChecker == 0)
                {
                    m_OnTile[p_Position].sprite = m_ObjSprite[m_TileSet[p_Position].onTileObj];
                }
                else
                {
                    // Special levels above 3 reuse the third special sprite: level 1 uses index 0,
                    // level 4 uses index 2.
                    m_OnTile[p_Position].sprite = m_SpecialObjSprite[m_TileSet[p_Position].onTileObj - 1][(m_TileSet[p_Position].specialObjChecker - 1 > 2) ? 2 : (m_TileSet[p_Position].specialObjChecker - 1)];
                }
            }
            catch (Exception)
            {
                // A bad index is caught and the whole board is logged.
                Debug.Log("SOTS Error!!!");
                for (int xxx = 0; xxx < 36; xxx++)
                {
                    Debug.Log(xxx + " : " + m_TileSet[xxx].onTileObj + "(" + m_TileSet[xxx].specialObjChecker + "), " + m_TileSet[xxx].deactivatedTile + ", " + m_TileSet[xxx].distrupterType + ", " + m_TileSet[xxx].distrupterLv + ", " + m_TileSet[xxx].rabbit);
                }
            }
        }

        if (isNeedGhostAni == false && p_IsFirstSetup == false)
        {
            // Every redraw that is neither a ghost nor first setup calls SetGhostDieAnimation,
            // including tiles that never held a ghost.
            m_OnTile[p_Position].GetComponent<OnMapTile>().SetGhostDieAnimation();
        }
    }

    /// <summary>
    /// 오브젝트가 설치되었을 때 설치된 위치에서 별 효과 발동
    /// </summary>
    /// <param name="tileX"></param>
    /// <param name="tileY"></param>
    private void DisplayPlaceObjEffect(int tileX, int tileY)
    {
        // Moves the next of the two star effects to the tile and retriggers all its child
        // animators.
        m_PlaceObjEffect[m_PlaceObjEffectPointer].transform.position = m_OnTile[tileY + tileX * 6].transform.position;

        Animator[] anis = m_PlaceObjEffect[m_PlaceObjEffectPointer].GetComponentsInChildren<Animator>();
        foreach (Animator ani in anis)
        {
            ani.SetTrigger("Action");
        }

        // Wraps the two-slot ring.
        if (++m_PlaceObjEffectPointer == 2)
            m_PlaceObjEffectPointer = 0;
    }

    /// <summary>
    /// 디스플레이 하드코딩
    /// </summary>
    /// <param name="p_Position"></param>
    /// <param name="p_Sort"></param>
    private void DisplayEffect(int p_Position, EffectSort p_Sort)
    {
        // Plays one tile effect by animator trigger on the next pooled effect object; removal and
        // creation effects go on the front sorting layer, development-tile crushes on the back
        // layer.
        m_OnTileEffects[m_OnTileEffectsPointer].transform.position = m_OnTile[p_Position].transform.position;

        switch (p_Sort)
        {
            case EffectSort.DESTROY_OBJ:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Front";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Destroy_Obj");
                break;

            case EffectSort.DISTRUPTER_DESTROY_DESERT:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Front";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Destroy_Desert");
                break;

            case EffectSort.DISTRUPTER_DESTROY_FLOOD:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Front";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Destroy_Flood");
                break;

            case EffectSort.DISTRUPTER_DESTROY_GHOST:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Front";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Destroy_Ghost");
                break;

            case EffectSort.DEVTILE_CRUSH_STONE:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Back";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Crush_Stone");
                break;

            case EffectSort.DEVTILE_CRUSH_STEEL:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Back";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Crush_Steel");
                break;

            case EffectSort.DEVTILE_CRUSH_WASTELAND:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Back";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Crush_Wasteland");
                break;

            case EffectSort.DISTRUPTER_CREATING:
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<SpriteRenderer>().sortingLayerName = "ObjEffect_Front";
                m_OnTileEffects[m_OnTileEffectsPointer].GetComponent<Animator>().SetTrigger("Create_Distrupter");
                break;
        }


        // Wraps the nine-slot ring.
        if (++m_OnTileEffectsPointer == 9)
            m_OnTileEffectsPointer = 0;
    }

    /// <summary>
    /// 스테이지 클리어 조건 중 오브젝트가 있을 때 그 오브젝트를 확인하는 코드
    /// </summary>
    /// <param name="p_ObjType"></param>
    /// <param name="p_SpObjType"></param>
    /// <param name="p_Position"></param>
    private void CheckStageGoalObj(int p_ObjType, int p_SpObjType, int p_Position)
    {
        // Only the first slot for this type that still needs more is advanced, one per call; once
        // that slot is full, a later slot with the same type counts instead.
        for (int i = 0; i < 4; i++)
        {
            if (m_GoalObj[i] == p_ObjType && m_GoalObjNum[i] > m_GoalAchieved[i])
            {
                m_GoalAchieved[i]++;

                // 앞에서부터 OTO / 위치 / 골 번호 / Turn Number
                int[] objInfo = { p_ObjType, p_Position, i, m_NumOfTurn };
                // The marker receives type, board index, goal slot and turn, in that order.
                m_InGameUIMgr.SetGoalObjMarkerMove(objInfo);

                break;
            }
        }

        // Quest 부분
        if (p_ObjType == 2)
        {
            // Quest reports cover nature types 2–5 and city types 18–21; the special variant only
            // for 2, 3, 18 and 19 with a special level above 0.
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_NATURE_2, GetOnTileObjPosition(p_Position));
            if (p_SpObjType > 0)
            {
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.SPOBJ_NATURE_2, GetOnTileObjPosition(p_Position));
            }
        }
        else if (p_ObjType == 3)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_NATURE_3, GetOnTileObjPosition(p_Position));
            if (p_SpObjType > 0)
            {
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.SPOBJ_NATURE_3, GetOnTileObjPosition(p_Position));
            }
        }
        else if (p_ObjType == 4)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_NATURE_4, GetOnTileObjPosition(p_Position));
        }
        else if (p_ObjType == 5)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_NATURE_5, GetOnTileObjPosition(p_Position));
        }
        else if (p_ObjType == 18)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_CITY_2, GetOnTileObjPosition(p_Position));
            if (p_SpObjType > 0)
            {
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.SPOBJ_CITY_2, GetOnTileObjPosition(p_Position));
            }
        }
        else if (p_ObjType == 19)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_CITY_3, GetOnTileObjPosition(p_Position));
            if (p_SpObjType > 0)
            {
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.SPOBJ_CITY_3, GetOnTileObjPosition(p_Position));
            }
        }
        else if (p_ObjType == 20)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_CITY_4, GetOnTileObjPosition(p_Position));
        }
        else if (p_ObjType == 21)
        {
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.OBJ_CITY_5, GetOnTileObjPosition(p_Position));
        }
    }

    /// <summary>
    /// Empties a tile and plays the destroy effect; objType is the type used to test the
    /// development tile below, which callers choose: the merge result for consumed partners, the
    /// removed type for the excavator.
    /// </summary>
    private void ClearObj(int tileIndex, int objType)
    {
        // 해당 칸의 오브젝트를 없앤다.
        m_TileSet[tileIndex].onTileObj = 0;
        m_TileSet[tileIndex].specialObjChecker = 0;

        // 해당 칸에서 이펙트를 보여준다.
        DisplayEffect(tileIndex, EffectSort.DESTROY_OBJ);

        SetOnTileSprite(tileIndex);

        ClearDevTile(tileIndex, objType);
    }

    /// <summary>
    /// Cracks the development tile at tileIndex by one level when objType can affect it: stone (1)
    /// by types 1–16, steel (2) by 17–32, wasteland (3) by any type. Each crack pays the type's
    /// score; at level 0 the tile becomes plain and shows wasteland sprite 0. A level-2 steel tile
    /// under a city merge drops to 1 and shows steel sprite 1.
    /// </summary>
    private void ClearDevTile(int tileIndex, int objType)
    {
        // 해당 위치에 오브젝트가 쓸어지는 DevTile이 존재하는지 확인함 (DevTile)
        bool isDevTileDestroy = false;
        if (m_TileSet[tileIndex].developTileType == 0)
            return;


        // 해당 DevTile이 자갈인지, 철골인지, 황무지인지 확인함 (DevTileType)
        if (m_TileSet[tileIndex].developTileType == 1 && (objType >= 1 && objType <= 16))
            isDevTileDestroy = true;
        else if (m_TileSet[tileIndex].developTileType == 2 && (objType >= 17 && objType <= 32))
            isDevTileDestroy = true;
        else if (m_TileSet[tileIndex].developTileType == 3)
            isDevTileDestroy = true;


        if (isDevTileDestroy)
        {
            // Score is paid before the level drops.
            IncreaseScore(m_ScoreTable_DevTile[m_TileSet[tileIndex].developTileType], tileIndex);

            // DevTile Lv 감소
            m_TileSet[tileIndex].developTileLv--;

            if (m_TileSet[tileIndex].developTileType == 1)
            {
                // asset call : stone crush
                DisplayEffect(tileIndex, EffectSort.DEVTILE_CRUSH_STONE);
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.CRUSH_STONE);
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.DEVTILE_STONE, GetOnTileObjPosition(tileIndex));
            }
            else if (m_TileSet[tileIndex].developTileType == 2)
            {
                // asset call : steel crush
                DisplayEffect(tileIndex, EffectSort.DEVTILE_CRUSH_STEEL);
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.CRUSH_STEEL);
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.DEVTILE_STEEL, GetOnTileObjPosition(tileIndex));
            }
            else if (m_TileSet[tileIndex].developTileType == 3)
            {
                // asset call : wasteland crush
                DisplayEffect(tileIndex, EffectSort.DEVTILE_CRUSH_WASTELAND);
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.CRUSH_WASTELAND);
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.DEVTILE_WASTELAND, GetOnTileObjPosition(tileIndex));
            }

            // The type is reset at level 0 so later calls return early and CheckMissionSuccess
            // counts the tile as cleared.
            if (m_TileSet[tileIndex].developTileLv == 0)
            {
                m_TileSet[tileIndex].developTileType = 0;
                m_DevTile[tileIndex].sprite = m_DevTileSprite_Wasteland[0];
            }
            else if (m_TileSet[tileIndex].developTileType == 1)
            {
                m_DevTile[tileIndex].sprite = m_DevTileSprite_Stone[m_TileSet[tileIndex].developTileLv];
            }
            else if (m_TileSet[tileIndex].developTileType == 2)
            {
                m_DevTile[tileIndex].sprite = m_DevTileSprite_Steel[m_TileSet[tileIndex].developTileLv];
            }
            else if (m_TileSet[tileIndex].developTileType == 3)
            {
                m_DevTile[tileIndex].sprite = m_DevTileSprite_Wasteland[m_TileSet[tileIndex].developTileLv];
            }
        }
    }
    // Distrupter가 지정되었는지 확인하는 것
    private bool CheckDistrupterDecrease(int mainPos, ref int[] foundSameOnes, int sameOneCounter)
    {
        // checkList holds the consumed tiles plus mainPos, the tile that received the merge.
        int[] checkList = new int[sameOneCounter + 1];
        bool isDistrupterAffected = false;
        bool isThisOneAffected;
        for (int i = 0; i < sameOneCounter; i++)
        {
            checkList[i] = foundSameOnes[i];
        }
        checkList[sameOneCounter] = mainPos;

        // Every disrupter on the board is tested against each of its four neighbours; a neighbour
        // in checkList that meets CheckDistrupterDecreaseCondition marks it. A disrupter touched
        // by several listed tiles still loses only one level per call, since the hit is applied
        // once after all four sides.
        for (int i = 0; i < 36; i++)
        {
            isThisOneAffected = false;
            if (m_TileSet[i].distrupterType != 0)
            {
                // 좌
                if (i / 6 > 0)
                {
                    // Index − 6 is one column left and i / 6 > 0 keeps it on the board; the blocks
                    // below do the same for one row down (i − 1, needs i % 6 ≠ 0), one column
                    // right (i + 6) and one row up (i + 1).
                    for (int x = 0; x < sameOneCounter + 1; x++)
                    {
                        if (checkList[x] == i - 6)
                        {
                            if (CheckDistrupterDecreaseCondition(i, checkList[x]))
                            {
                                isThisOneAffected = true;
                                isDistrupterAffected = true;
                                break;
                            }
                        }
                    }
                }
                // 하
                if (i % 6 != 0)
                {
                    for (int x = 0; x < sameOneCounter + 1; x++)
                    {
                        if (checkList[x] == i - 1)
                        {
                            if (CheckDistrupterDecreaseCondition(i, checkList[x]))
                            {
                                isThisOneAffected = true;
                                isDistrupterAffected = true;
                                break;
                            }
                        }
                    }
                }
                // 우
                if (i / 6 != 5)
                {
                    for (int x = 0; x < sameOneCounter + 1; x++)
                    {
                        if (checkList[x] == i + 6)
                        {
                            if (CheckDistrupterDecreaseCondition(i, checkList[x]))
                            {
                                isThisOneAffected = true;
                                isDistrupterAffected = true;
                                break;
                            }
                        }
                    }
                }
                // 상
                if (i % 6 != 5)
                {
                    for (int x = 0; x < sameOneCounter + 1; x++)
                    {
                        if (checkList[x] == i + 1)
                        {
                            if (CheckDistrupterDecreaseCondition(i, checkList[x]))
                            {
                                isThisOneAffected = true;
                                isDistrupterAffected = true;
                                break;
                            }
                        }
                    }
                }
            }
            // ProcessDistrupter with proof.
            if (isThisOneAffected == true)
            {
                ProcessAffectedDistrupter(i);
            }
        }
        // True when any disrupter lost a level, which suppresses the random disrupter action in
        // the callers.
        return isDistrupterAffected;
    }
    // Distrupter가 지정됨
    private bool CheckDistrupterDecreaseCondition(int distrupterPosition, int affecterPosition)
    {
        // Desert (1) is hit only by types 1–16, flood (2) only by 17–32.
        if (m_TileSet[distrupterPosition].distrupterType == 0) // 없을 시
            return false;
        else if (m_TileSet[distrupterPosition].distrupterType == 1) // 사막화
        {
            if (m_TileSet[affecterPosition].onTileObj >= 1 && m_TileSet[affecterPosition].onTileObj <= 16)
                return true;
        }
        else if (m_TileSet[distrupterPosition].distrupterType == 2) // 침수화
        {
            if (m_TileSet[affecterPosition].onTileObj >= 17 && m_TileSet[affecterPosition].onTileObj <= 32)
                return true;
        }
        else // 그 외의 Distrupter
        {
            // Any other non-zero disrupter is hit whatever the affecter tile holds.
            return true;
        }

        return false;
    }

    // Distrupter 제거의 처리
    private void ProcessAffectedDistrupter(int distrupterPosition)
    {
        // Pays the disrupter's score and plays its effect and sound, then lowers its level; at
        // level 1 it is removed and reported to the quest UI, so a level-3 flood needs three hits
        // to disappear.
        IncreaseScore(m_ScoreTable_Distrupter[m_TileSet[distrupterPosition].distrupterType], distrupterPosition);

        // Effect
        if (m_TileSet[distrupterPosition].distrupterType == 1)
        {
            DisplayEffect(distrupterPosition, EffectSort.DISTRUPTER_DESTROY_DESERT);
            SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.DESTROY_DESERT);
        }
        else if (m_TileSet[distrupterPosition].distrupterType == 2)
        {
            DisplayEffect(distrupterPosition, EffectSort.DISTRUPTER_DESTROY_FLOOD);
            SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.DESTROY_FLOOD);
        }
        else if (m_TileSet[distrupterPosition].distrupterType == 3)
        {
            DisplayEffect(distrupterPosition, EffectSort.DISTRUPTER_DESTROY_GHOST);
            SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.DESTROY_GHOST);
        }

        if (m_TileSet[distrupterPosition].distrupterLv == 1)
        {
            if (m_TileSet[distrupterPosition].distrupterType == 3)
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.DIST_GHOST, GetOnTileObjPosition(distrupterPosition));
            else if (m_TileSet[distrupterPosition].distrupterType == 1)
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.DIST_DESERT, GetOnTileObjPosition(distrupterPosition));
            else if (m_TileSet[distrupterPosition].distrupterType == 2)
                m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.DIST_FLOOD, GetOnTileObjPosition(distrupterPosition));

            m_TileSet[distrupterPosition].distrupterType = 0;
            m_TileSet[distrupterPosition].distrupterLv = 0;
        }
        else
        {
            m_TileSet[distrupterPosition].distrupterLv--;
        }

        // Redraw; the sprite index is the lowered level.
        SetOnTileSprite(distrupterPosition);
    }

    /// <summary>
    /// Removal point for the working list; the clear panel cannot open while any rabbit remains
    /// listed.
    /// </summary>
    public void RemoveRabbitInWorkingList(Rabbit p_Rabbit)
    {
        m_List_WorkingRabbits.Remove(p_Rabbit);
    }

    // 이동중이냐의 문제
    private bool IsTileMoving(int tilePosition)
    {
        return false;
    }

    /// <summary>
    /// Returns the board index of the neighbour in the given direction when it holds objType, else
    /// −1; a neighbour past the edge or a direction outside 0–3 also gives −1.
    /// </summary>
    private int FindLinkedSameObj(int objType, int tileX, int tileY, int direction)
    {
        // 0 : 좌 1 : 하 2 : 우 3 : 상
        if (direction == 0)
        {
            if (tileX == 0)
                return -1;
            else if (m_TileSet[tileY + (tileX - 1) * 6].onTileObj == objType)
                return tileY + (tileX - 1) * 6;
            else
                return -1;
        }
        else if (direction == 1)
        {
            if (tileY == 5)
                return -1;
            else if (m_TileSet[tileY + 1 + tileX * 6].onTileObj == objType)
                return tileY + 1 + tileX * 6;
            else
                return -1;
        }
        else if (direction == 2)
        {
            if (tileX == 5)
                return -1;
            else if (m_TileSet[tileY + (tileX + 1) * 6].onTileObj == objType)
                return tileY + (tileX + 1) * 6;
            else
                return -1;
        }
        else if (direction == 3)
        {
            if (tileY == 0)
                return -1;
            else if (m_TileSet[tileY - 1 + tileX * 6].onTileObj == objType)
                return tileY - 1 + tileX * 6;
            else
                return -1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Tests the stage objective and, on success, ends play and starts the clear ceremony; callers
    /// rely on this side effect. An objective value other than the four listed leaves the result
    /// true.
    /// </summary>
    private bool CheckMissionSuccess()
    {
        bool result = true;

        if (m_StageObjective == (int)ObjectiveType.OBJTYPE_BUILDTILE)
        {
            // A slot whose required count is 0 always passes.
            if (m_GoalAchieved[0] < m_GoalObjNum[0] || m_GoalAchieved[1] < m_GoalObjNum[1] || m_GoalAchieved[2] < m_GoalObjNum[2] || m_GoalAchieved[3] < m_GoalObjNum[3])
            {
                result = false;
            }
        }
        else if (m_StageObjective == (int)ObjectiveType.OBJTYPE_CLEARDEVTILE)
        {
            for (int i = 0; i < 36; i++)
            {
                if (m_TileSet[i].developTileType != 0)
                {
                    result = false;
                    break;
                }
            }
        }
        else if (m_StageObjective == (int)ObjectiveType.OBJTYPE_CLEARDISTRUBTER)
        {
            for (int i = 0; i < 36; i++)
            {
                if (m_TileSet[i].distrupterType != 0)
                {
                    result = false;
                    break;
                }
            }
        }
        else if (m_StageObjective == (int)ObjectiveType.OBJTYPE_ESCAPERABBITS)
        {
            for (int i = 0; i < 36; i++)
            {
                if (m_TileSet[i].rabbit != RabbitDirectionInfo.NO_RABBIT)
                {
                    result = false;
                    break;
                }
            }
            // Side rabbits still waiting also block success.
            if (result == true)
            {
                for (int i = 0; i < 12; i++)
                {
                    if (m_SideRabbit[i] != 0)
                    {
                        result = false;
                        break;
                    }
                }
            }
        }


        if (result == true)
        {
            // Stage End
            m_IsStageGoing = false;

            // ParticleStart
            m_Effect_End.gameObject.SetActive(true);
            m_Effect_End.Play();

            // PlaySound
            SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.FIRECRACKER);
            SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.FIRECRACKER, 1.5d, 0.65f);
            SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.FIRECRACKER, 2.3f, 0.30f);
            m_InGameUIMgr.ClosePnlTutorial();
            m_InGameUIMgr.GetQuestUI().RequestQuestCheck_StageClear();

            // The ceremony sets m_isConductingCeremony and advances the turn before its first
            // yield, so both are done when this call returns.
            StartCoroutine(ProcessClearCeremony_2());

            // AB+FB
            string param = string.Format("CS_{0:0000}", UserInfoManager.GetInstance().GetPlayStageIndex());
            // Event name uses the stage index padded to four digits, for example index 7 gives
            // CS_0007.
            AdbrixManager.GetInstance().LogEventFirstTime(param);
            AdbrixManager.GetInstance().LogEventRetention(param);
        }



        return result;
    }

    private IEnumerator ProcessClearCeremony_1()
    {
        m_isConductingCeremony = true;
        bool isContinuing = true;
        IncreaseTurnNo();
        m_NextObjOnMap.sprite = null;

        yield return new WaitForSeconds(0.5f);

        while (isContinuing)
        {
            isContinuing = false;
            for (int i = 0; i < 36; i++)
            {
                int tile = 0;
                tile = (i % 6) * 6 + (5 - i / 6);

                if (m_TileSet[tile].deactivatedTile == 0 && m_TileSet[tile].onTileObj == 0 && m_TileSet[tile].distrupterType == 0 && m_TileSet[tile].rabbit == RabbitDirectionInfo.NO_RABBIT)
                {
                    // 생존 조건 확인 : 상하좌우 중 가장 높은 오브젝트 찾기
                    int ceremonyObj = 1;
                    int highestObj = 0;
                    int highestObjLv = -1;

                    for (int j = 0; j < 4; j++)
                    {
                        int checkTile = 0;
                        if (j == 0 && tile / 6 > 0)
                        {
                            checkTile = tile - 6;
                        }
                        else if (j == 1 && tile / 6 < 5)
                        {
                            checkTile = tile + 6;
                        }
                        else if (j == 2 && tile % 6 > 0)
                        {
                            checkTile = tile - 1;
                        }
                        else if (j == 3 && tile % 6 < 5)
                        {
                            checkTile = tile + 1;
                        }

                        if (m_TileSet[checkTile].onTileObj <= 16)
                        {
                            if (m_TileSet[checkTile].onTileObj - 1 > highestObjLv)
                            {
                                highestObj = m_TileSet[checkTile].onTileObj;
                                highestObjLv = m_TileSet[checkTile].onTileObj - 1;
                            }
                        }
                        else
                        {
                            if (m_TileSet[checkTile].onTileObj - 17 > highestObjLv)
                            {
                                highestObj = m_TileSet[checkTile].onTileObj;
                                highestObjLv = m_TileSet[checkTile].onTileObj - 17;
                            }
                        }
                    }
                    // 보정치
                    if (highestObjLv > 5)
                    {
                        highestObjLv = 4;
                    }

                    // 5%에 5%씩 추가
                    float probSame = 0.05f + 0.05f * highestObjLv;
                    if (UnityEngine.Random.value < probSame)
                    {
                        ceremonyObj = highestObj;
                    }
                    else
                    {
                        int createObj = 0;
                        float normalObjProb = 0.0f;
                        float normalObjTemp = UnityEngine.Random.value;
                        for (createObj = 0; createObj < 32; createObj++)
                        {
                            normalObjProb += m_Prob_NormalObj[createObj];
                            if (normalObjTemp < normalObjProb) // 오브젝트 확정
                            {
                                ceremonyObj = createObj + 1;

                                // 만약 선정된 오브젝트가 최대 오브젝트일 시 낮은 단계의 오브젝트를 선정
                                if (ceremonyObj == highestObj && ceremonyObj != 1 && ceremonyObj != 17)
                                {
                                    ceremonyObj--;
                                }

                                break;
                            }
                        }
                    }

                    m_TileSet[tile].onTileObj = ceremonyObj;
                    if (ceremonyObj != 1 && ceremonyObj != 17)
                    {
                        m_TileSet[tile].specialObjChecker = (int)(UnityEngine.Random.value * 10.0f % 3.0f);
                    }
                    else
                    {
                        m_TileSet[tile].specialObjChecker = 0;
                    }

                    // socSprite
                    if (m_OnTile[tile].GetComponent<OnMapTile>().IsGhostAnimating())
                    {
                        m_OnTile[tile].GetComponent<OnMapTile>().SetSpriteWaiting();
                    }
                    else
                    {
                        SetOnTileSprite(tile);
                    }
                    IncreaseScore(m_ScoreTable_Obj[ceremonyObj] * (1 + m_TileSet[tile].specialObjChecker), tile);
                    IncreaseGoldByObject(ceremonyObj);

                    DisplayPlaceObjEffect(tile / 6, tile % 6);
                    if (ceremonyObj >= 1 && ceremonyObj <= 16)
                        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_NATURE);
                    else if (ceremonyObj >= 17 && ceremonyObj <= 32)
                        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_CITY);
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        m_WaitingClearPanelCounter = 1;
    }

    /// <summary>
    /// Clear ceremony: after a short pause and a wait for ghost animations, fills every free tile
    /// with a generated object placed through ProcessTilePlace in ceremony mode, which scores and
    /// merges but skips goals and disrupter actions, then starts the clear-panel wait in Update.
    /// </summary>
    private IEnumerator ProcessClearCeremony_2()
    {
        m_isConductingCeremony = true;
        IncreaseTurnNo();
        m_NextObjOnMap.sprite = null;

        yield return new WaitForSeconds(0.5f);

        // Waits in 0.1-second steps while any tile is ghost-animating; waitCounter counts the
        // steps that found one, and after 16 such steps the wait gives up.
        bool ghostAniCheck = true;
        int waitCounter = 0;
        while (ghostAniCheck)
        {
            ghostAniCheck = false;
            for (int i = 0; i < 36; i++)
            {
                if (m_OnTile[i].GetComponent<OnMapTile>().IsGhostAnimating())
                {
                    if (waitCounter++ < 16)
                        ghostAniCheck = true;
                    break;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Fill order: tile = (i % 6) * 6 + (5 − i / 6) walks row 5 from column 0 to 5 (i = 0 gives
        // 5, i = 1 gives 11, i = 5 gives 35), then row 4 (i = 6 gives 4), down to row 0.
        for (int i = 0; i < 36; i++)
        {
            int tile = 0;
            tile = (i % 6) * 6 + (5 - i / 6);

            // Only free tiles are filled; any other tile costs one frame.
            if (m_TileSet[tile].deactivatedTile == 0 && m_TileSet[tile].onTileObj == 0 && m_TileSet[tile].distrupterType == 0 && m_TileSet[tile].rabbit == RabbitDirectionInfo.NO_RABBIT)
            {
                // 생성 조건 확인 : 상하좌우 오브젝트를 확인하여 생성 condition 잡기
                int ceremonyObj = 1;
                int highestObj = 0;
                int highestObjLv = -1;

                // Finds the highest-level orthogonal neighbour; level is type − 1 up to 16 and
                // type − 17 above, and an empty neighbour's level of −1 never wins.
                for (int j = 0; j < 4; j++)
                {
                    int checkTile = 0;
                    if (j == 0 && tile / 6 > 0)
                    {
                        checkTile = tile - 6;
                    }
                    else if (j == 1 && tile / 6 < 5)
                    {
                        checkTile = tile + 6;
                    }
                    else if (j == 2 && tile % 6 > 0)
                    {
                        checkTile = tile - 1;
                    }
                    else if (j == 3 && tile % 6 < 5)
                    {
                        checkTile = tile + 1;
                    }
                    else
                    {
                        continue;
                    }


                    if (m_TileSet[checkTile].onTileObj <= 16)
                    {
                        if (m_TileSet[checkTile].onTileObj - 1 > highestObjLv)
                        {
                            highestObj = m_TileSet[checkTile].onTileObj;
                            highestObjLv = m_TileSet[checkTile].onTileObj - 1;
                        }
                    }
                    else
                    {
                        if (m_TileSet[checkTile].onTileObj - 17 > highestObjLv)
                        {
                            highestObj = m_TileSet[checkTile].onTileObj;
                            highestObjLv = m_TileSet[checkTile].onTileObj - 17;
                        }
                    }
                }
                // 최대치
                if (highestObjLv > 5)
                {
                    // Levels above 5 are lowered to 4.
                    highestObjLv = 4;
                }

                // 15%의 확률로 옆 칸을 참조 (레벨에 따른 변화 삭제)
                float probSame = 0.15f;
                // With a non-empty neighbour, a 15% draw copies that neighbour's type, which can
                // then merge with it.
                if (highestObjLv >= 0 && UnityEngine.Random.value < probSame)
                {
                    ceremonyObj = highestObj;
                }
                else
                {
                    // Otherwise a family type is drawn from the stage weights.
                    int createObj = 0;
                    float normalObjProb = 0.0f;
                    float normalObjTemp = UnityEngine.Random.value;
                    for (createObj = 0; createObj < 32; createObj++)
                    {
                        normalObjProb += m_Prob_NormalObj[createObj];
                        if (normalObjTemp < normalObjProb) // 오브젝트 확정
                        {
                            ceremonyObj = createObj + 1;

                            // 만약 선정된 오브젝트가 최대 오브젝트일 시 낮은 단계의 오브젝트를 선정
                            if (ceremonyObj == highestObj && ceremonyObj != 1 && ceremonyObj != 17)
                            {
                                // A draw equal to the highest neighbour's type steps one down,
                                // except the base types 1 and 17.
                                ceremonyObj--;
                            }

                            // 같은 종류가 나오지 않도록 조정함 - 오브젝트가 자연형일 시 인간형으로, 인간형일 시 자연형으로.
                            if (highestObj != 0)
                            {
                                // Then it moves to the family opposite the highest neighbour's,
                                // for example a drawn 3 next to a 20 becomes 19.
                                if (ceremonyObj <= 16 && highestObj >= 17)
                                {
                                    ceremonyObj += 16;
                                }
                                else if (ceremonyObj >= 17 && highestObj <= 16)
                                {
                                    ceremonyObj -= 16;
                                }
                            }

                            break;
                        }
                    }
                }

                if (ceremonyObj == 0)
                    Debug.Log(" Error Main.ProcessClearCeremony_2. ceremonyObj is null. ");

                int soc = 0;
                if (ceremonyObj != 1 && ceremonyObj != 17)
                {
                    // Special level 0, 1 or 2 from the draw: 0.47 gives 4.7 % 3 = 1.7, so 1; base
                    // types stay plain.
                    soc = (int)(UnityEngine.Random.value * 10.0f % 3.0f);
                }

                // ProcessTilePlace 처리
                int placeResult = ProcessTilePlace(tile / 6, tile % 6, true, ceremonyObj, soc, true);

                // 사운드 처리
                if (placeResult == 1)
                {
                    // 일반
                    if (ceremonyObj >= 1 && ceremonyObj <= 16)
                        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_NATURE);
                    else if (ceremonyObj >= 17 && ceremonyObj <= 32)
                        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_CITY);
                }
                else if (placeResult == 7)
                {
                    // 배치 합치기
                    if (ceremonyObj >= 1 && ceremonyObj <= 16)
                        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_NATURE);
                    else if (ceremonyObj >= 17 && ceremonyObj <= 32)
                        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.PLACEOBJ_CITY);
                }

                // 합가 중이면 0.05초 대기
                if (placeResult == 7)
                {
                    // A merge gets a longer pause before the next tile.
                    yield return new WaitForSeconds(0.05f);
                }
                else
                {
                    yield return new WaitForSeconds(0.0025f);
                }


                // Ghost 애니메이션 중이면 스프라이트 갱신을 대기
                if (m_OnTile[tile].GetComponent<OnMapTile>().IsGhostAnimating())
                {
                    // While the tile's ghost is still animating, its sprite update is handed to
                    // OnMapTile to apply later.
                    m_OnTile[tile].GetComponent<OnMapTile>().SetSpriteWaiting();
                }

                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return null;
            }
        }

        // Starts the clear-panel wait in Update.
        m_WaitingClearPanelCounter = 1;
    }

    /// <summary>
    /// Draws the tile's object without touching effects, with the same special-sprite clamp as
    /// SetOnTileSprite.
    /// </summary>
    public void ShowObjAfterGhostDie(int p_Position)
    {
        if (m_TileSet[p_Position].specialObjChecker == 0)
        {
            m_OnTile[p_Position].sprite = m_ObjSprite[m_TileSet[p_Position].onTileObj];
        }
        else
        {
            m_OnTile[p_Position].sprite = m_SpecialObjSprite[m_TileSet[p_Position].onTileObj - 1][(m_TileSet[p_Position].specialObjChecker - 1 > 2) ? 2 : (m_TileSet[p_Position].specialObjChecker - 1)];
        }
    }

    /// <summary>
    /// Builds score, gold and stars for the clear panel, keeps the best star count, and on a clear
    /// of the player's current stage with a stage after it reports milestones and score and unlocks
    /// the next stage, then saves.
    /// </summary>
    private void OpenClearPanel()
    {
        int[] adjustment = new int[3];
        adjustment[0] = m_Score;
        // Half the earned gold, rounded down: 7 becomes 3.
        adjustment[1] = m_EarnedGold / 2;
        if (m_StandardScore > 0)
        {
            // Stars = score × 2 / standard − 1 in integer arithmetic, capped at 3: with a standard
            // of 100, a score of 150 gives 2, 200 gives 3 and 60 gives 0.
            adjustment[2] = (m_Score * 2 / m_StandardScore) - 1;
            if (adjustment[2] > 3)
            {
                adjustment[2] = 3;
            }
            Debug.Log("Star check : Score(" + m_Score + "), Standard(" + m_StandardScore + "), Star(" + adjustment[2] + ")");
        }
        else
        {
            // A stage without a standard score always gives 3.
            adjustment[2] = 3;
        }

        m_InGameUIMgr.OpenClearPanel(adjustment);

        // 별 획득 정보 추가
        if (UserInfoManager.GetInstance().GetPlayStageClearInfo() < adjustment[2])
        {
            // Only a better star count than the stored one is written.
            UserInfoManager.GetInstance().SetPlayStageClearInfo(adjustment[2]);
        }

        // 플레이 스테이지 인덱스와 실제 플레이 스테이지 인덱스가 같고 다음 행성이 존재할 시에만 관련 정보 갱신
        if (UserInfoManager.GetInstance().GetPlayStageIndex() == UserInfoManager.GetInstance().GetUserInfo().CurrentStageIndex)
        {
            // Progress moves on only when the played stage is the player's current one and a next
            // stage exists.
            if (StageFileLoader.GetInstance().DoesStageExist(UserInfoManager.GetInstance().GetPlayStageIndex() + 1))
            {
                // Achievements are reported only for the listed stage indexes.
                if (UserInfoManager.GetInstance().GetPlayStageIndex() == 10)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 10!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_10");
                    Debug.Log("[TWLog] Achievement : Clear 10!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 20)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 20!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_20");
                    Debug.Log("[TWLog] Achievement : Clear 20!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 30)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 30!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_30");
                    Debug.Log("[TWLog] Achievement : Clear 30!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 50)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 50!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_50");
                    Debug.Log("[TWLog] Achievement : Clear 50!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 100)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 100!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_100");
                    Debug.Log("[TWLog] Achievement : Clear 100!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 150)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 150!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_150");
                    Debug.Log("[TWLog] Achievement : Clear 150!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 200)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 200!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_200");
                    Debug.Log("[TWLog] Achievement : Clear 200!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 300)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 300!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_300");
                    Debug.Log("[TWLog] Achievement : Clear 300!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 400)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 400!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_400");
                    Debug.Log("[TWLog] Achievement : Clear 400!");
                }
                else if (UserInfoManager.GetInstance().GetPlayStageIndex() == 500)
                {
                    Debug.Log("[TWLog] Achievement Reporting... : Clear 500!");
                    Singleton<SocialClient>.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_CLEAR_500");
                    Debug.Log("[TWLog] Achievement : Clear 500!");
                }

                Singleton<SocialClient>.Instance.ReportScore("YOUR_LEADERBOARD_ID_BEST_SCORES", m_Score);

                UserInfoManager.GetInstance().IncreseCurrentStageIndex();
            }
        }

        // Saved in every case, so the star count is kept even on replays.
        UserInfoManager.GetInstance().Save();
    }

    /// <summary>
    /// Game over when no tile is free for a family object: each tile holds an object, a disrupter,
    /// a deactivation or a rabbit.
    /// </summary>
    private bool CheckGameOver()
    {
        bool isEmptyTileFound = false;

        for (int i = 0; i < 36; i++)
        {
            if (m_TileSet[i].onTileObj == 0 && m_TileSet[i].distrupterType == 0 && m_TileSet[i].deactivatedTile == 0 && m_TileSet[i].rabbit == RabbitDirectionInfo.NO_RABBIT)
            {
                isEmptyTileFound = true;
            }
        }

        return (isEmptyTileFound == false);
    }
    /// <summary>
    /// Undo를 위한 스냅샷 저장
    /// </summary>
    private void SaveCandidateForUndo()
    {
        // Copies score, goals, all 36 tiles and both next types into the candidate slot; called on
        // every accepted release before the move changes anything.
        m_SvudCandidate_Score = m_Score;
        for (int i = 0; i < 4; i++)
        {
            m_SvudCandidate_GoalAchieved[i] = m_GoalAchieved[i];
        }
        for (int i = 0; i < 36; i++)
        {
            m_SvudCandidate_TileSet[i].CopyTile(m_TileSet[i]);
        }

        m_SvudCandidate_NextObjType = m_NextObjType;
        m_SvudCandidate_NextOfNextObjType = m_NextOfNextObjType;
    }

    /// <summary>
    /// Undo를 위해 Candidate에서 스냅샷 가져오기 및 저장
    /// </summary>
    private void SaveForUndo()
    {
        // Promotes the candidate to the undo slot, so undo returns to the state before the last
        // move that completed.
        m_Svud_Score = m_SvudCandidate_Score;
        for (int i = 0; i < 4; i++)
        {
            m_Svud_GoalAchieved[i] = m_SvudCandidate_GoalAchieved[i];
        }
        for (int i = 0; i < 36; i++)
        {
            m_Svud_TileSet[i].CopyTile(m_SvudCandidate_TileSet[i]);
        }

        m_Svud_NextObjType = m_SvudCandidate_NextObjType;
        m_Svud_NextOfNextObjType = m_SvudCandidate_NextOfNextObjType;

        // Tells the shop object that undo is now available.
        GameObject.Find("InGameShopMgr").SendMessage("SetUndoable", true);
    }

    /// <summary>
    /// Resets everything for a stage: counters, tiles, rabbits, objectives, probabilities, sprites
    /// and UI, then starts the fade-in; play begins only when FadeActionFinished runs.
    /// </summary>
    private void ConfigStage(sStageInfo stg)
    {
        // SetScore(0) below runs before m_InGameUIMgr is found on the first stage, which the null
        // test in SetScore allows.
        SetTurnNo(0);
        SetScore(0);
        SetEarnedGold(0);

        // 타일 정보를 초기화함.
        for (int i = 0; i < 36; i++)
        {
            // Each tile returns to its cleared state before the stage layout is copied in.
            m_TileSet[i].Clear();
        }
        // Old rabbits are released before InitTileSet spawns the new ones.
        ClearRabbits();

        // Order matters: objective and probabilities first, then tiles (which also draws sprites
        // and spawns rabbits), then side rabbits and the stage label.
        InitStageObjective(ref stg);
        InitStageProb(ref stg);
        InitTileSet(ref stg);
        InitSideRabbits(ref stg);
        SetStageUI(ref stg);

        GameObject.Find("InGameShopMgr").SendMessage("SetInGamePlayInstance", this);

        // Found by tag on every configure, then given this instance.
        m_InGameUIMgr = GameObject.FindGameObjectWithTag("InGameUIMgr").GetComponent<InGameUIMgr>();
        m_InGameUIMgr.SetInGamePlayInstance(this);
        m_InGameUIMgr.ClearStarGauge();

        if (stg.stageObjective == (int)ObjectiveType.OBJTYPE_BUILDTILE)
        {
            // Goal data for the UI interleaves type and count: type0, count0, type1, count1 and so
            // on.
            int[] goalObjToUI = new int[8];
            for (int i = 0; i < 4; i++)
            {
                goalObjToUI[2 * i] = stg.goalObj[i];
                goalObjToUI[2 * i + 1] = stg.goalObjNum[i];
            }

            m_InGameUIMgr.SetStageObjective_Obj(goalObjToUI);
        }
        else if (stg.stageObjective == (int)ObjectiveType.OBJTYPE_ESCAPERABBITS)
        {
            // Rabbit count for the UI is the rabbits on the board plus all side counts.
            int rabbitCount = 0;
            for (int i = 0; i < 36; i++)
            {
                if (m_TileSet[i].rabbit != RabbitDirectionInfo.NO_RABBIT)
                    rabbitCount++;
            }
            for (int i = 0; i < 12; i++)
            {
                rabbitCount += m_SideRabbit[i];
            }

            m_InGameUIMgr.SetStageObjective_Rabbit(rabbitCount);
        }
        else
        {
            m_InGameUIMgr.SetStageObjective_TextOnly(stg.stageObjective);
        }

        m_StandardScore = stg.standardClearTurn;

        // Open Stage
        m_IsFadeFinished = false;
        m_Panel_FadeOutIn.SetActive(true);
        m_Panel_FadeOutIn.SendMessage("StartFadeIn", this.gameObject);
        // Input stays off until the fade ends.
        m_IsStageGoing = false;
        m_IsUIBlocked = false;
        m_isConductingCeremony = false;
        // The tutorial code is set after SetTurnNo(0), which never runs a tutorial step because it
        // only does so for turns above 0.
        m_TutorialCode = stg.tutorialCode;

        m_WaitingClearPanelCounter = 0;
        // The hint anchor starts at 14, column 2, row 2.
        m_LastPlaced = 14;

        // The two-deep queue is turned off for each new stage and the shop is told to reset it.
        if (m_IsNextOfNextActivated == true)
        {
            m_IsNextOfNextActivated = false;
            GameObject.Find("InGameShopMgr").SendMessage("ResetBuyTelescope");
        }
        // Next type 0 with its sprite until the first draw after the fade.
        m_NextObjType = 0;
        m_NextObj.sprite = m_ObjSprite[m_NextObjType];
        m_NextOfNextObjType = 0;
        m_NextObjOnMap.gameObject.SetActive(false);

        m_Effect_End.Stop();
        m_Effect_End.gameObject.SetActive(false);

        SoundPlayer.GetInstance().PlayBGM(PlayingBGMType.PLAYTHEME);

        // 광고 요청 (만약 제거 요청을 받았더라도 자체적으로 검사해 광고를 출력하지 않음)
        AdsManager.GetInstance().ShowSkippableAdsIfPossible(null);

        // 스테이지 시작 수 증가
        AdsManager.GetInstance().IncreaseStageCount();

        // AB+FB
        string param = string.Format("SS_{0:0000}", UserInfoManager.GetInstance().GetPlayStageIndex());
        // Stage-start event, for example SS_0007 for index 7.
        AdbrixManager.GetInstance().LogEventFirstTime(param);
        AdbrixManager.GetInstance().LogEventRetention(param);
    }

    /// <summary>
    /// Rebuilds the same stage index from scratch.
    /// </summary>
    public void RetryStage()
    {
        ConfigStage(StageFileLoader.GetInstance().GetStageDataByIndex(UserInfoManager.GetInstance().GetPlayStageIndex()));
    }

    public void GoToNextStage()
    {
        int nextStageIndex = UserInfoManager.GetInstance().GetPlayStageIndex() + 1;
        // Nothing happens when no stage follows.
        if (StageFileLoader.GetInstance().DoesStageExist(nextStageIndex))
        {
            UserInfoManager.GetInstance().SetPlayStageIndex(nextStageIndex);
            ConfigStage(StageFileLoader.GetInstance().GetStageDataByIndex(nextStageIndex));
        }
    }

    /// <summary>
    /// Config Stage Clear Condition UI
    /// 스테이지 번호를 표시함
    /// </summary>
    /// <param name="stg"></param>
    private void SetStageUI(ref sStageInfo stg)
    {
        m_Text_Stage.text = string.Empty + stg.stageNumber;
    }

    private void InitStageProb(ref sStageInfo p_Stage)
    {
        // 1. 타입 결정
        for (int i = 0; i < 4; i++)
        {
            // Category weights in GetNewObject's order: family object, engineer, excavator,
            // magician.
            m_Prob_Obj[i] = p_Stage.probAppear[i];
        }

        // 2. 확률에 따른 일반 오브젝트 결정
        for (int i = 0; i < 32; i++)
        {
            m_Prob_NormalObj[i] = p_Stage.probObjAppear[i];
        }
    }

    private void InitStageObjective(ref sStageInfo p_Stage)
    {
        // Objective 에 의해 획득된 GoalAchieved를 순차적으로 지우는 처리
        // GoalObj 목표 처리
        // 스테이지 목적 - 목표 오브젝트 획득
        m_StageObjective = p_Stage.stageObjective;
        // Reached counts restart at 0.
        for (int i = 0; i < 4; i++)
        {
            m_GoalAchieved[i] = 0;
            m_GoalObj[i] = p_Stage.goalObj[i];
            m_GoalObjNum[i] = p_Stage.goalObjNum[i];
        }
    }

    private void InitTileSet(ref sStageInfo stg)
    {
        // OnTile 정보 초기화
        for (int i = 0; i < 36; i++)
        {
            // Copies the stage layout field by field; every tile must be set before the sprites
            // and rabbits below are built from it.
            m_TileSet[i].deactivatedTile = stg.deactivatedTileInfo[i];
            m_TileSet[i].onTileObj = stg.defaultObjType[i];
            m_TileSet[i].distrupterType = stg.distrupterType[i];
            m_TileSet[i].distrupterLv = stg.distrupterLv[i];
            m_TileSet[i].developTileType = stg.devTileType[i];
            m_TileSet[i].developTileLv = stg.devTileLv[i];
            // Rabbit values are cast to RabbitDirectionInfo; NO_RABBIT marks tiles without one.
            m_TileSet[i].rabbit = (RabbitDirectionInfo)stg.fieldRabbitInfo[i];
        }
        m_MaxDistrupterLv = stg.maxDistrupterLv;

        // DistrupterAction Prob 초기화
        for (int i = 0; i < 3; i++)
        {
            m_Prob_DistrupterAction[i] = stg.probDistrupterAction[i];
        }

        // Sprites, development-tile sprites and rabbit objects are built from the data just
        // copied.
        InitStageSprites();
        InitStageDevTileSprite();
        InitRabbitObjects();
    }

    private void InitSideRabbits(ref sStageInfo p_Stage)
    {
        for (int i = 0; i < 12; i++)
        {
            m_SideRabbit[i] = p_Stage.sideRabbitInfo[i];
        }
    }

    private void InitStageSprites()
    {
        // 9. 스프라이트 갱신
        for (int i = 0; i < 36; i++)
        {
            SetOnTileSprite(i, true);
        }
    }

    private void InitRabbitObjects()
    {
        // 토끼 위치 갱신
        for (int i = 0; i < 36; i++)
        {
            if (m_TileSet[i].rabbit != RabbitDirectionInfo.NO_RABBIT)
            {
                // One rabbit object per tile with a rabbit, placed at that tile and added to the
                // working list.
                Rabbit rb = m_RabbitManager.GetNewRabbit(m_TileSet[i].rabbit, i);
                m_List_WorkingRabbits.Add(rb);
                rb.RabbitStandBy(m_OnTile[i].transform.position);
            }
        }
    }

    private void ClearRabbits()
    {
        // Each rabbit is force-cleared before the list is dropped.
        if (m_List_WorkingRabbits.Count > 0)
        {
            foreach (Rabbit rb in m_List_WorkingRabbits)
            {
                rb.ForceClear();
            }
        }
        m_List_WorkingRabbits.Clear();
    }

    private void InitStageDevTileSprite()
    {
        for (int i = 0; i < 36; i++)
        {
            // No development tile shows wasteland sprite 0, the same picture a fully cleared tile
            // gets in ClearDevTile.
            if (m_TileSet[i].developTileType == 0)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Wasteland[0];
            }
            else if (m_TileSet[i].developTileType == 1)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Stone[m_TileSet[i].developTileLv];
            }
            else if (m_TileSet[i].developTileType == 2)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Steel[m_TileSet[i].developTileLv];
            }
            else if (m_TileSet[i].developTileType == 3)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Wasteland[m_TileSet[i].developTileLv];
            }
        }
    }

    /// <summary>
    /// Random disrupter turn with three cumulative thresholds: below p0 nothing, below p0 + p1 one
    /// disrupter gains a level, below p0 + p1 + p2 one disrupter spreads to a free neighbour; a
    /// draw at or above the total does nothing. With 0.5, 0.3, 0.2 a draw of 0.65 levels one up.
    /// </summary>
    private void ProcessDistrupterAction()
    {
        float distrupter = UnityEngine.Random.value;
        Debug.Log("[TWLog] ProcessDistrupterAction(), RV : " + distrupter + ", (No:" + m_Prob_DistrupterAction[0] + ", LvUp:" + m_Prob_DistrupterAction[1] + ", Mv:" + m_Prob_DistrupterAction[2] + ")");

        if (distrupter < m_Prob_DistrupterAction[0])
        {
            return;
        }
        else if (distrupter < m_Prob_DistrupterAction[0] + m_Prob_DistrupterAction[1])
        {
            // Choose one place randomly to level++
            int[] lvUpCandidate = new int[36];
            int candidateAmount = 0;
            for (int i = 0; i < 36; i++)
            {
                // Candidates are disrupters still below the stage maximum level.
                if (m_TileSet[i].distrupterType != 0 && m_TileSet[i].distrupterLv < m_MaxDistrupterLv)
                {
                    lvUpCandidate[candidateAmount] = i;
                    candidateAmount++;
                }
            }

            // Pick: the first j with j + 1 ≥ value × count; with three candidates and a draw of
            // 0.5 (1.5) that is j = 1. No candidates means nothing happens.
            float selected = UnityEngine.Random.value * candidateAmount;
            for (int j = 0; j < candidateAmount; j++)
            {
                if (j + 1 >= selected)
                {
                    DisplayEffect(lvUpCandidate[j], EffectSort.DISTRUPTER_CREATING);
                    m_TileSet[lvUpCandidate[j]].distrupterLv++;
                    SetOnTileSprite(lvUpCandidate[j]);
                    break;
                }
            }

        }
        else if (distrupter < m_Prob_DistrupterAction[0] + m_Prob_DistrupterAction[1] + m_Prob_DistrupterAction[2])
        {
            // Inspect all possible action with Depth 1
            int[] candidateFrom = new int[36 * 4];
            // Spread candidates are pairs of a disrupter and a free orthogonal neighbour with no
            // disrupter, object, deactivation or rabbit.
            int[] candidateTo = new int[36 * 4];
            int candidateAmount = 0;
            for (int i = 0; i < 36; i++)
            {
                if (m_TileSet[i].distrupterType != 0)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (i / 6 != 0) // top
                        {
                            if (m_TileSet[i - 6].distrupterType == 0 && m_TileSet[i - 6].onTileObj == 0 && m_TileSet[i - 6].deactivatedTile == 0 && m_TileSet[i - 6].rabbit == RabbitDirectionInfo.NO_RABBIT)
                            {
                                candidateFrom[candidateAmount] = i;
                                candidateTo[candidateAmount] = i - 6;
                                candidateAmount++;
                            }
                        }
                        if (i % 6 != 0) // left
                        {
                            if (m_TileSet[i - 1].distrupterType == 0 && m_TileSet[i - 1].onTileObj == 0 && m_TileSet[i - 1].deactivatedTile == 0 && m_TileSet[i - 1].rabbit == RabbitDirectionInfo.NO_RABBIT)
                            {
                                candidateFrom[candidateAmount] = i;
                                candidateTo[candidateAmount] = i - 1;
                                candidateAmount++;
                            }
                        }
                        if (i / 6 != 5) // bottom
                        {
                            if (m_TileSet[i + 6].distrupterType == 0 && m_TileSet[i + 6].onTileObj == 0 && m_TileSet[i + 6].deactivatedTile == 0 && m_TileSet[i + 6].rabbit == RabbitDirectionInfo.NO_RABBIT)
                            {
                                candidateFrom[candidateAmount] = i;
                                candidateTo[candidateAmount] = i + 6;
                                candidateAmount++;
                            }
                        }
                        if (i % 6 != 5) // right
                        {
                            if (m_TileSet[i + 1].distrupterType == 0 && m_TileSet[i + 1].onTileObj == 0 && m_TileSet[i + 1].deactivatedTile == 0 && m_TileSet[i + 1].rabbit == RabbitDirectionInfo.NO_RABBIT)
                            {
                                candidateFrom[candidateAmount] = i;
                                candidateTo[candidateAmount] = i + 1;
                                candidateAmount++;
                            }
                        }
                    }
                }
            }

            // Pick: the first j with j + 1 > value × count.
            float selected = UnityEngine.Random.value * candidateAmount;
            for (int j = 0; j < candidateAmount; j++)
            {
                if (j + 1 > selected)
                {
                    // 최후의 과정
                    DisplayEffect(candidateTo[j], EffectSort.DISTRUPTER_CREATING);
                    // The new disrupter copies the source's type at level 1; the source keeps its
                    // level.
                    m_TileSet[candidateTo[j]].distrupterType = m_TileSet[candidateFrom[j]].distrupterType;
                    m_TileSet[candidateTo[j]].distrupterLv = 1;
                    SetOnTileSprite(candidateTo[j]);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Moves each rabbit on the board one column in its direction: GO_LEFT lowers the index by 6,
    /// any other direction raises it by 6. Leaving the board is an escape that pays score and 3
    /// gold; otherwise the rabbit moves only into a tile with no object, disrupter or rabbit, and
    /// stays put when blocked.
    /// </summary>
    private void ProcessRabbitAction()
    {
        int rabbitExitCheck = 0;
        // Starts from the list size and drops by one per escape; the list itself is left unchanged
        // inside the loop.
        int rabbitRemaining = m_List_WorkingRabbits.Count;

        foreach (Rabbit i in m_List_WorkingRabbits)
        {
            // Rabbits whose position is outside 0–35 are skipped.
            if (i.GetTilePosition() >= 0 && i.GetTilePosition() < 36)
            {
                Debug.Log("Rabbit Action Check. " + i.GetTilePosition());
                int nextPosition = 0;
                if (i.GetDirection() == RabbitDirectionInfo.GO_LEFT)
                {
                    // A rabbit at 8 (column 1) going left tries 2; from 2 it would reach −4 and
                    // escape.
                    nextPosition = i.GetTilePosition() - 6;
                }
                else
                {
                    nextPosition = i.GetTilePosition() + 6;
                }

                // Rabbit Out
                if (nextPosition < 0 || nextPosition >= 36)
                {
                    m_TileSet[i.GetTilePosition()].rabbit = RabbitDirectionInfo.NO_RABBIT;
                    IncreaseScore(m_ScoreTable_Rabbit, i.GetTilePosition());
                    IncreaseGoldByRabbit();

                    m_InGameUIMgr.GetQuestUI().RequestQuestCheck(QuestType.ESCAPE_RABBIT, GetOnTileObjPosition(i.GetTilePosition()));

                    i.RequestRabbitAction();
                    rabbitRemaining--;
                    rabbitExitCheck++;

                }
                // Rabbit Move
                else
                {
                    // Rabbits are processed in list order, so one blocked by a rabbit later in the
                    // list stays put this turn.
                    if (m_TileSet[nextPosition].onTileObj == 0 && m_TileSet[nextPosition].distrupterType == 0 && m_TileSet[nextPosition].rabbit == RabbitDirectionInfo.NO_RABBIT)
                    {
                        m_TileSet[i.GetTilePosition()].rabbit = RabbitDirectionInfo.NO_RABBIT;
                        // The tile data carries the rabbit's direction to its new index.
                        m_TileSet[nextPosition].rabbit = i.GetDirection();

                        // RequestRabbitAction is called for moves and escapes; a blocked rabbit
                        // gets no call.
                        i.RequestRabbitAction();
                    }
                }
            }
        }

        // procRabbit 그리고 sidRabbit 계산
        if (rabbitExitCheck > 0)
        {
            // The UI count is the board rabbits left plus side counts, sent only when a rabbit
            // escaped.
            for (int i = 0; i < 12; i++)
            {
                rabbitRemaining += m_SideRabbit[i];
            }

            m_InGameUIMgr.SetStageObjective_Rabbit_InGame(rabbitRemaining);

            for (int i = 0; i < rabbitExitCheck; i++)
            {
                // One goal sound per escape, with second argument 0, 0.11, 0.22 and so on.
                SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.RABBIT_GOAL, i * 0.11f);
            }
        }
    }

    // 되돌리기
    private void SetUndo()
    {
        // Restores the undo slot: one turn back, score, goals, tiles with their sprites and
        // development-tile sprites, and the next objects. SetTurnNo reruns the tutorial step for
        // the restored turn.
        SetTurnNo(m_NumOfTurn - 1);
        SetScore(m_Svud_Score);
        for (int i = 0; i < 4; i++)
        {
            m_GoalAchieved[i] = m_Svud_GoalAchieved[i];
        }
        m_InGameUIMgr.SetStageObjective_Obj_InGame(m_GoalAchieved);

        for (int i = 0; i < 36; i++)
        {
            m_TileSet[i].CopyTile(m_Svud_TileSet[i]);
            SetOnTileSprite(i);
            if (m_TileSet[i].developTileType == 1)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Stone[m_TileSet[i].developTileLv];
            }
            else if (m_TileSet[i].developTileType == 2)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Steel[m_TileSet[i].developTileLv];
            }
            else if (m_TileSet[i].developTileType == 3)
            {
                m_DevTile[i].sprite = m_DevTileSprite_Wasteland[m_TileSet[i].developTileLv];
            }
        }

        // NextObj Setting
        SetObjOnNext(m_Svud_NextObjType);
        // The back slot is restored only in two-deep mode.
        if (m_IsNextOfNextActivated == true)
        {
            m_NextOfNextObj.sprite = m_ObjSprite[m_Svud_NextOfNextObjType];

            float multiX = 0.0f;
            float multiY = 0.0f;
            float sourceX = m_ObjSprite[m_Svud_NextOfNextObjType].rect.width;
            float sourceY = m_ObjSprite[m_Svud_NextOfNextObjType].rect.height;
            float destX = m_NextOfNextObj.rectTransform.rect.width;
            float destY = m_NextOfNextObj.rectTransform.rect.height;
            GetNextObjMulti(ref multiX, ref multiY, sourceX, sourceY, destX, destY);

            Vector3 multi = new Vector3(multiX, multiY, 1f);
            m_NextOfNextObj.gameObject.transform.localScale = multi;

            m_NextOfNextObjType = m_Svud_NextOfNextObjType;
        }
    }
    // NextObj Setting
    public void SetObjOnNext(int p_ObjType)
    {
        // Sets the next type, sizes its image with GetNextObjMulti and moves the on-map hint to
        // match.
        m_NextObjType = p_ObjType;
        m_NextObj.sprite = m_ObjSprite[p_ObjType];

        float multiX = 0.0f;
        float multiY = 0.0f;
        float sourceX = m_ObjSprite[p_ObjType].rect.width;
        float sourceY = m_ObjSprite[p_ObjType].rect.height;
        float destX = m_NextObj.rectTransform.rect.width;
        float destY = m_NextObj.rectTransform.rect.height;
        GetNextObjMulti(ref multiX, ref multiY, sourceX, sourceY, destX, destY);

        Vector3 multi = new Vector3(multiX, multiY, 1f);
        m_NextObj.gameObject.transform.localScale = multi;

        ShowNextObjOnMap();
    }
    private void SetNextOfNextActivated()
    {
        m_IsNextOfNextActivated = true;
        m_NextOfNextObj = GameObject.Find("Img_NextOfNextObj").GetComponent<Image>();

        // With the back slot still 0, this refresh keeps the current next object and fills only
        // the back slot.
        RefreshNextObject();
    }

    // Score Management
    /// <summary>
    /// 턴을 설정함
    /// </summary>
    /// <param name="turn"></param>
    private void SetTurnNo(int turn)
    {
        // Every turn change passes here, so tutorial steps fire on each new turn above 0.
        m_NumOfTurn = turn;
        m_Text_TurnNo.text = string.Empty + turn;

        // 튜토리얼 코드
        if (turn > 0)
        {
            if (m_TutorialCode > 0)
            {
                SetTutorialForTurn();
            }
        }
    }
    private void IncreaseTurnNo()
    {
        SetTurnNo(m_NumOfTurn + 1);
    }
    private void SetScore(int score)
    {
        m_Score = score;
        m_Text_Score.text = string.Empty + m_Score;
        // Null before the first ConfigStage finds the UI manager.
        if (m_InGameUIMgr != null)
        {
            m_InGameUIMgr.SetStarGauge(m_Score, m_StandardScore);
        }
    }
    private void IncreaseScore(int increment, int pos)
    {
        // Negative increments, as from the excavator, also pop up at the tile.
        m_Score += increment;
        m_Text_Score.text = string.Empty + m_Score;
        if (m_InGameUIMgr != null)
        {
            m_InGameUIMgr.SetStarGauge(m_Score, m_StandardScore);
        }

        // 점수 이펙트 처리
        SetScorePopup(pos, increment);
    }

    private void IncreaseGoldByObject(int p_ObjType)
    {
        int gold = 0;
        // Gold equals the level within the family minus one: type 2 gives 1, type 16 gives 15,
        // type 18 gives 1; base types and items give none.
        if (p_ObjType >= 2 && p_ObjType <= 16)
            gold = 1 + p_ObjType - 2;
        else if (p_ObjType >= 18 && p_ObjType <= 32)
            gold = 1 + p_ObjType - 18;
        else
            return;

        IncreaseGold(gold);
    }

    private void IncreaseGoldByRabbit()
    {
        IncreaseGold(3);
    }

    private void SetEarnedGold(int p_Gold)
    {
        m_EarnedGold = p_Gold;
    }
    private void IncreaseGold(int p_increment)
    {
        m_EarnedGold += p_increment;
    }

    // Sprite Mover 애니메이션
    private void SetSprMove(int startTile, int destTile, int objType)
    {
        // Uses the first idle mover of eight; when all are busy no flight is shown.
        for (int i = 0; i < 8; i++)
        {
            if (m_SprMover[i].enabled == false)
            {
                // 이전 좌표와 현재 좌표를 보낸다.
                Vector3[] movingPosition = new Vector3[2];
                movingPosition[0] = m_OnTile[startTile].transform.position;
                movingPosition[1] = m_OnTile[destTile].transform.position;

                // 합쳐지는 오브젝트가 제자리로 돌아가는 애니메이션을 붙인다.
                m_SprMover[i].sprite = m_ObjSprite[objType];
                m_SprMover[i].enabled = true;
                // Start and destination positions are sent together; DontRequireReceiver stops
                // SendMessage from raising an error when no component handles StartMove.
                m_SprMover[i].SendMessage("StartMove", movingPosition, SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }

    /// <summary>
    /// 점수 이펙트
    /// </summary>
    /// <param name="tileIndex"></param>
    /// <param name="score"></param>
    private void SetScorePopup(int tileIndex, int score)
    {
        ScorePopUp scorePP;

        int upperNeedScorePP = 0;
        if (m_Q_IdlingScoreAni.Count > 0) // 회수된 스코어 팝업이 존재할 시 이용
        {
            scorePP = m_Q_IdlingScoreAni.Dequeue();
        }
        else // 스코어 팝업이 존재하지 않을 시 새로 생성
        {
            GameObject go = Instantiate(m_Prefab_ScoreAni, m_ScorePUParent.transform);
            scorePP = go.GetComponent<ScorePopUp>();
            scorePP.SetInGamePlay(this);
        }

        // Raises the popup by 20 for each popup already running at this tile, so two running at
        // tile 14 give 40 and the numbers do not overlap.
        foreach (ScorePopUp i in m_List_WorkingScoreAni)
        {
            if (i.GetSerial() == tileIndex)
            {
                upperNeedScorePP += 20;
            }
        }

        scorePP.StartMove(m_OnTile[tileIndex].transform.position, score, tileIndex, upperNeedScorePP);
        m_List_WorkingScoreAni.Add(scorePP);
    }

    // Sprite Mover 처리
    private void SprMoverFinish(int moverSerial)
    {
        // Frees the mover by index; in magician sequence 2 this is also when the move is applied
        // to the board.
        m_SprMover[moverSerial].sprite = m_ObjSprite[0];
        m_SprMover[moverSerial].enabled = false;

        if (m_MagicianActingSeq == 2)
        {
            ProcessMagicFinish();
        }
    }

    // Score Pop Up 처리
    public void ScorePopUpFinish(ScorePopUp p_ScorePU)
    {
        foreach (ScorePopUp i in m_List_WorkingScoreAni)
        {
            if (i == p_ScorePU)
            {
                m_Q_IdlingScoreAni.Enqueue(i);
                m_List_WorkingScoreAni.Remove(i);
                // Break right after Remove, so the foreach never advances over the changed list.
                break;
            }
        }
    }

    // Fade 처리
    public void FadeActionFinished(int p_FadingSort)
    {
        // End of the fade opens input and starts play.
        m_IsFadeFinished = true;
        m_IsStageGoing = true;

        // The random generator is seeded from the clock's ticks cast to int.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        // Turn before draw, so tutorial scripts see turn 1; the draw uses the first-draw filter
        // that turns items into type 1.
        IncreaseTurnNo();
        RefreshNextObject(true);
    }

    // 타일 오브젝트 정보 가져오기
    public Sprite GetObjSprite(int p_ObjType)
    {
        return m_ObjSprite[p_ObjType];
    }
    public Vector3 GetOnTileObjPosition(int p_Position)
    {
        return m_OnTile[p_Position].transform.position;
    }

    // 전체 타일 보기 눌림/떼기 처리
    public void OnShowTilePressed()
    {
        // Tiles with an object or disrupter are drawn at one-third opacity while held; release
        // sets them back to full opacity.
        Color m_ShowmapColor = new Color(1.0f, 1.0f, 1.0f, 0.33f);

        for (int i = 0; i < 36; i++)
        {
            // 방해자나 오브젝트가 있을 시
            if (m_TileSet[i].distrupterType != 0 || m_TileSet[i].onTileObj != 0)
            {
                m_OnTile[i].color = m_ShowmapColor;
            }
        }
    }
    public void OnShowTileReleased()
    {
        Color m_ShowmapColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        for (int i = 0; i < 36; i++)
        {
            // 방해자나 오브젝트가 있을 시
            if (m_TileSet[i].distrupterType != 0 || m_TileSet[i].onTileObj != 0)
            {
                m_OnTile[i].color = m_ShowmapColor;
            }
        }
    }

    // Shop UI Blocking
    public void SetUIBlocked(bool p_IsUIBlocked)
    {
        m_IsUIBlocked = p_IsUIBlocked;
    }

    public void QuestCompleted()
    {
    }

    // 점수 Config
    private void SetScoreTable()
    {
        // ScoreTable_Obj 초기 설정
        m_ScoreTable_Obj = new int[33];
        // Indexed by object type; both families share the value for each level, so types 5 and 21
        // both score 30, and type 0 scores nothing.
        m_ScoreTable_Obj[0] = 0;
        m_ScoreTable_Obj[1] = 1;
        m_ScoreTable_Obj[2] = 3;
        m_ScoreTable_Obj[3] = 10;
        m_ScoreTable_Obj[4] = 15;
        m_ScoreTable_Obj[5] = 30;
        m_ScoreTable_Obj[6] = 50;
        m_ScoreTable_Obj[7] = 100;
        m_ScoreTable_Obj[8] = 200;
        m_ScoreTable_Obj[9] = 300;
        m_ScoreTable_Obj[10] = 500;
        m_ScoreTable_Obj[11] = 900;
        m_ScoreTable_Obj[12] = 1500;
        m_ScoreTable_Obj[13] = 3000;
        m_ScoreTable_Obj[14] = 5000;
        m_ScoreTable_Obj[15] = 10000;
        m_ScoreTable_Obj[16] = 20000;
        m_ScoreTable_Obj[17] = 1; // 인간
        m_ScoreTable_Obj[18] = 3;
        m_ScoreTable_Obj[19] = 10;
        m_ScoreTable_Obj[20] = 15;
        m_ScoreTable_Obj[21] = 30;
        m_ScoreTable_Obj[22] = 50;
        m_ScoreTable_Obj[23] = 100;
        m_ScoreTable_Obj[24] = 200;
        m_ScoreTable_Obj[25] = 300;
        m_ScoreTable_Obj[26] = 500;
        m_ScoreTable_Obj[27] = 900;
        m_ScoreTable_Obj[28] = 1500;
        m_ScoreTable_Obj[29] = 3000;
        m_ScoreTable_Obj[30] = 5000;
        m_ScoreTable_Obj[31] = 10000;
        m_ScoreTable_Obj[32] = 20000;

        // ScoreTable_Distrupter 초기 설정
        m_ScoreTable_Distrupter = new int[4];
        // Indexed by disrupter type; 0 means no disrupter.
        m_ScoreTable_Distrupter[0] = 0; // 없음
        m_ScoreTable_Distrupter[1] = 30; // 사막화
        m_ScoreTable_Distrupter[2] = 30; // 침수화
        m_ScoreTable_Distrupter[3] = 15;// 유령화 -> 개발불능지역화

        // ScoreTable_DevTile 초기 설정
        m_ScoreTable_DevTile = new int[4];
        // Indexed by development-tile type; 0 means none.
        m_ScoreTable_DevTile[0] = 0;
        m_ScoreTable_DevTile[1] = 20; // 자갈
        m_ScoreTable_DevTile[2] = 20; // 철골
        m_ScoreTable_DevTile[3] = 10; // 황무지

        // 토끼 Escape
        m_ScoreTable_Rabbit = 100;
    }

    // Tutorial Process
    // 튜토리얼 패널 열기
    private void ShowPnlTutorial()
    {
        // Panel data order: tutorial code, then turn.
        int[] turnAndTutorialCode = { m_TutorialCode, m_NumOfTurn };

        m_InGameUIMgr.OpenPnlTutorial(turnAndTutorialCode);
    }

    // 튜토리얼 UI만 열기
    private void ShowPnlTutorial_UI()
    {
        int[] turnAndTutorialCode = { m_TutorialCode, m_NumOfTurn };

        m_InGameUIMgr.OpenPnlTutorialUI(turnAndTutorialCode);
    }

    // 튜토리얼 UI만 끄기
    private void ClosePnlTutorial()
    {
        m_InGameUIMgr.ClosePnlTutorial();
    }

    // 튜토리얼 화살표 이동
    private void SetTutorialArrow(int p_Position)
    {
        m_TutorialArrow.gameObject.SetActive(true);
        m_TutorialArrow.gameObject.transform.position = m_OnTile[p_Position].transform.position;
        m_TutorialArrow.GetComponentInChildren<TutorialArrow>().SetPosition(m_OnTile[p_Position].transform.position, false);

        // The arrow tile becomes the hint anchor, so the next-object hint shows on the free tile
        // nearest the arrow and never on it.
        m_LastPlaced = p_Position;
        ShowNextObjOnMap();
    }

    // 튜토리얼 화살표 끄기
    private void DisableTutorialArrow()
    {
        m_TutorialArrow.gameObject.SetActive(false);
    }

    // 시퀀스 처리 (SetObjOnNext, RefreshNextObj 이용)
    private void SetTutorialForTurn()
    {
        // Per tutorial code, each listed turn shows the panel, points the arrow at a board index
        // or hides it, or closes the panel; unlisted turns change nothing. Index 21, for example,
        // is column 3, row 3.
        if (m_TutorialCode == 1)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(21);
            }
            else if (m_NumOfTurn == 2)
            {
                ShowPnlTutorial();
                SetTutorialArrow(14);
            }
            else if (m_NumOfTurn == 3)
            {
                SetTutorialArrow(13);
            }
            else if (m_NumOfTurn == 4)
            {
                SetTutorialArrow(20);
            }
            else if (m_NumOfTurn == 5)
            {
                ShowPnlTutorial();
                SetTutorialArrow(22);
            }
            else if (m_NumOfTurn == 6)
            {
                SetTutorialArrow(16);
            }
            else if (m_NumOfTurn == 7)
            {
                SetTutorialArrow(15);
            }
            else if (m_NumOfTurn == 8)
            {
                DisableTutorialArrow();
            }
        }
        else if (m_TutorialCode == 2)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(32);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(27);
            }
            else if (m_NumOfTurn == 3)
            {
                ShowPnlTutorial();
                SetTutorialArrow(21);
            }
            else if (m_NumOfTurn == 4)
            {
                SetTutorialArrow(20);
            }
            else if (m_NumOfTurn == 5)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 8)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 3)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(21);
            }
            else if (m_NumOfTurn == 2)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 3)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 4)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(15);
            }
            else if (m_NumOfTurn == 2)
            {
                ShowPnlTutorial();
                SetTutorialArrow(14);
            }
            else if (m_NumOfTurn == 3)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 4)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 5)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(20);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(28);
            }
            else if (m_NumOfTurn == 3)
            {
                SetTutorialArrow(27);
            }
            else if (m_NumOfTurn == 4)
            {
                SetTutorialArrow(21);
            }
            else if (m_NumOfTurn == 5)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 7)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 6)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(27);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(28);
            }
            else if (m_NumOfTurn == 3)
            {
                SetTutorialArrow(21);
            }
            else if (m_NumOfTurn == 4)
            {
                ShowPnlTutorial();
                SetTutorialArrow(22);
            }
            else if (m_NumOfTurn == 5)
            {
                SetTutorialArrow(27);
            }
            else if (m_NumOfTurn == 6)
            {
                SetTutorialArrow(20);
            }
            else if (m_NumOfTurn == 7)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 8)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 7)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(9);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(26);
            }
            else if (m_NumOfTurn == 3)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 4)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 8)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(20);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(15);
            }
            else if (m_NumOfTurn == 3)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 5)
            {
                ShowPnlTutorial();
            }
            else if (m_NumOfTurn == 7)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 9)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(8);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(27);
            }
            else if (m_NumOfTurn == 3)
            {
                ShowPnlTutorial();
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 5)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 10)
        {
            if (m_NumOfTurn == 1)
            {
                ShowPnlTutorial();
                SetTutorialArrow(16);
            }
            else if (m_NumOfTurn == 2)
            {
                SetTutorialArrow(15);
            }
            else if (m_NumOfTurn == 3)
            {
                ShowPnlTutorial();
                SetTutorialArrow(28);
            }
            else if (m_NumOfTurn == 4)
            {
                SetTutorialArrow(27);
            }
            else if (m_NumOfTurn == 5)
            {
                ShowPnlTutorial();
                SetTutorialArrow(19);
            }
            else if (m_NumOfTurn == 6)
            {
                DisableTutorialArrow();
            }
            else if (m_NumOfTurn == 7)
            {
                ShowPnlTutorial();
            }
            else if (m_NumOfTurn == 9)
            {
                ClosePnlTutorial();
            }
        }
        else if (m_TutorialCode == 11)
        {
            if (m_NumOfTurn == 1)
            {
                // Code 11 only opens the UI-only panel on turn 1.
                ShowPnlTutorial_UI();
            }
        }
    }

    // 각각의 타일이 조건에 충족하는지 여부 파악 / 충족 못했을 시 반응하지 않음
    private bool CheckPositionForTutorial()
    {
        // Decides whether a release may act: a tile OnMapTile reports as not empty refuses it in
        // every stage, and tutorial codes 1–10 further require the arrow's tile on their scripted
        // turns. A release off the board stays allowed and is dropped later by DetectClickPosition
        // in the handler.
        bool positionCheck = true;

        int tileX = 0;
        int tileY = 0;

        if (DetectClickPosition(ref tileX, ref tileY))
        {
            int tempX = tileY + tileX * 6;

            // Checked before the tutorial rules, so it applies in every stage.
            if (m_OnTile[tempX].GetComponent<OnMapTile>().IsEmpty() == false)
            {
                return false;
            }

            // 튜토리얼 코드가 있을 시에만 확인함
            if (m_TutorialCode > 0)
            {

                if (m_TutorialCode == 1)
                {
                    if (m_NumOfTurn == 1 && tempX != 21)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 14)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 3 && tempX != 13)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 4 && tempX != 20)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 5 && tempX != 22)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 6 && tempX != 16)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 7 && tempX != 15)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 2)
                {
                    if (m_NumOfTurn == 1 && tempX != 32)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 27)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 3 && tempX != 21)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 4 && tempX != 20)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 3)
                {
                    if (m_NumOfTurn == 1 && tempX != 21)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 4)
                {
                    if (m_NumOfTurn == 1 && tempX != 15)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2)
                    {
                        // Tutorial 4, turn 2: the magician must go on 14, and once it waits for a
                        // target the release must be 15; the arrow moves to 15 as soon as 14 is
                        // accepted.
                        if (m_MagicianActingSeq != 1)
                        {
                            if (tempX != 14)
                            {
                                positionCheck = false;
                            }
                            else // 사용 후 옆에 놓을 수 있도록 지원
                            {
                                SetTutorialArrow(15);
                            }
                        }
                        else if (tempX != 15)
                        {
                            positionCheck = false;
                        }
                    }
                }
                else if (m_TutorialCode == 5)
                {
                    if (m_NumOfTurn == 1 && tempX != 20)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 28)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 3 && tempX != 27)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 4 && tempX != 21)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 6)
                {
                    if (m_NumOfTurn == 1 && tempX != 27)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 28)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 3 && tempX != 21)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 4 && tempX != 22)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 5 && tempX != 27)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 6 && tempX != 20)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 7)
                {
                    if (m_NumOfTurn == 1 && tempX != 9)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 26)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 8)
                {
                    if (m_NumOfTurn == 1 && tempX != 20)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 15)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 9)
                {
                    if (m_NumOfTurn == 1 && tempX != 8)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 27)
                    {
                        positionCheck = false;
                    }
                }
                else if (m_TutorialCode == 10)
                {
                    if (m_NumOfTurn == 1 && tempX != 16)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 2 && tempX != 15)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 3 && tempX != 28)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 4 && tempX != 27)
                    {
                        positionCheck = false;
                    }
                    else if (m_NumOfTurn == 5 && tempX != 19)
                    {
                        positionCheck = false;
                    }
                }
            }
        }

        return positionCheck;
    }
    private int GetNewObjectForTutorial()
    {
        // Scripted next objects by tutorial code and turn; −1 means a random draw. Code 6, for
        // example, gives 17 on turns up to 3, 18 on turns 4 and 5, and 19 on turn 6.
        int result = -1;

        if (m_TutorialCode == 3)
        {
            if (m_NumOfTurn == 1)
            {
                result = 33;
            }
            else if (m_NumOfTurn >= 2 && m_NumOfTurn <= 7)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 8)
            {
                result = 33;
            }
            else if (m_NumOfTurn >= 9 && m_NumOfTurn <= 14)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 15)
            {
                result = 33;
            }
            else if (m_NumOfTurn == 16)
            {
                result = 33;
            }
        }
        else if (m_TutorialCode == 4)
        {
            if (m_NumOfTurn == 1)
            {
                result = 34;
            }
            else if (m_NumOfTurn == 2)
            {
                result = 35;
            }
            else if (m_NumOfTurn == 8)
            {
                result = 35;
            }
        }
        else if (m_TutorialCode == 5)
        {
            if (m_NumOfTurn <= 4)
            {
                result = 1;
            }
        }
        else if (m_TutorialCode == 6)
        {
            if (m_NumOfTurn <= 3)
            {
                result = 17;
            }
            else if (m_NumOfTurn <= 5)
            {
                result = 18;
            }
            else if (m_NumOfTurn == 6)
            {
                result = 19;
            }
        }
        else if (m_TutorialCode == 7)
        {
            if (m_NumOfTurn == 1)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 2)
            {
                result = 17;
            }
        }
        else if (m_TutorialCode == 8)
        {
            if (m_NumOfTurn == 1)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 2)
            {
                result = 17;
            }
        }
        else if (m_TutorialCode == 9)
        {
            if (m_NumOfTurn == 1)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 2)
            {
                result = 17;
            }
        }
        else if (m_TutorialCode == 10)
        {
            if (m_NumOfTurn == 1)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 2)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 3)
            {
                result = 2;
            }
            else if (m_NumOfTurn == 4)
            {
                result = 2;
            }
            else if (m_NumOfTurn == 5)
            {
                result = 1;
            }
            else if (m_NumOfTurn == 8)
            {
                result = 35;
            }
        }
        else if (m_TutorialCode >= 101 && m_TutorialCode <= 104)
        {
            // Codes 101–104 get an excavator on turns 5, 16 and 18 and random objects otherwise.
            if (m_NumOfTurn == 5 || m_NumOfTurn == 16 || m_NumOfTurn == 18)
            {
                result = 34;
            }
        }

        // While quest serial 2 is current, turns 6, 11 and 16 give a magician when the tutorial
        // scripts nothing.
        if (QuestManager.GetInstance().GetCurrentQuestSerial() == 2 && result == -1)
        {
            if (m_NumOfTurn == 6 || m_NumOfTurn == 11 || m_NumOfTurn == 16)
            {
                result = 35;
            }
        }

        return result;
    }

    public bool IsInTutorial()
    {
        if (m_TutorialCode > 0)
        {
            // Codes 101–104 do not count as tutorials here.
            if (m_TutorialCode < 101 || m_TutorialCode > 104)
            {
                return true;
            }
        }

        return false;
    }
}
