/*
 * Plays the Open animation on this object when OpenBook is called.
 */
using UnityEngine;

public class Book : MonoBehaviour 
{
	public void OpenBook()
	{
		GetComponent<Animation> ().Play ("Open");
	}
}
