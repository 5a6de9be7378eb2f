/*
 * Plays a character's Animation clips. Lose, Starting and Swap each start a one-shot clip and set
 * Playing, and Win sets only Playing. While Playing is set, Idle and Run are not chosen until no
 * one-shot clip is still running. After that, Idle or Run is picked by whether the transform moved
 * since the last frame. Starting also sets StartAni on CloneCharacter, and it is cleared when the
 * clips end.
 */
using UnityEngine;

public class CloneAnimation : MonoBehaviour {
	private Vector3 lastPos;
	private bool Playing;
	public bool lost;

	// Use this for initialization
	void Start () {
		lost = false;
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// While any one-shot clip runs, every state plays at 0.75 speed and the rest of Update is
		// skipped. Once none runs, lastPos is reset so the first check after it sees no movement.
		if (Playing) {
			if (GetComponent<Animation>().IsPlaying("Start_new") || GetComponent<Animation>().IsPlaying("Lose") || GetComponent<Animation>().IsPlaying("Win") || GetComponent<Animation>().IsPlaying("Swap"))
			{		

					foreach (AnimationState state in GetComponent<Animation>())
					{
						state.speed = 0.75f;
					}
					return;
			}
			else{
				lastPos = transform.position;
				Playing = false;
				GetComponent<CloneCharacter>().StartAni = false;
			}
		}
		if (!lost){
			if (lastPos == transform.position){
				if (!GetComponent<Animation>().IsPlaying("Idle"))
					GetComponent<Animation>().CrossFade("Idle");
			}
			else{
				if (!GetComponent<Animation>().IsPlaying("Run"))
					GetComponent<Animation>().CrossFade("Run");
			}
			lastPos = transform.position;
		}
		
	}
	
	/// <summary>
	/// The lost guard cross-fades Lose only once. Lost also stops Idle and Run switching until
	/// Start runs again.
	/// </summary>
	public void Lose(){
		if (lost){
			return;
		}
		Playing = true;
		GetComponent<Animation>().CrossFade("Lose");
		lost = true;
	}
	
	public void Win(){
		Playing = true;
	}
	
	public void Starting(){
		Playing = true;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play("Start_new");
		GetComponent<CloneCharacter>().StartAni = true;
		
	}
	
	public void Swap(){
		Playing = true;
		GetComponent<Animation>().CrossFade("Swap");
	}
}
