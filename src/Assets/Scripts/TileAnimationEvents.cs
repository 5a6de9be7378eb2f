/*
 * Plays the tile's Break, Destroy and ButtonTile clips, and after Destroy() the object deletes
 * itself on the first frame that clip is no longer playing. Otherwise Update resets every clip's
 * speed to 1 each frame.
 */
using UnityEngine;

public class TileAnimationEvents : MonoBehaviour 
{
	bool kill;
	
	void Start () 
	{
		kill = false;
	}
	
	void Update () 
	{
		if (kill == true) 
		{
			if (GetComponent<Animation> ().IsPlaying ("Destroy")) 
			{
				return;
			} else 
			{
				Destroy (gameObject);
			}
			

		} 

		foreach (AnimationState state in GetComponent<Animation>()) 
		{
			state.speed = 1;
		}
	}

	public void Break()
	{
		GetComponent<Animation> ().Play ("Break");
	}

	public void Destroy()
	{
		//changed this soo the tile isn't destroyed during the anim
		GetComponent<Animation> ().Play ("Destroy");
		kill = true;
	}

	public void Button()
	{
		GetComponent<Animation>().Play("ButtonTile");
	}

	public void Teleport()
	{
	}
}
