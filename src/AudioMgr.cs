/*
 * Plays the game's music and sound effects from public AudioSource fields, reached through the
 * static Inst that Awake sets. Every single-source Play method does nothing while IsAudioOn is
 * false or its source is unassigned, and the IsAudioOn setter passes changes on to
 * Shop.Inst.IsSoundOn. Background music keeps a paused flag so that resuming restarts it only
 * after a real pause. Coin pickups alternate between two sources and step through a clip array,
 * restarting the sequence at index -1 when pickups are more than a second apart.
 */
using UnityEngine;

using TallaFen.Tools;
using TallaFen.Tools.Shop;

public class AudioMgr : MonoBehaviour
{
	/// <summary>
	/// Longest gap in seconds, measured with Time.time, between coin pickups that still continues
	/// the clip sequence; a longer gap restarts it.
	/// </summary>
	private const float COIN_INTERVAL_MAX = 1f;

	private static AudioMgr _inst;

	public AudioSource m_ButtonAudio;

	public AudioSource m_LotteryBeginAudio;

	public AudioSource m_LotteryFinishedAudio;

	public AudioSource m_GiftBeginAudio;

	public AudioSource m_GiftFinishedAudio;

	public AudioSource m_AdsFinishedAudio;

	public AudioSource m_FireworkAudio;
	public AudioSource m_FireworkAudio1;
	public AudioSource m_FireworkAudio2;
	public AudioSource m_FireworkAudio3;
	public AudioSource m_FireworkAudio4;
	public AudioSource m_ZuanShiAudio;
	public AudioSource m_TiaoCoin;
	
	public AudioSource m_BackGroundAudio;
	
	public AudioSource m_TurnningAudio;

	public AudioSource m_SpeedupAudio;

	public AudioSource m_CoinAudio1;

	public AudioSource m_CoinAudio2;

	public AudioSource m_WallCollidedAudio;

	public AudioSource m_FallenAudio;

	public AudioSource m_WallMovingAudio;

	public AudioSource m_SkyBirdAudio;

	public AudioSource m_TreeBirdAudio;

	public AudioSource m_NewRecordAudio;

	/// <summary>
	/// Clips played in sequence by PlayCoinAudio; it must hold at least one clip, since the first
	/// pickup reads element 0 directly.
	/// </summary>
	public AudioClip[] m_CoinAudioClips;

	private bool mIsAudioOn = true;

	private bool mIsBackgroundAudioPaused;

	private AudioSource mLastActiveCoinAudio;
	
	private int mLastCoinAudioClipIndex;
	
	private float mCoinAudioTime;

	/// <summary>
	/// Null until an AudioMgr's Awake runs; if several exist, the last one to wake is the one
	/// returned.
	/// </summary>
	public static AudioMgr Inst
	{
		get
		{
			return _inst;
		}
	}

	public bool IsAudioOn
	{
		get
		{
			return mIsAudioOn;
		}
		set
		{
			// Shop is updated only on an actual change. Turning sound off does not stop sources
			// already playing; it only blocks later Play calls.
			if (mIsAudioOn != value)
			{
				mIsAudioOn = value;
				Shop.Inst.IsSoundOn = mIsAudioOn;
			}
		}
	}

	void Awake()
	{
		_inst = this;
	}

	public void PlayBackgroundAudio()
	{
		if (mIsAudioOn && m_BackGroundAudio != null)
		{
			m_BackGroundAudio.Play();
		}
	}
	
	
	/// <summary>
	/// These firework, diamond and coin effects, like the others, play only while IsAudioOn is set.
	/// </summary>
	public void PlayFireworkAudio()
	{
		if (mIsAudioOn && m_FireworkAudio != null )
		{
			m_FireworkAudio.Play();
		}
	}
	
	public void PlayFireworkAudio1()
	{
		if (mIsAudioOn && m_FireworkAudio1 != null )
		{
			m_FireworkAudio1.Play();
		}
	}
	public void PlayFireworkAudio2()
	{
		if (mIsAudioOn && m_FireworkAudio2 != null )
		{
			m_FireworkAudio2.Play();
		}
	}
	public void PlayFireworkAudio3()
	{
		if (mIsAudioOn && m_FireworkAudio3 != null )
		{
			m_FireworkAudio3.Play();
		}
	}
	public void PlayFireworkAudio4()
	{
		if (mIsAudioOn && m_FireworkAudio4 != null )
		{
			m_FireworkAudio4.Play();
		}
	}
	
	public void PlayZuanShiAudio()
	{
		if (mIsAudioOn && m_ZuanShiAudio != null )
		{
			m_ZuanShiAudio.Play();
		}
	}
	public void PlayTiaoCoin()
	{
		if (mIsAudioOn && m_TiaoCoin != null )
		{
			m_TiaoCoin.Play();
		}
	}

