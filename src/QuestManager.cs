/*
 * Tracks the player's single active quest (its serial, type, goal and progress), grants a random
 * reward when it is completed and picks the next quest. Start fills the per-type goal table and
 * the 15-entry tutorial table; Init must run after that to load the saved quest from
 * UserInfoManager and look up its goal. Gameplay events arrive through RequestQuestCheck, and
 * time-based progress through CalcCurrentTimePass. QuestCompletion pays out once progress reaches
 * the goal, and SetupNewQuest advances the serial: serials below 15 take their type and goal from
 * the tutorial table, and later ones draw a random type.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {

    /// <summary>
    /// Serials 0 to 14 are tutorial quests; this constant sizes the tutorial table and is the
    /// threshold tested in SetupNewQuest and GetQuestGoalQuantity.
    /// </summary>
    private const int _NUMOF_TUTIRAL_QUEST = 15;

    int m_CurrentQuestSerial;
    QuestType m_CurrentQuestType;
    int m_CurrentQuestGoalQuantity;
    int m_CurrentQuestQuantity;

    /// <summary>
    /// Base for time-based progress: the quantity is m_InitQuantity plus the whole seconds elapsed
    /// since m_InitTime.
    /// </summary>
    float m_InitTime;
    int m_InitQuantity;

    QuestSceneType m_SceneType;

    static QuestManager instance = null;

    /// <summary>
    /// Goal per QuestType, indexed by the enum's integer value; PrepareQuestTable fills all 25
    /// slots.
    /// </summary>
    int[] m_QuestGoalTable = new int[25];
    TutorialQuestElement[] m_TutorialQuestTable = new TutorialQuestElement[_NUMOF_TUTIRAL_QUEST];

	/// <summary>
	/// Chance of each reward slot in QuestCompletion, matched by index against QuestReward integer
	/// values; the nine values add up to 1.0.
	/// </summary>
	float[] m_Prob_Reward = new float[9]{ 0.31f,  0.05f, 0.01f, 0.2f, 0.2f, 0.2f, 0.01f, 0.01f, 0.01f };

	public static QuestManager GetInstance() {
	    return instance;
	}

	// Use this for initialization
	void Start () {
        PrepareQuestTable();
        PrepareTutorialQuestTable();

	    DontDestroyOnLoad(this);
	}

    void Awake() {
        // A duplicate destroys its whole GameObject, so GetInstance keeps returning the first
        // instance.
        if( instance != this && instance != null ) {
            GameObject.Destroy( this.gameObject );
        }
        else {
            instance = this;
            GameObject.DontDestroyOnLoad( this );
        }
    }

    // Update is called once per frame
    void Update () {
	}

    public void Init() {
        m_CurrentQuestSerial = UserInfoManager.GetInstance().GetQuestSerial();
        m_CurrentQuestType = UserInfoManager.GetInstance().GetQuestType();
        m_CurrentQuestQuantity = UserInfoManager.GetInstance().GetQuestQuantity();
        // m_InitTime is refreshed here only for TIME_PASS quests, whose progress
        // CalcCurrentTimePass derives from it.
        if( m_CurrentQuestType == QuestType.TIME_PASS ) {
            m_InitTime = Time.time;
        }
        // The saved quantity becomes the base, so time credited in earlier sessions is kept.
        m_InitQuantity = m_CurrentQuestQuantity;
        
        // This reads the tables that Start fills, so Init must run after Start.
        m_CurrentQuestGoalQuantity = GetQuestGoalQuantity();
    }

    public QuestType GetCurrentQuestType() {
        return m_CurrentQuestType;
    }

    public int GetCurrentQuestSerial() {
        return m_CurrentQuestSerial;
    }

    public int GetCurrentQuestQuantity() {
        return m_CurrentQuestQuantity;
    }

    public int GetCurrentQuestGoalQuantity() {
        return m_CurrentQuestGoalQuantity;
    }

    public float GetCurrentGoalRatio() {
        // For example, 3 of 5 gives 0.6; the ratio goes above 1 once progress passes the goal.
        return (float)m_CurrentQuestQuantity / (float)m_CurrentQuestGoalQuantity;
    }

    public QuestCheckResult RequestQuestCheck( QuestType p_Type ) {
        // An event for another quest type changes nothing.
        if( p_Type != m_CurrentQuestType ) {
            return QuestCheckResult.NOT_CURRENT_QUEST;
        }

        m_CurrentQuestQuantity++;

        // On reaching the goal the method returns before the saved quantity is increased and
        // saved, so only the in-memory count holds this last step.
        if( m_CurrentQuestQuantity >= m_CurrentQuestGoalQuantity ) {
            return QuestCheckResult.CHECKED_N_COMPLETED;
        }

        UserInfoManager.GetInstance().IncreaseQuestQuantity();
        UserInfoManager.GetInstance().Save();

        return QuestCheckResult.CHECKED_OK;
    }

    public QuestTimePassCalcResult CalcCurrentTimePass() {
        // For example, a base of 100 and 42.7 seconds elapsed give 100 + 42 = 142; the int cast
        // drops the fraction.
        int l_Value = m_InitQuantity + (int)(Time.time - m_InitTime);

        // Only a rise of at least one whole unit is applied and saved, so repeated calls within
        // the same second return NO_CHANGE.
        if( l_Value - m_CurrentQuestQuantity >= 1 ) {
            m_CurrentQuestQuantity = l_Value;

            UserInfoManager.GetInstance().SetQuestQuantity(m_CurrentQuestQuantity);
            UserInfoManager.GetInstance().Save();

            if( m_CurrentQuestQuantity >= m_CurrentQuestGoalQuantity ) {
                return QuestTimePassCalcResult.QUEST_COMPLETED;
            }

            return QuestTimePassCalcResult.TICK_INCREASED;
        }

        return QuestTimePassCalcResult.NO_CHANGE;
    }

    public int GetTimePassLeft() {
        CalcCurrentTimePass();

        // The result goes negative once elapsed time carries the quantity past the goal, for
        // example -5 at 905 of 900.
        return m_CurrentQuestGoalQuantity - m_CurrentQuestQuantity;
    }
    
    public string QuestCompletion() {
		string l_RetVal;
        // If the goal has not been reached, no reward is given and an error text is returned.
        if( m_CurrentQuestQuantity >= m_CurrentQuestGoalQuantity ) {
            l_RetVal = string.Empty;
			// Cumulative sums of m_Prob_Reward are compared with one random value. For example,
			// 0.35 is not below 0.31 but is below 0.36, so index 1 is chosen.
			float l_RandomValue = Random.value;
			float l_Prob_Sum = 0f;
			for(int i =0; i < 9; ++i) {
				l_Prob_Sum += m_Prob_Reward[i];
				// If the random value is not below even the final sum (Random.value can return
				// 1.0), no slot matches: nothing is granted or saved, and the empty string is
				// returned.
				if( l_RandomValue < l_Prob_Sum ) {
					if( i == (int)QuestReward.GOLD_200 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("Common_Gold") + " 200G";
						UserInfoManager.GetInstance().IncreaseNumOfGold(200);
					}
					else if( i == (int)QuestReward.GOLD_500 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("Common_Gold") + " 500G";
						UserInfoManager.GetInstance().IncreaseNumOfGold(500);
					}
					else if( i == (int)QuestReward.GOLD_1000 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("Common_Gold") + " 1,000G";
						UserInfoManager.GetInstance().IncreaseNumOfGold(1000);
					}
					else if( i == (int)QuestReward.ENGINEER_1 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("InGameShop_Btn_Engineer") + " X 1";
						UserInfoManager.GetInstance().SetNumofItem_Engineer(UserInfoManager.GetInstance().GetUserInfo().NumofItem_Engineer + 1 );
					}
					else if( i == (int)QuestReward.EXCAVATOR_1 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("InGameShop_Btn_Excavator") + " X 1";
						UserInfoManager.GetInstance().SetNumofItem_Excavator(UserInfoManager.GetInstance().GetUserInfo().NumofItem_Excavator + 1 );
					}
					else if( i == (int)QuestReward.MAGICIAN_1 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("InGameShop_Btn_Magician") + " X 1";
						UserInfoManager.GetInstance().SetNumofItem_Magician(UserInfoManager.GetInstance().GetUserInfo().NumofItem_Magician + 1 );
					}
					else if( i == (int)QuestReward.ENGINEER_2 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("InGameShop_Btn_Engineer") + " X 2";
						UserInfoManager.GetInstance().SetNumofItem_Engineer(UserInfoManager.GetInstance().GetUserInfo().NumofItem_Engineer + 2 );
					}
					else if( i == (int)QuestReward.EXCAVATOR_2 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("InGameShop_Btn_Excavator") + " X 2";
						UserInfoManager.GetInstance().SetNumofItem_Excavator(UserInfoManager.GetInstance().GetUserInfo().NumofItem_Excavator + 2 );
					}
					else if( i == (int)QuestReward.MAGICIAN_2 ) {
						l_RetVal = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Message_Complete") + LocalizationMgr.GetInstance().GetLocalizedText("InGameShop_Btn_Magician") + " X 2";
						UserInfoManager.GetInstance().SetNumofItem_Magician(UserInfoManager.GetInstance().GetUserInfo().NumofItem_Magician + 2 );
					}

					// Saves once for whichever reward branch ran, then stops at the first matching
					// slot.
					UserInfoManager.GetInstance().Save();
					break;
				}
			}
			
			Debug.Log("Quest Completion, randVal : " + l_RandomValue + ", prob : " + l_Prob_Sum + ", retVal : " + l_RetVal);
		}
		else {
            l_RetVal = "Critical Error. Invalid QuestCompletion.";
        }

		return l_RetVal;
    }
    
    public void SetupNewQuest() {
        // The serial is advanced before the lookup, so this method never selects tutorial entry 0.
        m_CurrentQuestSerial++;

        if( m_CurrentQuestSerial < _NUMOF_TUTIRAL_QUEST ) {
            m_CurrentQuestType = m_TutorialQuestTable[m_CurrentQuestSerial].Type;
        }
        else {
            // The value lies in [0, 25], and the loop takes the first i where i + 1 exceeds it,
            // which is the value's whole part, so 7.4 gives type 7. At exactly 25 no i matches,
            // and the previous type is kept.
            float l_Value = Random.value * 25;

            for( int i = 0; i < 25; i++ ) {
                if( i + 1 > l_Value ) {
                    m_CurrentQuestType = (QuestType)i;
                    break;
                }
            }
        }

        m_CurrentQuestGoalQuantity = GetQuestGoalQuantity();
        m_CurrentQuestQuantity = 0;

        // Progress restarts at zero with the clock reset here, so CalcCurrentTimePass counts from
        // this moment for every new quest.
        m_InitTime = Time.time;
        m_InitQuantity = 0;

        UserInfoManager.GetInstance().SetNewQuest(m_CurrentQuestType);
    }

    // internal use

    int GetQuestGoalQuantity() {
        // Tutorial serials take the goal from their own tutorial entry, so the same type can have
        // different goals; OBJ_NATURE_2 needs 10 or 30 in the tutorial and 100 afterwards.
        if( m_CurrentQuestSerial < _NUMOF_TUTIRAL_QUEST ) {
            return GetTutorialQuestGoalQuantity();
        }

        return m_QuestGoalTable[(int)m_CurrentQuestType];
    }

    int GetTutorialQuestGoalQuantity() {
        // The caller's serial check keeps the index within 0 to 14.
        return m_TutorialQuestTable[m_CurrentQuestSerial].GoalQuantity;
    }

    void PrepareTutorialQuestTable() {
        // The index equals the quest serial, and some types repeat with higher goals, such as
        // DEVTILE_WASTELAND at serial 6 with 50 and serial 8 with 100.
        m_TutorialQuestTable[0].Type = QuestType.STAGE_CLEAR;
        m_TutorialQuestTable[0].GoalQuantity = 5;

        m_TutorialQuestTable[1].Type = QuestType.USEITEM_ENGINEER;
        m_TutorialQuestTable[1].GoalQuantity = 5;

        m_TutorialQuestTable[2].Type = QuestType.USEITEM_MAGICIAN;
        m_TutorialQuestTable[2].GoalQuantity = 3;

        m_TutorialQuestTable[3].Type = QuestType.SEE_ADS;
        m_TutorialQuestTable[3].GoalQuantity = 1;

        m_TutorialQuestTable[4].Type = QuestType.OBJ_NATURE_2;
        m_TutorialQuestTable[4].GoalQuantity = 10;

        m_TutorialQuestTable[5].Type = QuestType.ESCAPE_RABBIT;
        m_TutorialQuestTable[5].GoalQuantity = 10;

        m_TutorialQuestTable[6].Type = QuestType.DEVTILE_WASTELAND;
        m_TutorialQuestTable[6].GoalQuantity = 50;
                
        m_TutorialQuestTable[7].Type = QuestType.OBJ_NATURE_2;
        m_TutorialQuestTable[7].GoalQuantity = 30;

        m_TutorialQuestTable[8].Type = QuestType.DEVTILE_WASTELAND;
        m_TutorialQuestTable[8].GoalQuantity = 100;

        m_TutorialQuestTable[9].Type = QuestType.OBJ_NATURE_3;
        m_TutorialQuestTable[9].GoalQuantity = 15;

        m_TutorialQuestTable[10].Type = QuestType.OBJ_CITY_2;
        m_TutorialQuestTable[10].GoalQuantity = 60;

        m_TutorialQuestTable[11].Type = QuestType.DEVTILE_STEEL;
        m_TutorialQuestTable[11].GoalQuantity = 70;

        m_TutorialQuestTable[12].Type = QuestType.DEVTILE_STONE;
        m_TutorialQuestTable[12].GoalQuantity = 60;

        m_TutorialQuestTable[13].Type = QuestType.USEITEM_EXCAVATOR;
        m_TutorialQuestTable[13].GoalQuantity = 8;

        m_TutorialQuestTable[14].Type = QuestType.DIST_GHOST;
        m_TutorialQuestTable[14].GoalQuantity = 50;
    }

    void PrepareQuestTable() {
        m_QuestGoalTable[(int)QuestType.STAGE_CLEAR] = 20;

        // CalcCurrentTimePass adds one unit per elapsed second, so a TIME_PASS goal of 900 means
        // fifteen minutes of play.
        m_QuestGoalTable[(int)QuestType.TIME_PASS] = 900;

        m_QuestGoalTable[(int)QuestType.BONUSRUN] = 5;

        m_QuestGoalTable[(int)QuestType.OBJ_CITY_1] = 20;
        m_QuestGoalTable[(int)QuestType.OBJ_CITY_2] = 20;
        m_QuestGoalTable[(int)QuestType.OBJ_CITY_3] = 20;
        m_QuestGoalTable[(int)QuestType.OBJ_CITY_4] = 30;

        m_QuestGoalTable[(int)QuestType.OBJ_NATURE_1] = 150;

        m_QuestGoalTable[(int)QuestType.OBJ_NATURE_2] = 100;

        m_QuestGoalTable[(int)QuestType.OBJ_NATURE_3] = 50;

        m_QuestGoalTable[(int)QuestType.TRAP] = 30;

        m_QuestGoalTable[(int)QuestType.DEVTILE_STONE] = 150;

        m_QuestGoalTable[(int)QuestType.DEVTILE_STEEL] = 100;

        m_QuestGoalTable[(int)QuestType.DEVTILE_WASTELAND] = 50;

        m_QuestGoalTable[(int)QuestType.ESCAPE_RABBIT] = 30;

        m_QuestGoalTable[(int)QuestType.SEE_ADS] = 50;
        m_QuestGoalTable[(int)QuestType.USE_COUPON] = 30;
        m_QuestGoalTable[(int)QuestType.CONTINUE] = 50;
        m_QuestGoalTable[(int)QuestType.GO_TO_HUB] = 30;

        m_QuestGoalTable[(int)QuestType.DIST_ZOMBIE] = 100;
        m_QuestGoalTable[(int)QuestType.DIST_GHOST] = 100;
        m_QuestGoalTable[(int)QuestType.DIST_ZUKANZOMBIE] = 100;
        m_QuestGoalTable[(int)QuestType.DIST_ITEM] = 300;
        m_QuestGoalTable[(int)QuestType.DIST_METEOR] = 300;
        m_QuestGoalTable[(int)QuestType.DIST_EARTH] = 300;
    }
}
