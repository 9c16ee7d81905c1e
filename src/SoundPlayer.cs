/*
 * Plays background music and sound effects from one object that persists across scenes. Awake
 * keeps the first instance and destroys later copies. Start adds one looping music AudioSource
 * plus rings of four UI and eight in-game effect sources. FixedUpdate runs a music crossfade state
 * machine, and PlayBGM and SetBGMOff only switch it into a new phase. Each effect goes to the next
 * source in its ring, and a per-step queue, emptied at the end of every FixedUpdate, drops repeat
 * requests for the same undelayed effect; all play calls return early when the user's matching
 * sound setting is off.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Crossfade phases read by FixedUpdate; DONE leaves the music as it is.
/// </summary>
public enum BGMChangingStatus
{
	DOWNING_OLD,
	RAISING_NEW,
	STOPPING,
	DONE
}

public enum Effect_InGame_ID
{
	PLAYER_DIE,
	PLAYER_JUMP,
	FRUIT_GET,
	FRUIT_QUEST_CLEAR,
	EXIT_APPEAR,
	TIME_BONUS_1000,
	TIME_BONUS_5000,
	PLAYER_HIT_MONSTER,
	PLAYER_GOT_ITEM,
	PLAYER_DIRECT_FIRE,
	GUARD_MOVING,
	KEY_QUEST_CLEAR,
	PLAYER_SUPER_JUMP,
	WIND_PICKED,
	NERO_UP,
	PLACEOBJ_NATURE,
	PLACEOBJ_CITY,
	MERGEOBJ_NATURE,
	MERGEOBJ_CITY,
	PLACE_ENGINEER,
	PLACE_EXCAVATOR,
	PLACE_MAGICIAN,
	ACTION_MAGICIAN,
	CRUSH_STONE,
	CRUSH_STEEL,
	CRUSH_WASTELAND,
	DESTROY_DESERT,
	DESTROY_FLOOD,
	DESTROY_GHOST,
	RABBIT_GOAL,
	CLEAR_STAGE,
	/// <summary>
	/// Marks an empty queue slot; it lies outside the range of the real effect values, so it never
	/// matches one.
	/// </summary>
	DONTCARE = 1000,
}

public enum Effect_UI_ID
{
	DIAMOND_GET,
	BUTTON_CLICK,
	POPUP,
	BALL_BOUND,
	BIG_BUTTON_CLICK,
	MEGA_BUTTON_CLICK,
	PANEL_OPEN,
	FANFARE,
	FIRECRACKER,
	STAMPING,
	DONTCARE = 1000
}

public class SoundPlayer : MonoBehaviour {

	static SoundPlayer instance;
	public AudioSource m_BGMPlayer;
	/// <summary>
	/// Has no initializer, so it starts as DOWNING_OLD, the enum's zero value.
	/// </summary>
	BGMChangingStatus m_BGMChangingStatus;
	int m_Effect_InGamePointer = 0;
	int m_Effect_UIPointer = 0;
	Effect_UI_ID[] m_UIEffectQueue = new Effect_UI_ID[4];
	public AudioSource[] m_UIEffectPlayer = new AudioSource[4];
	Effect_InGame_ID[] m_InGameEffectQueue = new Effect_InGame_ID[8];
	public AudioSource[] m_InGameEffectPlayer = new AudioSource[8];
	public AudioClip[] m_BGM = new AudioClip[2];
	public AudioClip[] m_Effect_UI = new AudioClip[6];
	public AudioClip[] m_Effect_InGame = new AudioClip[16];

	PlayingBGMType m_PlayingBGMType = PlayingBGMType.NOBGM;
	PlayingBGMType m_NextBGMType = PlayingBGMType.NOBGM;
	/// <summary>
	/// Volume change per fixed step; fading from 1 down to 0.015 or less takes about 66 steps, and
	/// rising back to 1 takes about as many.
	/// </summary>
	float m_dVolume = (float)0.015;

	// Use this for initialization
	void Start () 
	{

		m_PlayingBGMType = PlayingBGMType.NOBGM;

		m_BGMPlayer = gameObject.AddComponent<AudioSource>();
		m_BGMPlayer.loop = true;

		for(int i=0;i<4;i++)
		{
			m_UIEffectPlayer[i] = gameObject.AddComponent<AudioSource>();
			m_UIEffectPlayer[i].loop = false;
		}

		for(int i=0;i<8;i++)
		{
			m_InGameEffectPlayer[i] = gameObject.AddComponent<AudioSource>();
			m_InGameEffectPlayer[i].loop = false;
		}

		ClearEffectUIQueue();
	}

	public static SoundPlayer GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
			// Keeps this object alive across scene loads, so GetInstance stays valid after the
			// first scene.
			DontDestroyOnLoad(this);
		}
	}

	void FixedUpdate()
	{
		if(m_BGMChangingStatus == BGMChangingStatus.DOWNING_OLD)
		{
			// The fade-out continues until volume is 0.015 or less; only then is the next clip
			// swapped in and started, at that low volume.
			if(m_BGMPlayer.volume > m_dVolume)
			{
				m_BGMPlayer.volume -= m_dVolume;
			}
			else
			{
				Debug.Log("New BGM On - " + m_NextBGMType);
				m_BGMPlayer.Stop();
				m_PlayingBGMType = m_NextBGMType;
				// Indexes m_BGM by the enum's integer value, so the clip order must follow
				// PlayingBGMType.
				m_BGMPlayer.clip = m_BGM[(int)m_PlayingBGMType];
				m_BGMPlayer.Play();
				m_BGMChangingStatus = BGMChangingStatus.RAISING_NEW;
			}
		}
		else if(m_BGMChangingStatus == BGMChangingStatus.RAISING_NEW)
		{
			if(m_BGMPlayer.volume >= 1)
			{
				Debug.Log("BGM playing - " + m_PlayingBGMType);
				m_BGMPlayer.volume = 1;
				m_BGMChangingStatus = BGMChangingStatus.DONE;
			}
			else
			{
				m_BGMPlayer.volume += m_dVolume;
			}
		}
		else if(m_BGMChangingStatus == BGMChangingStatus.STOPPING)
		{
			if(m_BGMPlayer.volume > m_dVolume)
			{
				m_BGMPlayer.volume -= m_dVolume;
			}
			else
			{
				m_BGMPlayer.Stop();
				m_BGMChangingStatus = BGMChangingStatus.DONE;
				m_PlayingBGMType = PlayingBGMType.NOBGM;
				m_NextBGMType = PlayingBGMType.NOBGM;
			}
		}

		// Because the queues are cleared every fixed step, duplicates are suppressed only among
		// requests made within one step.
		ClearEffectUIQueue();
		ClearEffectInGameQueue();
	}

	public void PlayBGM(PlayingBGMType p_BGMType)
	{
		Debug.Log("BGM Req - " + p_BGMType);
		if(!UserInfoManager.GetInstance().GetUserInfo().IsBGMSoundOn)
		{
			return;
		}

		// Compares with the pending type, not the playing one, so repeating a request mid-fade
		// does not restart the fade.
		if(m_NextBGMType != p_BGMType)
		{
			m_NextBGMType = p_BGMType;
			m_BGMChangingStatus = BGMChangingStatus.DOWNING_OLD;
		}
	}

	public void PlayEffectUI(Effect_UI_ID id, double p_DelayTime = 0, float p_Volume = 1)
	{
		if(!UserInfoManager.GetInstance().GetUserInfo().IsEffectSoundOn)
		{
			return;
		}

		// Only undelayed requests go through the duplicate queue; delayed ones always play.
		if(p_DelayTime == 0 && !AddEffectUIQueue(id))
		{
			return;
		}

		// The ring pointer reuses the oldest source and cuts off whatever it still plays; a fifth
		// UI sound within one clip length stops the first.
		m_UIEffectPlayer[m_Effect_UIPointer].Stop();
		m_UIEffectPlayer[m_Effect_UIPointer].clip = m_Effect_UI[(int)id];
		m_UIEffectPlayer[m_Effect_UIPointer].PlayScheduled(AudioSettings.dspTime + p_DelayTime);
		m_UIEffectPlayer[m_Effect_UIPointer].volume = p_Volume;

		// Wraps 0..3; after slot 3 the next call uses slot 0.
		if(++m_Effect_UIPointer == 4)
		{
			m_Effect_UIPointer = 0;
		}
		
	}

	public void PlayEffectInGame(Effect_InGame_ID id, double p_DelayTime = 0)
	{
		if(!UserInfoManager.GetInstance().GetUserInfo().IsEffectSoundOn)
		{
			return;
		}

		if(p_DelayTime == 0 && !AddEffectInGameQueue(id))
		{
			return;
		}
		
		m_InGameEffectPlayer[m_Effect_InGamePointer].Stop();
		m_InGameEffectPlayer[m_Effect_InGamePointer].clip = m_Effect_InGame[(int)id];
		m_InGameEffectPlayer[m_Effect_InGamePointer].PlayScheduled(AudioSettings.dspTime + p_DelayTime);
		
		if(++m_Effect_InGamePointer == 8)
		{
			m_Effect_InGamePointer = 0;
		}
		
	}

	void ClearEffectUIQueue()
	{
		for(int i=0;i<4;i++)
		{
			m_UIEffectQueue[i] = Effect_UI_ID.DONTCARE;
		}
	}

	bool AddEffectUIQueue(Effect_UI_ID id)
	{
		foreach(Effect_UI_ID Ids in m_UIEffectQueue)
		{
			if(Ids == id)
			{
				// An id already queued in this step rejects the request.
				return false;
			}
		}

		for(int i=0;i<4;i++)
		{
			if(m_UIEffectQueue[i] == Effect_UI_ID.DONTCARE)
			{
				m_UIEffectQueue[i] = id;
				return true;
			}
		}

		// Reached when all four slots hold other ids; the request still plays but is not recorded.
		return true;
	}

	void ClearEffectInGameQueue()
	{
		for(int i=0;i<8;i++)
		{
			m_InGameEffectQueue[i] = Effect_InGame_ID.DONTCARE;
		}
	}
	
	bool AddEffectInGameQueue(Effect_InGame_ID id)
	{
		foreach(Effect_InGame_ID Ids in m_InGameEffectQueue)
		{
			if(Ids == id)
			{
				return false;
			}
		}
		
		for(int i=0;i<8;i++)
		{
			if(m_InGameEffectQueue[i] == Effect_InGame_ID.DONTCARE)
			{
				m_InGameEffectQueue[i] = id;
				return true;
			}
		}
		
		return true;
	}

	public void SetBGMOff()
	{
		// FixedUpdate fades the music out, then resets both BGM types to NOBGM once it stops.
		m_BGMChangingStatus = BGMChangingStatus.STOPPING;
	}
}
