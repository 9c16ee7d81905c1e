/*
 * Drives the quest panel of a Unity UI: it shows the current quest's objective, help text and
 * progress gauge, flies small icons toward the objective icon when progress is made, and runs the
 * quest-complete sequence. Game code reports actions through the RequestQuestCheck methods, which
 * ask QuestManager for a result, start an icon flight, update the gauge and may call
 * QuestCompleted. Completion moves m_QuestCompleteStatus from NULL through COMPLETE_ANIMATING,
 * COMPLETE_ANIMATION_FINISHED and COMPLETE_WAITING_MBCLOSE, and back to NULL only in
 * QuestCompleteMBClosed. While the state is not NULL, the time-pass check and the general quest
 * check do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stages of the quest-complete sequence; the comments name the animation and reward-box steps they
/// stand for, and NULL means no completion is in progress.
/// </summary>
public enum QuestCompleteStatus {
	NULL,
	COMPLETE_ANIMATING,					// 퀘스트 완료 후 애니메이션 작동중
	COMPLETE_ANIMATION_FINISHED,		// 퀘스트 완료 후 애니메이션 종료
	COMPLETE_WAITING_MBCLOSE,			// 퀘스트 완료 후 보상박스 열림으로 다음 퀘스트 UI 갱신 대기중
	MAX
};



/// <summary>
/// Keeps its own completion state and per-slot flight state; every quest lookup goes through the
/// QuestManager singleton, and every text lookup through LocalizationMgr.
/// </summary>
public class QuestUI : MonoBehaviour {
	/// <summary>
	/// GameObject that gets the "QuestCompleted" message from Update; SetOwner can replace it at
	/// runtime.
	/// </summary>
	public GameObject		m_Owner;

	public Text				m_Text_QuestObjective;
	public Image			m_Img_QuestObjective;

	public Text				m_Text_QuestGauge;
	public Image			m_Img_QuestGauge;
	/// <summary>
	/// Full width of the gauge bar, read from its rect in Start, so any value set in the Inspector
	/// is overwritten; UpdateGauge scales the bar from this width.
	/// </summary>
	public float			m_Img_QuestGauge_OrgW;

	public GameObject		m_Pnl_QuestHelp;
	public Text				m_Text_QuestHelp_Basic;
	public Text				m_Text_QuestHelp_Specific;
	public GameObject		m_Pnl_QuestHelp_ObjMerge;
	public Image			m_Img_ObjMerge_Sub;
	public Text				m_Text_ObjMerge_Multiple;
	public Image			m_Img_ObjMerge_Result;

	public GameObject		m_Img_QuestComplete_Gauge;
	public GameObject		m_Img_QuestComplete_Effect;

	/// <summary>
	/// Starts as NULL, the enum's first member, because fields default to zero.
	/// </summary>
	QuestCompleteStatus		m_QuestCompleteStatus;
	float					m_CompleteStartTime;
	const float				QUEST_ANI_TIME = 4.3f;

	/// <summary>
	/// Images used for icon flights, indexed by slot, so the array needs at least NUMOF_MQO
	/// entries.
	/// </summary>
	public Image[]			m_Img_MovingQuestObj;
	/// <summary>
	/// Flight timeline in seconds after launch: the rise runs from 0 to 0.15, the move to 0.85 and
	/// the scale pulse to 1.15, after which the slot is freed.
	/// </summary>
	const float				TIME_MQO_RISE		= 0.15f;
	const float				TIME_MQO_MOVE		= 0.7f;
	const float				TIME_MQO_LAND		= 0f;
	const float				TIME_MQO_ANIMATING	= 0.3f;
	const int				NUMOF_MQO			= 4;

	/// <summary>
	/// Per-slot flight state: NULL marks a free slot, and LaunchQuestMovingObj sets MOVING.
	/// </summary>
	MQOAniStatus[]			m_MQOAniStatus = new MQOAniStatus[NUMOF_MQO];
	float[]					m_Time_MQO_Start = new float[NUMOF_MQO];	// 길이 = NUMOF_MQO
	Vector3[]				m_MQO_StartPosition = new Vector3[NUMOF_MQO];
	/// <summary>
	/// First waypoint, one tenth of the way from the start toward the objective icon; the second
	/// waypoint is the objective icon's position at launch.
	/// </summary>
	Vector3[]				m_MQO_InflectionPoint_1 = new Vector3[NUMOF_MQO];
	Vector3[]				m_MQO_InflectionPoint_2 = new Vector3[NUMOF_MQO];
	/// <summary>
	/// Scale at launch, used as the base for the arrival pulse so repeated pulses don't compound.
	/// </summary>
	Vector3[]				m_MQO_OrgScale = new Vector3[NUMOF_MQO];

	// Use this for initialization
	void Start () {
		// Marks every flight slot free before any launch can happen.
		for (int i=0; i<NUMOF_MQO; i++) {
			m_MQOAniStatus[i]	= MQOAniStatus.NULL;
			m_Time_MQO_Start[i]	= 0.0f;
		}

		// Must run before RefreshQuestUI, because the gauge width in UpdateGauge is computed from
		// this stored width.
		m_Img_QuestGauge_OrgW = m_Img_QuestGauge.rectTransform.rect.width;
		RefreshQuestUI();
	}
	
	// Update is called once per frame
	void Update () {
		// The finished animation is acknowledged here, one frame later, and the state moves
		// straight on to COMPLETE_WAITING_MBCLOSE, so the owner is notified exactly once per
		// completion.
		if (m_QuestCompleteStatus == QuestCompleteStatus.COMPLETE_ANIMATION_FINISHED) {
			m_QuestCompleteStatus = QuestCompleteStatus.COMPLETE_WAITING_MBCLOSE;

			// 부모 컴포넌트에게 퀘스트 완료 알려주기
			m_Owner.SendMessage("QuestCompleted", SendMessageOptions.DontRequireReceiver);
		}

		// Each active slot is animated only from its own start time, so several flights can
		// overlap without sharing state.
		for (int i=0; i<NUMOF_MQO; i++) {
			if (m_MQOAniStatus[i] != MQOAniStatus.NULL) {
				// Elapsed time since launch picks the phase: e.g. 0.5 s falls in the move phase
				// and 1.0 s in the pulse.
				float TimeDiff = Time.time - m_Time_MQO_Start[i];

				// Rise phase: an ease-out sine from the start to waypoint 1; at 0.075 s, sin(pi/4)
				// ≈ 0.707, so the icon is about 71% of the way there. Only x and y are written,
				// and z keeps the current value.
				if (TimeDiff < TIME_MQO_RISE) {
					Vector3 Pos = m_Img_MovingQuestObj[i].gameObject.transform.position;
					Pos.x = m_MQO_StartPosition[i].x + (m_MQO_InflectionPoint_1[i].x - m_MQO_StartPosition[i].x) * Mathf.Sin(0.5f * Mathf.PI * TimeDiff / TIME_MQO_RISE );
					Pos.y = m_MQO_StartPosition[i].y + (m_MQO_InflectionPoint_1[i].y - m_MQO_StartPosition[i].y) * Mathf.Sin(0.5f * Mathf.PI * TimeDiff / TIME_MQO_RISE );

					m_Img_MovingQuestObj[i].gameObject.transform.position = Pos;
				} else if (TimeDiff < (TIME_MQO_RISE + TIME_MQO_MOVE)) {
					Vector3 Pos = m_Img_MovingQuestObj[i].gameObject.transform.position;
					// Move phase: the same sine ease, from waypoint 1 to waypoint 2, over 0.7 s,
					// with time measured from the end of the rise.
					Pos.x = m_MQO_InflectionPoint_1[i].x + (m_MQO_InflectionPoint_2[i].x - m_MQO_InflectionPoint_1[i].x) * Mathf.Sin(0.5f * Mathf.PI * (TimeDiff - TIME_MQO_RISE) / TIME_MQO_MOVE );
					Pos.y = m_MQO_InflectionPoint_1[i].y + (m_MQO_InflectionPoint_2[i].y - m_MQO_InflectionPoint_1[i].y) * Mathf.Sin(0.5f * Mathf.PI * (TimeDiff - TIME_MQO_RISE) / TIME_MQO_MOVE ); 
					m_Img_MovingQuestObj[i].gameObject.transform.position = Pos;
				} else if (TimeDiff < (TIME_MQO_RISE + TIME_MQO_MOVE)) {
					Vector3 Pos = m_Img_MovingQuestObj[i].gameObject.transform.position;
					Pos.x = m_MQO_InflectionPoint_2[i].x + ( m_Img_QuestObjective.gameObject.transform.position.x - m_MQO_InflectionPoint_2[i].x ) * Mathf.Sin(0.5f * Mathf.PI * (TimeDiff - TIME_MQO_RISE - TIME_MQO_MOVE) / TIME_MQO_LAND );
					Pos.y = m_MQO_InflectionPoint_2[i].y + ( m_Img_QuestObjective.gameObject.transform.position.y - m_MQO_InflectionPoint_2[i].y ) * Mathf.Sin(0.5f * Mathf.PI * (TimeDiff - TIME_MQO_RISE - TIME_MQO_MOVE) / TIME_MQO_LAND );
					m_Img_MovingQuestObj[i].gameObject.transform.position = Pos;
				} else if (TimeDiff < (TIME_MQO_RISE + TIME_MQO_MOVE + TIME_MQO_ANIMATING)) {
					// Pulse phase: the icon is pinned to the objective icon's current position, so
					// it follows the icon even if it moved after launch.
					m_Img_MovingQuestObj[i].gameObject.transform.position = m_Img_QuestObjective.gameObject.transform.position;

					Vector3 Scale = m_Img_MovingQuestObj[i].gameObject.transform.localScale;
					// TIME_MQO_ANIMATING is both the pulse length and its amplitude: scale = base
					// × (1 + 0.3·sin(pi·t/0.3)), peaking at 1.3× base at t = 0.15 s into the pulse
					// and back to 1.0× at 0.3 s.
					Scale.x = m_MQO_OrgScale[i].x * (1.0f + TIME_MQO_ANIMATING * Mathf.Sin(Mathf.PI * (TimeDiff - TIME_MQO_RISE - TIME_MQO_MOVE ) / TIME_MQO_ANIMATING)); 
					Scale.y = m_MQO_OrgScale[i].y * (1.0f + TIME_MQO_ANIMATING * Mathf.Sin(Mathf.PI * (TimeDiff - TIME_MQO_RISE - TIME_MQO_MOVE ) / TIME_MQO_ANIMATING)); 
					m_Img_MovingQuestObj[i].gameObject.transform.localScale = Scale;
				} else {
					// Frees the slot and hides the image; its scale is left as the last pulse
					// frame, and the next launch resets it.
					m_MQOAniStatus[i] = MQOAniStatus.NULL;
					m_Img_MovingQuestObj[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetOwner(GameObject p_Owner) {
		m_Owner = p_Owner;
	}

	/// <summary>
	/// Shows the completion gauge and effect, fires the effect Animator's "COMPLETE" trigger and
	/// plays the fanfare; the state moves on only when QuestCompleteEffectFinished is called.
	/// </summary>
	void QuestCompleted() {
		m_Img_QuestComplete_Gauge.SetActive(true);
		m_Img_QuestComplete_Effect.SetActive(true);
		m_Img_QuestComplete_Effect.GetComponent<Animator>().SetTrigger("COMPLETE");

		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.FANFARE);

		m_QuestCompleteStatus = QuestCompleteStatus.COMPLETE_ANIMATING;
	}

	/// <summary>
	/// Hides the completion visuals and sets COMPLETE_ANIMATION_FINISHED, which Update turns into
	/// the owner notification on the next frame.
	/// </summary>
	public void QuestCompleteEffectFinished() {
		m_Img_QuestComplete_Gauge.SetActive(false);
		m_Img_QuestComplete_Effect.SetActive(false);

		//
		//	애니메이션 액티베이션 조작에 의해 애니메이션이 끝나는 시점을 잡는다.
		//
		m_QuestCompleteStatus = QuestCompleteStatus.COMPLETE_ANIMATION_FINISHED;
	}

	/// <summary>
	/// Ends the completion cycle: only here does the state go back to NULL, the next quest is set
	/// up and the panel is rebuilt for it.
	/// </summary>
	public void QuestCompleteMBClosed() {
		m_QuestCompleteStatus = QuestCompleteStatus.NULL;

		QuestManager.GetInstance().SetupNewQuest();
		RefreshQuestUI();
	}

	/// <summary>
	/// Rebuilds the panel for QuestManager's current quest type; each branch sets the objective
	/// text and sprite, the specific help text and whether the merge-recipe panel is shown, and a
	/// type with no branch leaves those elements as they were.
	/// </summary>
	public void RefreshQuestUI() {
		// 공통 정보 초기화
		m_Text_QuestHelp_Basic.text = LocalizationMgr.GetInstance().GetLocalizedText("Quest_BasicInfo");

		// 가변 정보 초기화
        if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.STAGE_CLEAR) {	// 스테이지 클리어
			// Sprites are loaded by Resources path; Load returns null for a missing asset, and the
			// cast keeps it null.
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Clear");
			m_Img_QuestObjective.sprite		= Resources.Load("Common/QO_StageClear", typeof(Sprite)) as Sprite;

			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_StgClear");
			// Quest types that don't involve merging hide the recipe panel, so a recipe left over
			// from an earlier merge quest isn't shown.
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.TIME_PASS) {	// 일정시간 플레이
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Play");
			m_Img_QuestObjective.sprite		= Resources.Load("Common/QO_TimePass", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_PlayTime");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.SEE_ADS) {		// 광고보기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Ads");
			m_Img_QuestObjective.sprite		= Resources.Load("Common/QO_SeeAds", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Ad");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.USEITEM_ENGINEER) {		// 폴 사용하기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Item");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Engineer", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Item_Paul");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.USEITEM_EXCAVATOR) {		// 제이 사용하기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Item");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Excavator", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Item_Jay");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.USEITEM_MAGICIAN) {		// 토리 사용하기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Item");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Magician", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Item_Tori");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.ESCAPE_RABBIT) {	// 토끼를 놓치기 전까지 플레이
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Rabbit");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Rabbit/rabbit_ani_01", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Rabbit");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_NATURE_2) {		// 나무 숲 만들기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Nature_2", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_Nature2");
			// Merge quests show a recipe row: the lower-tier sprite, a multiplier and the
			// objective sprite as the result.
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/Nature_1", typeof(Sprite)) as Sprite;
			// Fixed text, not localized; normal merge quests show "X 3 =", and the SPOBJ branches
			// further down show "X 4 =".
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			// The result image reuses the objective sprite just loaded, so it must be assigned
			// after that sprite.
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;

			// Called after the sprites are set, since AdjustImage reads the sprite's size.
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
			
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_NATURE_3) {		// 풀밭 만들기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Nature_3", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_Nature3");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/Nature_2", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
			
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_NATURE_4) {		// 나무 다리 만들기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Nature_4", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_Nature4");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/Nature_3", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
			
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_NATURE_5) {		// 물 만들기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Nature_5", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_Nature5");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/Nature_4", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
			
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_CITY_2) {			// 자전거도로 만들기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/City_2", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_City2");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/City_1", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;

			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);

		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_CITY_3) {			// 도로 만들기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/City_3", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_City3");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/City_2", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);

		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_CITY_4) {
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/City_4", typeof(Sprite)) as Sprite;

			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_City4");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/City_3", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);

		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.OBJ_CITY_5) {
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/City_5", typeof(Sprite)) as Sprite;

			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjN_City5");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/City_4", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 3 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);

		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.DIST_GHOST) {			// 고스트 타일 변환
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Dist");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Ghost_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Dist_Ghost");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.DIST_DESERT) {		// 사막 타일 변환
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Dist");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Desert_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Dist_Desert");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.DIST_FLOOD) {		// 홍수 타일 변환
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Dist");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Flood_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Dist_Flood");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.DEVTILE_WASTELAND) {	// 폐허 설치
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_DevTile");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Wasteland_3", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_DevTile_Wasteland");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.DEVTILE_STONE) {	// 석상 설치
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_DevTile");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Stone_2", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_DevTile_Stone");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.DEVTILE_STEEL) {	// 조형물 설치
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_DevTile");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/Steel_3", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_DevTile_Steel");
			m_Pnl_QuestHelp_ObjMerge.SetActive(false);
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.SPOBJ_NATURE_2) {		// 물 2개 붙이기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/SPObj_02_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjS_Nature2");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/Nature_1", typeof(Sprite)) as Sprite;
			// SPOBJ quests use a multiplier of four instead of three, and their result sprite
			// comes from an SPObj asset and not from the next tier.
			m_Text_ObjMerge_Multiple.text	= "X 4 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
			
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.SPOBJ_NATURE_3) {	// 숲 4개 붙이기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/SPObj_03_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjS_Nature3");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/Nature_2", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 4 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;
			
			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
			
		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.SPOBJ_CITY_2) {		// 자전거도로 2개 붙이기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/SPObj_18_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjS_City2");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/City_1", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 4 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;

			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);

		} else if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.SPOBJ_CITY_3) {		// 도로 4개 붙이기
			m_Text_QuestObjective.text		= LocalizationMgr.GetInstance().GetLocalizedText("Quest_Objective_Obj");
			m_Img_QuestObjective.sprite		= Resources.Load("InGamePlay/SPObj_19_1", typeof(Sprite)) as Sprite;
			
			m_Text_QuestHelp_Specific.text	= LocalizationMgr.GetInstance().GetLocalizedText("Quest_ObjS_City3");
			m_Pnl_QuestHelp_ObjMerge.SetActive(true);
			m_Img_ObjMerge_Sub.sprite		= Resources.Load("InGamePlay/City_2", typeof(Sprite)) as Sprite;
			m_Text_ObjMerge_Multiple.text	= "X 4 =";
			m_Img_ObjMerge_Result.sprite	= m_Img_QuestObjective.sprite;

			AdjustImage(ref m_Img_ObjMerge_Sub);
			AdjustImage(ref m_Img_ObjMerge_Result);
        }

		// Runs for every quest type, after the branch has set the objective sprite.
		AdjustImage(ref m_Img_QuestObjective);

		// 공통 진행도 갱신
		UpdateGauge();

		// 퀘스트 도움말 비활성화
		m_Pnl_QuestHelp.SetActive(false);
	}

	/// <summary>
	/// Time-pass quests show the remaining time as minutes and seconds, and other quests show
	/// current count over goal; in both cases the bar width is the stored full width times
	/// GetCurrentGoalRatio.
	/// </summary>
	void UpdateGauge() {
		if (QuestManager.GetInstance().GetCurrentQuestType() != QuestType.TIME_PASS) {
			m_Text_QuestGauge.text = "" + QuestManager.GetInstance().GetCurrentQuestQuantity() 
				+ " / " + QuestManager.GetInstance().GetCurrentQuestGoalQuantity();
		} else {
			int PlayTime = QuestManager.GetInstance().GetTimePassLeft();
			// Seconds are zero-padded to two digits and minutes are not: 125 seconds gives "2:05",
			// and 3605 gives "60:05".
			m_Text_QuestGauge.text = "" + (PlayTime / 60) + ":" + (PlayTime % 60).ToString("00");
		}
		// With a stored width of 200 and a ratio of 0.4, the bar's width becomes 80; the height is
		// taken from the rect's current height.
		m_Img_QuestGauge.rectTransform.sizeDelta = new Vector2(m_Img_QuestGauge_OrgW * QuestManager.GetInstance().GetCurrentGoalRatio(),
		                           m_Img_QuestGauge.rectTransform.rect.height);
	}

	// 이미지 비율에 맞게 UI 스케일 조정
	void AdjustImage(ref Image p_Image) {
		// Sets the image's local scale from the sprite's pixel size and the rect's size; the
		// sprite must already be assigned, because its rect is read first.
		float ImgW;		// 이미지 폭 = 진짜 파일 폭
		float ImgH;		// 이미지 높이 = 진짜 파일 높이
		float RectW;	// 뿌려질 장소의 폭 = 고무줄 폭
		float RectH;	// 뿌려질 장소의 높이 = 고무줄 높이
		ImgW = p_Image.sprite.rect.width;
		ImgH = p_Image.sprite.rect.height;
		RectW = p_Image.rectTransform.rect.width;
		RectH = p_Image.rectTransform.rect.height;

		float ScaleX;
		float ScaleY;

		// Portrait sprites take the first branch, and square or landscape sprites take the second.
		if (ImgW < ImgH) {
			if (RectH < ImgH) {				// 세로가 길 때
				// Sprite larger than the rect: e.g. a 100×200 sprite in a rect 50 high gives scale
				// (0.5, 1.0), the sprite's aspect ratio at full height.
				ScaleX = ImgW / ImgH;		// 고무줄 높이가 1.0이 되도록 맞추기
				ScaleY = 1.0f;
			} else {						// 고무줄이 세로로 처질 때
				// Rect at least as tall as the sprite: the sprite's size is divided by the rect
				// height, e.g. 100×200 in a rect 300 high gives (0.333, 0.667).
				ScaleX = ImgW / RectH;
				ScaleY = ImgH / RectH;		// 고무줄 높이 1.0
			}
		} else {
			if (RectW < ImgW) {				// 가로가 길 때
				ScaleX = 1.0f;				// 고무줄 폭
				// Wider than the rect: e.g. a 200×100 sprite in a rect 150 wide gives (1.0, 0.5).
				ScaleY = ImgH / ImgW;
			} else {						// 고무줄이 가로로 처질 때
				// Rect at least as wide as the sprite: each axis uses its own rect size, e.g.
				// 200×100 in a 300×300 rect gives (0.667, 0.333).
				ScaleX = ImgW / RectW;		// 고무줄 폭 1.0
				ScaleY = ImgH / RectH;
			}
		}

		// Only the transform's scale changes; the rect's size stays as it was.
		p_Image.transform.localScale = new Vector3(ScaleX, ScaleY, 1.0f);
	}

	/// <summary>
	/// Toggles the help panel based on its own active flag, so the help button both opens and
	/// closes it.
	/// </summary>
	public void OnButtonQuestHelp() {
		if (m_Pnl_QuestHelp.activeSelf == false) {
			OpenPnlQuestHelp();
		} else {
			ClosePnlQuestHelp();
		}
	}

	public void OpenPnlQuestHelp() {
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		m_Pnl_QuestHelp.SetActive(true);
	}

	public void ClosePnlQuestHelp() {
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		m_Pnl_QuestHelp.SetActive(false);
	}

	/// <summary>
	/// Starts an icon flight from a screen-space position to the objective icon, in the first free
	/// slot.
	/// </summary>
	void LaunchQuestMovingObj(Vector3 p_ActionStartPosition) {
		// 비활성 상태인 무빙 퀘스트 오브젝트 찾기, 인덱스 정하기
		int Index = 0;
		// If all slots are busy, Index stays 0 and slot 0's flight is restarted.
		for (int i=0; i<NUMOF_MQO; i++) {
			if (m_MQOAniStatus[i] == MQOAniStatus.NULL) {
				Index = i;
				break;
			}
		}

		// 시작 지점 설정 (애니메이션에 사용할 객체를 활성화, 스프라이트 연결 후)
		m_Img_MovingQuestObj[Index].gameObject.SetActive(true);
		// The flying icon copies the objective's sprite and scale, so it lands looking like the
		// icon it joins.
		m_Img_MovingQuestObj[Index].sprite = m_Img_QuestObjective.sprite;

		// 유아이 시그널이 표시될 크기를 원본 이미지의 크기와 조정한다.
		m_Img_MovingQuestObj[Index].gameObject.transform.localScale = m_Img_QuestObjective.gameObject.transform.localScale;

		m_Time_MQO_Start[Index]			= Time.time;
		// Read after the scale copy above, so the pulse base is the objective icon's scale.
		m_MQO_OrgScale[Index]			= m_Img_MovingQuestObj[Index].gameObject.transform.localScale;
		m_MQO_StartPosition[Index]		= p_ActionStartPosition;
		// Waypoint 1 lies 10% of the way toward the objective: from (0,0) toward (500,300) it is
		// (50,30).
		m_MQO_InflectionPoint_1[Index]	= new Vector3(m_MQO_StartPosition[Index].x + ( m_Img_QuestObjective.gameObject.transform.position.x - m_MQO_StartPosition[Index].x ) / 10.0f, 
		                                              m_MQO_StartPosition[Index].y + ( m_Img_QuestObjective.gameObject.transform.position.y - m_MQO_StartPosition[Index].y ) / 10.0f, 
		                                              1.0f);
		// The target position is captured here, so the move phase aims at where the objective icon
		// was at launch.
		m_MQO_InflectionPoint_2[Index]  = m_Img_QuestObjective.gameObject.transform.position;
		
		// Update animates only slots not in NULL, so this line starts the flight and must come
		// after all the slot data is filled.
		m_MQOAniStatus[Index] = MQOAniStatus.MOVING;
	}

	/// <summary>
	/// Meant to be called repeatedly for time-pass quests; it does nothing during a completion
	/// cycle and redraws the gauge only when QuestManager reports a tick.
	/// </summary>
	public void RequestQuestCheck_TimePass() {
		if (m_QuestCompleteStatus == QuestCompleteStatus.NULL) {
			QuestTimePassCalcResult Result = QuestManager.GetInstance().CalcCurrentTimePass();
			if (Result == QuestTimePassCalcResult.TICK_INCREASED) {
				UpdateGauge();
			} else if (Result == QuestTimePassCalcResult.QUEST_COMPLETED) {
				QuestCompleted();
			}
		}
	}

	/// <summary>
	/// The flight starts and ends at the objective icon, so both waypoints equal the start and the
	/// icon only pulses in place.
	/// </summary>
	public void RequestQuestCheck_StageClear() {
		QuestCheckResult Result = QuestManager.GetInstance().RequestQuestCheck(QuestType.STAGE_CLEAR);
		if (Result == QuestCheckResult.NOT_CURRENT_QUEST) { return; }

		// 애니메이션 개시
		LaunchQuestMovingObj( m_Img_QuestObjective.transform.position );

		UpdateGauge();
		if (Result == QuestCheckResult.CHECKED_N_COMPLETED) {
			QuestCompleted();
		}
	}

	/// <summary>
	/// Reports a game action of the given quest type; results for a quest that isn't current are
	/// ignored without animation, and nothing happens while a completion cycle is running.
	/// </summary>
	public void RequestQuestCheck(QuestType	p_QuestType, Vector3 p_ActionStartPosition, bool p_NeedToCoordConvert = true) {
		if (m_QuestCompleteStatus == QuestCompleteStatus.NULL) {
			QuestCheckResult Result = QuestManager.GetInstance().RequestQuestCheck(p_QuestType);
			if (Result == QuestCheckResult.NOT_CURRENT_QUEST) { return; }

			// World positions are converted to screen points with the main camera, and callers
			// that already have a screen position pass false to skip the conversion.
			Vector3 RealActionStartPosition = p_ActionStartPosition;
			if (p_NeedToCoordConvert) {	// 월드 좌표에서 왔을 때에는 화면 좌표로 변환해줘야 한다
				RealActionStartPosition = Camera.main.WorldToScreenPoint(p_ActionStartPosition);
			}

			// 애니메이션 개시
			LaunchQuestMovingObj(RealActionStartPosition);

			// The gauge is redrawn before the completion check, so the final count is shown when
			// the completion effect starts.
			UpdateGauge();
			if (Result == QuestCheckResult.CHECKED_N_COMPLETED) {
				QuestCompleted();
			}
		}
	}
}
