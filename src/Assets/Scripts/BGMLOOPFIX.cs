/*
 * Rewinds the attached AudioSource to zero and replays it whenever playback passes 37 seconds.
 */
using UnityEngine;

public class BGMLOOPFIX : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if (GetComponent<AudioSource> ().time > 37) 
		{
			GetComponent<AudioSource> ().Stop ();
			GetComponent<AudioSource> ().time = 0;
			GetComponent<AudioSource> ().Play ();
		}
	}
}
