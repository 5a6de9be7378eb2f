/*
 * A collectible that idles until the object named Character, or the Clone while Character's Clone
 * flag is set, comes within 0.5 units. It then plays a sound, adds one to GameGUI's count and
 * starts its break clip, and it destroys itself once that clip stops playing.
 */
using UnityEngine;

public class Collectables : MonoBehaviour {
	GameObject player;
    public int tile;
	bool destroy;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Character");
		destroy = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Once destroy is set, the proximity checks stop running.
		if (destroy)
		{
		  if (GetComponent<Animation>().IsPlaying("Collectable_Break"))
		  {
		   //do nothing
		  }
		  else
		  {
		    Destroy (gameObject);
		  }
		}
		else
		{
		if (!GetComponent<Animation>().IsPlaying("Collectable_Idle"))
		{
		    GetComponent<Animation>().CrossFade("Collectable_Idle");
		}
		
		
		if (Vector3.Distance(transform.position, player.transform.position) < 0.5f)
		{
		  GameObject.Find("Character").GetComponent<SoundEvents>().PlayCollectable();
		  Camera.main.GetComponent<GameGUI>().collectables += 1;
		  destroy = true;
		  GetComponent<Animation>().CrossFade("Collectable_Break"); 
		}

        if (player.GetComponent<Character>().Clone)
        {
		  // The clone is looked up by name each frame, but only while Character reports Clone.
		  GameObject clone = GameObject.Find("Clone");
		  if (Vector3.Distance(transform.position, clone.transform.position) < 0.5f)
		  {
		  GameObject.Find("Character").GetComponent<SoundEvents>().PlayCollectable();
		  Camera.main.GetComponent<GameGUI>().collectables += 1;
		  destroy = true;
		  GetComponent<Animation>().CrossFade("Collectable_Break");
		  }
		}
		}
	}
}