	public void PauseBackgroundAudio()
	{
		if (m_BackGroundAudio != null && !mIsBackgroundAudioPaused)
		{
			m_BackGroundAudio.Pause();
			// The flag makes repeated pauses harmless and tells ResumeBackgroundAudio whether
			// there is anything to restart.
			mIsBackgroundAudioPaused = true;
		}
	}

	public void ResumeBackgroundAudio()
	{
		if (mIsBackgroundAudioPaused)
		{
			// Restarts through PlayBackgroundAudio, so if sound was switched off while paused the
			// music stays silent, yet the flag is still cleared.
			PlayBackgroundAudio();
		}
		mIsBackgroundAudioPaused = false;
	}

	public void StopBackgroundAudio()
	{
		// Stop leaves mIsBackgroundAudioPaused as it was, so after Pause and then Stop, a Resume
		// call still starts the music.
		if (m_BackGroundAudio != null)
		{
			m_BackGroundAudio.Stop();
		}
	}

	public void PlayFallAudio()
	{
		if (mIsAudioOn && m_FallenAudio != null )
		{
			m_FallenAudio.Play();
		}
	}

	public void PlayCollideAudio()
	{
		if (mIsAudioOn && m_WallCollidedAudio != null )
		{
			m_WallCollidedAudio.Play();
		}
	}

	public void PlayLotteryBeginAudio()
	{
		if (mIsAudioOn && m_LotteryBeginAudio != null)
		{
			m_LotteryBeginAudio.Play();
		}
	}

	public void PlayLotteryFinishedAudio()
	{
		if (mIsAudioOn && m_LotteryFinishedAudio != null)
		{
			m_LotteryFinishedAudio.Play();
		}
	}

	public void PlayVideoAdsFinishedAudio()
	{
		if (mIsAudioOn && m_AdsFinishedAudio != null)
		{
			m_AdsFinishedAudio.Play();
		}
	}

	public void PlayButtonAudio()
	{
		if (mIsAudioOn && m_ButtonAudio != null)
		{
			m_ButtonAudio.Play();
		}
	}

	public void PlayTurningAudio()
	{
		if (mIsAudioOn && m_TurnningAudio != null)
		{
			m_TurnningAudio.Play();
		}
	}

	public void PlaySpeedupAudio()
	{
		if (mIsAudioOn && m_SpeedupAudio != null)
		{
			m_SpeedupAudio.Play();
		}
	}

	public void PlayCoinAudio()
	{
		if (mIsAudioOn)
		{
			// Alternates between the two coin sources so a new pickup doesn't cut off the clip
			// still sounding on the other; with no previous source, m_CoinAudio1 goes first.
			AudioSource pCoinAudio = (mLastActiveCoinAudio == m_CoinAudio1) ? m_CoinAudio2 : m_CoinAudio1;
			int pIndex = -1;
			float time = Time.time;
			
			AudioClip newClip = null;
			// Zero marks the first pickup, which always starts with clip 0 without consulting
			// GetNextItem.
			if (mCoinAudioTime == 0)
			{
				newClip = m_CoinAudioClips[0];
			}
			else
			{
				float interval = time - mCoinAudioTime;
				if (interval <= COIN_INTERVAL_MAX)
				{//play continuously
					pIndex = mLastCoinAudioClipIndex;
				}
				else
				{//play from begining
					pIndex = -1;
				}
				newClip = Utility<AudioClip>.GetNextItem(m_CoinAudioClips, pIndex);
			}
			
			pCoinAudio.clip = newClip;
			pCoinAudio.Play();
			mLastActiveCoinAudio = pCoinAudio;
			mCoinAudioTime = time;
			pIndex ++;
			// The stored index is the index passed to GetNextItem plus one, wrapped to 0 at the
			// array end. With three clips and quick pickups, the first stores 0, later ones pass
			// 0, 1, 2 and store 1, 2, then 0; a gap over a second passes -1 and stores 0.
			mLastCoinAudioClipIndex = (pIndex < m_CoinAudioClips.Length) ? pIndex : 0;
		}
	}

	public void PlayWallMovingAudio()
	{
		if (mIsAudioOn && m_WallMovingAudio != null)
		{
			m_WallMovingAudio.Play();
		}
	}

	public void PlaySkyBirdAudio()
	{
		if (mIsAudioOn && m_SkyBirdAudio != null)
		{
			m_SkyBirdAudio.Play();
		}
	}

	public void PlayTreeBirdAudio()
	{
		if (mIsAudioOn && m_TreeBirdAudio != null)
		{
			m_TreeBirdAudio.Play();
		}
	}

	public void PlayGiftBeginAudio()
	{
		if (mIsAudioOn && m_GiftBeginAudio != null)
		{
			m_GiftBeginAudio.Play();
		}
	}

	public void PlayGiftFinishedAudio()
	{
		if (mIsAudioOn && m_GiftFinishedAudio != null)
		{
			m_GiftFinishedAudio.Play();
		}
	}
	
	public void PlayNewRecordAudio()
	{
		if (mIsAudioOn && m_NewRecordAudio != null)
		{
			m_NewRecordAudio.Play();
		}
	}
}
