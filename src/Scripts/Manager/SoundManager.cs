/*
 * Collects the game's audio sources behind a static SM reference set in Awake. Background music
 * alternates between two clips, and slashes use a random clip. Sound-off silences the
 * AudioListener, music-off zeroes BGM volume, and pause works only while music is on. Mute
 * silences everything, then restores the sound-off level.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager SM;

	private bool isSoundOff;
	private bool isMusicOff;
	
    public AudioSource Slash;
	public AudioSource BGM;
	
	public AudioSource Jump;
	
	public AudioSource Surprise;
	
	public AudioSource BloodOn;
	public AudioSource Attacked;
	
	public AudioSource PlayOneShot;

	public AudioSource ComboOn;
	public AudioSource ShurikenBeep;
	public AudioSource GameOver;
	
	public AudioSource Rollpaper;
	
	public AudioSource PlayButton;
	
	public AudioSource BloodOn2;
	public AudioSource MiddleScore;

	public AudioSource SatgatIn;
	
	public AudioClip[] SlashClips;
	public AudioClip[] JumpClips;
	public AudioClip[] SurpriseClips;

	public AudioClip clipStartEffect;
	public AudioClip[] clipsBgm;
	private int bgmPlayCount;
	
	#region 01.변수
	public int BgmIndex;
	private bool isPause = false;
	private bool isMuted = false;
	#endregion

	#region 02.Start Update 메소드
	void Awake()
	{
		SM = this;
		// This gives 0 or 1. PlayBgmSeq advances before playing, so the first track played is the
		// other one.
		BgmIndex = Random.Range(0, 2);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	#endregion

	#region 03.음악 오디오 컨트롤
	public void PlayBgmSeq()
	{
		BgmIndex = (BgmIndex + 1) % 2;
		// clipsBgm needs at least two clips, since the index cycles 0, 1, 0.
		BGM.clip = clipsBgm[BgmIndex];
		BGM.Play();
	}
	
	public void PlayRandomSlash()
	{
		Slash.clip = SlashClips[Random.Range(0, SlashClips.Length)];
		Slash.Play();
	}
	
	public void SetSoundOnOff()
	{
		isSoundOff = !isSoundOff;
		AudioListener.volume = isSoundOff ? 0f : 1f;
	}
	
	public void SetMusicOnOff()
	{
		if (isMusicOff)
		{
			BGM.volume = 1.0f;
			BGM.Play();
		}
		else
		{
			BGM.volume = 0f;
		}
		// The flag flips after the branch, so the first call turns music off.
		isMusicOff = !isMusicOff;
	}
	
	public void SetPauseOnOff()
	{
		if (!isMusicOff)
		{
			if (!isPause)
			{
				BGM.Pause();
				Slash.Pause();
			}
			else
			{
				BGM.Play();
				Slash.Play();
			}
			isPause = !isPause;
		}
	}
	
	public void SetMuteOnOff()
	{
		if (isMuted)
		{
			// Unmuting restores the level chosen by SetSoundOnOff instead of always restoring full
			// volume.
			AudioListener.volume = isSoundOff ? 0f : 1f;
		}
		else
		{
			AudioListener.volume = 0f;
		}
		isMuted = !isMuted;
	}

	public void SetBgmOnOff()
	{
		BGM.mute = !BGM.mute;
	}
	#endregion
}
