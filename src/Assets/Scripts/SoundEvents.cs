/*
 * Plays effects through this object's AudioSource and mutes the background source on HasSound
 * according to the "SFX" and "BGM" player preferences, which are re-read every frame. Each Play
 * method swaps the clip and restarts the one source, so a new effect cuts off the current one.
 * While the lose, open, win or start clip plays, Update keeps the background muted and trims the
 * clip.
 */
using UnityEngine;

public class SoundEvents : MonoBehaviour 
{
	public AudioClip collectable;
	public AudioClip flip;
	public AudioClip button;
	public AudioClip win;
	public AudioClip lose;
	public AudioClip start;
	public AudioClip open;
	public AudioClip teleport;

	public int SFX;
	public int BGM;

	public GameObject HasSound;

	void Awake()
	{
		// PlayerPrefs.GetInt gives 0 for a missing key, so both kinds of sound are on until a
		// value is saved.
		SFX = PlayerPrefs.GetInt ("SFX");
		BGM = PlayerPrefs.GetInt ("BGM");
	}

	void Update () 
	{
		SFX = PlayerPrefs.GetInt ("SFX");
		BGM = PlayerPrefs.GetInt ("BGM");

		if (BGM == 1) {
			HasSound.GetComponent<AudioSource> ().mute = true;
		} 
		else {
			HasSound.GetComponent<AudioSource> ().mute = false;
		}

		// Only 0 enables effects and any other stored value mutes them, whereas background music
		// is muted only by exactly 1.
		if (SFX == 0) {
			GetComponent<AudioSource> ().mute = false;
		} else {
			GetComponent<AudioSource> ().mute = true;
		}
			
		if (GetComponent<AudioSource> ().clip == lose && GetComponent<AudioSource> ().isPlaying) 
		{
			HasSound.GetComponent<AudioSource> ().mute = true;
		}

		if (GetComponent<AudioSource> ().clip == open && GetComponent<AudioSource> ().isPlaying) 
		{
			HasSound.GetComponent<AudioSource> ().mute = true;

			// PlayOpen starts the clip at 1.8 s, so stopping it at 4 s leaves about 2.2 s of it.
			if (GetComponent<AudioSource> ().time > 4) {
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().time = 0;
			}
		}

		if (GetComponent<AudioSource> ().clip == win && GetComponent<AudioSource> ().isPlaying) 
		{
			HasSound.GetComponent<AudioSource> ().mute = true;

			// Skips the first 0.4 s of the clip; the check repeats each frame but only ever moves
			// time forward.
			if (GetComponent<AudioSource> ().time < 0.4f) {
				GetComponent<AudioSource> ().time = 0.4f;
			}
		}

		if (GetComponent<AudioSource> ().clip == start && GetComponent<AudioSource> ().isPlaying) 
		{
			HasSound.GetComponent<AudioSource> ().mute = true;

			if (GetComponent<AudioSource> ().time < 0.4f) {
				GetComponent<AudioSource> ().time = 0.4f;
			}
		}
	}
	
	public void PlayCollectable()
	{
		GetComponent<AudioSource> ().clip = collectable;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayPageFlip()
	{
		GetComponent<AudioSource> ().clip = flip;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayButton()
	{
		GetComponent<AudioSource> ().clip = button;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayWin()
	{
		GetComponent<AudioSource> ().clip = win;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayLose()
	{
		GetComponent<AudioSource> ().clip = lose;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayStart()
	{
		GetComponent<AudioSource> ().clip = start;
		GetComponent<AudioSource> ().Play ();
	}

	public void PlayOpen()
	{
		GetComponent<AudioSource> ().clip = open;
		GetComponent<AudioSource> ().Play ();
		GetComponent<AudioSource> ().time = 1.8f;
	}

	public void PlayTeleport()
	{
		GetComponent<AudioSource> ().clip = teleport;
		GetComponent<AudioSource> ().Play ();
	}
}
