/*
 * Holds all its animations at speed 0.2, every frame; Flip plays Flip.
 */
using UnityEngine;

public class BookAnimations : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
		foreach (AnimationState state in GetComponent<Animation>()) 
		{
			state.speed = 0.2f;
		}
	}

	public void Flip()
	{
		GetComponent<Animation> ().Play ("Flip");
	}
}
