/*
 * Shows tutorial text for the level: tutorialNumber picks one of five scripted sequences, with 0
 * meaning none, and linepos is the current line, advanced by one on each mouse-button release. On
 * every OnGUI pass while a tutorial is active it sets inMenus on the Character, and on the Clone
 * when Character.Clone is true. When a sequence reaches the linepos past its last line it resets
 * linepos to 1, sets tutorialNumber to 0 and clears inMenus, which ends the tutorial.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorials : MonoBehaviour {

    /// <summary>
    /// 0 turns the tutorial off; 1 to 5 select movement, camera, button, teleport or clone in
    /// OnGUI.
    /// </summary>
    public int tutorialNumber;
    public string currenttxt;
    /// <summary>
    /// 1-based index of the current line; put back to 1 when a sequence ends.
    /// </summary>
    public int linepos;

    public GUISkin skin;

    public Texture tex1;

    public Font SWTOR;

    public float screenwidth;
    public float screenheight;

    // Use this for initialization
    void Start () {
        // Measured once at start, so a later resolution change is not picked up.
        screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
        screenheight = Screen.height;
        linepos = 1;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A touch ending also counts, since Unity by default reports the first touch as mouse
        // button 0.
        if (tutorialNumber > 0 && Input.GetMouseButtonUp(0))
        {
            linepos += 1;
        }
	}

    void OnGUI()
    {
        // Reasserted each GUI pass so the characters stay locked; a sequence's ending step runs
        // after this and clears it in the same pass.
        if (tutorialNumber>0)
        {
            GameObject.Find("Character").GetComponent<Character>().inMenus = true;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = true;
            }
        }
        if (tutorialNumber == 0)
            return;
        else if (tutorialNumber == 1)
            MovementTutorial();
        else if (tutorialNumber == 2)
            CameraTutorial();
        else if (tutorialNumber == 3)
            ButtonTutorial();
        else if (tutorialNumber == 4)
            TeleportTutorial();
        else if (tutorialNumber == 5)
            CloneTutorial();
    }

    void MovementTutorial()
    {
		GUI.skin = skin;
		// Font size follows screen width: 1440 wide gives round(54.72) = 55.
		skin.label.fontSize = Mathf.RoundToInt(screenwidth * 0.038f);

		if (linepos == 1)
        {
            currenttxt = "Drag along the tiles to make a path";
        }
        else if (linepos == 2)
        {
            currenttxt = "Double tap then drag or tap the camera Icon to look around";
        }
        else if (linepos == 3)
        {
            currenttxt = "Zoom in/out by pinching the screen";
        }
        else if (linepos == 4)
        {
            currenttxt = "Quickly double tap to reset the camera";
        }
        else if (linepos == 5)
        {
            linepos = 1;
            tutorialNumber = 0;
			GameObject.Find("Character").GetComponent<Character>().inMenus = false;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
            }
        }
        // Lower-middle text box: at 1440 by 1080 it is x 288, y 626.4, 792 by 324.
        Rect rect1 = new Rect(screenwidth*0.2f, screenheight*0.58f, screenwidth*0.55f, screenheight*0.3f);

        Rect rect = new Rect(0, 0, screenwidth, screenheight);
        // tex1 covers the whole screen behind the label.
        GUI.DrawTexture(rect, tex1);
        
        GUI.Label(rect1, currenttxt);
        
    }

    /// <summary>
    /// Two lines stored in currenttxt; the third click ends the sequence.
    /// </summary>
    void CameraTutorial()
    {
        if (linepos == 1)
        {
            currenttxt = "Hey, I can’t see the exit!";
           
        }
        else if (linepos == 2)
        {
            currenttxt = "Try double tapping and dragging to look around";
            
        }
        else if (linepos == 3)
        {
            linepos = 1;
            tutorialNumber = 0;
			GameObject.Find("Character").GetComponent<Character>().inMenus = false;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
            }
        }
    }

    /// <summary>
    /// Three lines stored in currenttxt; the fourth click ends the sequence.
    /// </summary>
    void ButtonTutorial()
    {
        if (linepos == 1)
        {
            currenttxt = "uhhh...where do I go?";
            
        }
        else if (linepos == 2)
        {
            currenttxt = "Look around, maybe theres a switch";
            
        }
        else if (linepos == 3)
        {
            currenttxt = "right...maybe over there";
          
        }
        else if (linepos == 4)
        {
            linepos = 1;
            tutorialNumber = 0;
			GameObject.Find("Character").GetComponent<Character>().inMenus = false;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
            }
        }
    }

    void TeleportTutorial()
    {
        if (linepos == 1)
        {
          
        }
        else if (linepos == 2)
        {
           
        }
        else if (linepos == 3)
        {
            
        }
        else if (linepos == 4)
        {
            linepos = 1;
            tutorialNumber = 0;
			GameObject.Find("Character").GetComponent<Character>().inMenus = false;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
            }
        }
    }

    void CloneTutorial()
    {
        if (linepos == 1)
        {
           
        }
        else if (linepos == 2)
        {
            
        }
        else if (linepos == 3)
        {
          
        }
        else if (linepos == 4)
        {
            linepos = 1;
            tutorialNumber = 0;
			GameObject.Find("Character").GetComponent<Character>().inMenus = false;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
            }
        }
    }

}
