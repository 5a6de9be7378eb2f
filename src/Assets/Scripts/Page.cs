/*
 * Drives a menu page that flips over and slides 0.1 units along z between a front and back
 * position, with forward tracking which side it is on. Only the object named "Page 1" starts
 * forward and answers the space key, and ChangeMenu alternates between flipping back and returning
 * forward with a new material.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Page : MonoBehaviour 
{
	public bool forward;
	public Texture snapshot;
	
	void Start () 
	{
		transform.localEulerAngles = new Vector3 (90, 180, 0);

		if (gameObject.name == "Page 1") {
			forward = true;
		} 
		else {
			forward = false;
		}
	}

	void Update () 
	{
		if (Input.GetKeyUp(KeyCode.Space) && name == "Page 1" && forward) {
			Flip ();
			MoveBack ();
		}
	}

	public void MoveBack()
	{
		transform.position += new Vector3 (0, 0, 0.1f);
		forward = false;
	}

	public void MoveForward()
	{
		transform.position += new Vector3 (0, 0, -0.1f);
		forward = true;
	}

	public void ChangeMenu(Material mat)
	{
		if (forward)
		{
			forward = false;
			Flip ();
			// Invoke calls by method name after 0.35 s, so renaming MoveBack or MoveForward breaks
			// these calls without a compile error.
			Invoke ("MoveBack", 0.35f);
		} 
		else 
		{
			forward = true;
			GetComponentInChildren<Renderer> ().material = mat;
			Invoke ("MoveForward", 0.35f);
		}
	}

	public void ChangeMaterial(Material mat)
	{
		if (forward == true && GetComponentInChildren<Renderer> ().sharedMaterial != mat)
		{
			GetComponentInChildren<Renderer> ().material = mat;
		}
	}

	public void Flip()
	{
		if (SceneManager.GetActiveScene ().name == "Game") {
			GameObject.Find ("Character").GetComponent<SoundEvents> ().PlayPageFlip ();
		} else {
			GameObject.Find ("Sound").GetComponent<SoundEvents> ().PlayPageFlip ();
		}

		GetComponent<Animation> ().CrossFade ("Flip");
		transform.localEulerAngles = new Vector3 (90, 180, 0);

		if (SceneManager.GetActiveScene ().name == "Game") {
			Invoke ("Hide", 0.5f);
		}
	}

	void Hide()
	{
		GetComponentInChildren<SkinnedMeshRenderer> ().enabled = false;
	}
}
