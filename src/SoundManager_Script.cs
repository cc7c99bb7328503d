/*
 * Three audio sources split the sounds into music, a level-end sound and clicks. Each method sets
 * a clip on one source and plays it, or stops or restarts that source.
 */
using UnityEngine;

public class SoundManager_Script : MonoBehaviour
{
	// Plays the music and sounds of both scenes; the first instance stays across scene loads.
	public static SoundManager_Script _instance;

	public AudioSource musicSource;
	public AudioSource levelEndSource;
	public AudioSource clickSource;

	public AudioClip mmSound;
	public AudioClip gpSound;
	public AudioClip levelFail;
	public AudioClip levelComplete;
	public AudioClip clickSound;

	private void Awake()
	{
		// A later copy, such as the one built each time the menu scene loads again, destroys its
		// own object, so _instance keeps the first.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void playMusic_Sound(AudioClip clip)
	{
		musicSource.clip = clip;
		musicSource.Play();
	}

	public void buttonClickSound()
	{
		clickSource.clip = clickSound;
		clickSource.Play();
	}

	public void gp_Sound_Stop()
	{
		musicSource.Stop();
	}

	public void gp_Sound_Resume()
	{
		musicSource.Play();
	}

	public void levelFail_Or_CompleteSound(AudioClip clip)
	{
		levelEndSource.clip = clip;
		levelEndSource.Play();
	}

	public void Stop_levelFail_Or_CompleteSound()
	{
		levelEndSource.Stop();
	}
}
