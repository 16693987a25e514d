/*
 * Singleton music player that survives scene loads and cross-fades between clips through m_phase:
 * 0 idle, 1 fading the current clip out, 2 swapping clips, 3 fading the new clip in.
 */
using UnityEngine;

public class BGMSoundManager : MonoBehaviour {

	public static BGMSoundManager instance;

	public AudioClip[] m_clip;
	public AudioSource m_bgm;
	private int m_phase = 0;
	private int m_nowBGM = -1;
	private int m_nextBgm;
	private float m_timer = 0;
	private float m_maxTimer = 0;


	void Awake ()
	{
		// The first instance is kept; any later copy destroys its own GameObject.
		if (instance == null) 
		{			
			instance = this;
			DontDestroyOnLoad (instance);
		} 
		else 
		{
			Destroy (gameObject);        
		} 
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (m_phase)
		{        
		case 1:
			// フェードアウト
			if (m_nowBGM >= 0)
			{
				m_timer += Time.deltaTime;
				if (m_timer > m_maxTimer)
				{
					m_timer = m_maxTimer;
					m_phase++;
				}
				m_bgm.volume = m_maxTimer > 0 ? (m_maxTimer - m_timer) / m_maxTimer : 0;
			}
			else
			{
				m_phase++;
			}
			break;

		case 2:
			// フェードアウト終わり
			if (m_nowBGM >= 0)
			{
				m_bgm.Stop ();
			}
			// m_nextBgm is read here, so a request made during phases 1 and 2 still changes the
			// target; -1 ends in silence.
			m_nowBGM = m_nextBgm;
			if (m_nowBGM >= 0)
			{
				m_bgm.clip = m_clip[m_nowBGM];
				m_bgm.volume = 0;
				m_bgm.Play ();
				m_timer = 0;
				m_phase++;
			}
			else
			{
				m_phase = 0;
			}
			break;

		case 3:
			m_timer += Time.deltaTime;
			if (m_timer > m_maxTimer)
			{
				m_timer = m_maxTimer;
				m_phase = 0;
			}
			m_bgm.volume = m_maxTimer > 0 ? (m_timer) / m_maxTimer : 1;
			break;
		}
	}

	/**
	 * BGM が再生中かを確認する
	 *
	 * @return	true = 演奏確認
	 */
	public bool IsBgmPlay()
	{
		if (m_bgm.isPlaying)
		{
			return true;
		}

		return false;
	}

	/**
	 * BGMの再生
	 *
	 * @param	no		BGM番号
	 * @param	fadeTime	フェードにかかる時間
	 */
	public void BGMPlay(int no, float fadeTime = 0.5f)
	{
		// An out-of-range number requests silence; asking for the track already playing does
		// nothing.
		if (no < 0 || no >= m_clip.Length)
		{
			m_nextBgm = -1;
		}
		else
		{
			m_nextBgm = no;
		}

		if (m_nowBGM == m_nextBgm)
		{
			return;
		}

		switch (m_phase)
		{
		default:
			return;

		case 0:
			m_maxTimer = fadeTime;
			m_timer = 0;
			m_phase++;
			break;

		case 3:
			m_phase = 1;
			// Reverses a fade-in from its current volume: a max of 0.5 with the timer at 0.2
			// (volume 0.4) gives a timer of 0.3, which is again volume 0.4; fadeTime is not
			// reapplied.
			m_timer = m_maxTimer - m_timer;
			break;
		}
	}
}
