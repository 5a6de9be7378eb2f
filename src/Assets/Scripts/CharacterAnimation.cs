/*
 * Picks the avatar's legacy Animation clips each frame. While one of the one-shot clips Start_new,
 * Lose, Win or Swap is playing, all states run at 0.75 speed and nothing else changes. After that
 * it crossfades to Idle when the position has not changed since the last frame, or to Run when it
 * has. Lose sets lost, which holds the current clip until Character clears lost on a restart or
 * level change.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    Vector3 lastPos;

    bool Playing;

    public bool lost;

    // Use this for initialization
    void Start()
    {
        lost = false;
        lastPos = transform.position;
    }

    void Update()
    {
        if (Playing == true)
        {
			//loop through the different kinds of animations

            if (GetComponent<Animation>().IsPlaying("Start_new") || GetComponent<Animation>().IsPlaying("Lose") || GetComponent<Animation>().IsPlaying("Win") || GetComponent<Animation>().IsPlaying("Swap"))
            {
                foreach (AnimationState state in GetComponent<Animation>())
                {
                    state.speed = 0.75f;
                }
                return;

            }
            else
            {
				//once a gameover or start animation has been played, the character is moved back to a control state

                lastPos = transform.position;
                Playing = false;
                // Releases the block that Starting placed on Character's GUI and taps.
                GetComponent<Character>().StartAni = false;
            }
        }


        if (lost == true)
        {
            return;
        }
        // Compares with the position from the previous frame, so any movement at all selects Run.
        if (lastPos == transform.position)
        {
            if (!GetComponent<Animation>().IsPlaying("Idle"))
            {
				//idling
                GetComponent<Animation>().CrossFade("Idle");

            }
        }
        else
        {
            if (!GetComponent<Animation>().IsPlaying("Run"))
            {

				//moving
                GetComponent<Animation>().CrossFade("Run");

            }

        }

        lastPos = transform.position;


    }

    public void Lose()
    {
        // The guard means each loss plays its clip only once, even though Character calls Lose
        // every frame on a fading tile.
        if (lost == true)
        {
            return;
        }
        Playing = true;

        GetComponent<Animation>().CrossFade("Lose");
        lost = true;

    }

    public void Win()
    {
        // No clip is started here, so unless a one-shot clip is already running, the next Update
        // clears Playing.
        Playing = true;
    }

    public void Starting()
    {
        Playing = true;

        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play("Start_new");
        GetComponent<Character>().StartAni = true;
    }

    public void Swap()
    {
        Playing = true;

        GetComponent<Animation>().CrossFade("Swap");
    }
}
