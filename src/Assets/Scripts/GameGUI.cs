/*
 * Runs the in-level overlay: exit and restart buttons drawn every GUI pass, a four-page help book,
 * and the level-complete screen with menu, next-level and replay buttons. While any of these is up
 * it sets inMenus on the Character (and on the Clone when Character.Clone is true) and moves the
 * Border object to layer 15; closing the help book puts both back. SwapToFinish marks the level
 * complete and writes Progress.xml, after which OnGUI draws Finish each pass until a button
 * schedules a scene change or level action through Invoke. Button layouts are fractions of a
 * cached screen size, inside a GUI group placed at the origin given by the camera's Ratio
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameGUI : MonoBehaviour
{

    /// <summary>
    /// One entry per level, set to 1 once that level is finished; filled from Progress.xml, or with
    /// 70 zeros in AndroidSave when there is no file.
    /// </summary>
    public List<int> progressLevels = new List<int>();
    /// <summary>
    /// Best collectable count per level, indexed like progressLevels; a lower count never
    /// overwrites a higher stored one.
    /// </summary>
    public List<int> progressCollectables = new List<int>();

    public bool complete;
    /// <summary>
    /// Collectables gathered in the current level; chooses the star texture in Finish and is reset
    /// to 0 when a finish-screen button is pressed.
    /// </summary>
    public int collectables;

    public Texture test;

    /// <summary>
    /// Indexed by collectables: [0] is put on page1, and [1] to [3] are faded in on the Stars
    /// object.
    /// </summary>
    public Texture[] LevelComplete;
    /// <summary>
    /// HelpScreen reads four entries, one for each page object.
    /// </summary>
    public Texture[] helpScreens;

    /// <summary>
    /// Only [0] is used, as page2's material while the next scene or level action is pending.
    /// </summary>
    public Material[] loadingScreens;

    public GameObject page1;
    public GameObject page2;
    public GameObject page3;
    public GameObject page4;

    bool loadingscreenset = false;
    bool collectablesset = false;
    bool helpUp;
    /// <summary>
    /// 0 while the help book is closed, 1 to 4 for the page on top; Update advances it on each new
    /// touch.
    /// </summary>
    float helpPage;

    public float AdCounter;

    /// <summary>
    /// Width of the GUI area, Screen.width scaled by Ratio.scalewidth and cached on first draw; a
    /// zero in either field forces it to be measured again.
    /// </summary>
    public float screenwidth;
    public float screenheight;
    

	// Use this for initialization
	void Start ()
    {
        // Zeroed so the first Game, Finish or HelpScreen call measures the screen.
        screenwidth = 0;
        screenheight = 0;

        helpPage = 0;
        helpUp = false;

        Application.targetFrameRate = 30;
        AdCounter = 0;
        complete = false;
        page1.GetComponent<Renderer>().enabled = false;
	}

   /// <summary>
   /// Closes the help book: hides the first three pages at once, flips Page 4, and one second later
   /// BorderBack hides page4 and hands control back to the characters.
   /// </summary>
   public void TurnOff()
    {
        page1.GetComponent<Renderer>().enabled = false;
        page2.GetComponent<Renderer>().enabled = false;
        page3.GetComponent<Renderer>().enabled = false;

        helpPage = 0;
        helpUp = false;

        // Page 4 stays visible while it flips; it is hidden later in BorderBack.
        GameObject.Find("Page 4").GetComponent<Page>().Flip();

        // Invoke finds the method by its name string, so renaming BorderBack silently breaks this
        // call.
        Invoke("BorderBack", 1);
        
    }

    void BorderBack()
    {
        page4.GetComponent<Renderer>().enabled = false;
        GameObject.Find("Character").GetComponent<Character>().inMenus = false;
		if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
        }
        // Layer 0 undoes the layer 15 set when a menu or help page was opened.
        GameObject.Find("Border").layer = 0;
    }

    /// <summary>
    /// Runs for each GUI event, so while complete is true Finish is drawn and inMenus reasserted
    /// several times per frame; Game is drawn afterwards in every case.
    /// </summary>
    void OnGUI()
    {
        if (complete == true)
        {
            GameObject.Find("Character").GetComponent<Character>().inMenus = true;

            Finish();
        }

        Game();
    }

    /// <summary>
    /// Turns the help book on the first finger's touch-down only: pages 1 to 3 flip in turn and the
    /// fourth touch closes the book. With helpPage 0 a touch does nothing.
    /// </summary>
    void Update()
    {
        if (helpUp == true)
        {
            if (Input.touchCount >= 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (helpPage == 1)
                    {
                        GameObject.Find("Page 1").GetComponent<Page>().Flip();
                        helpPage = 2;
                    }
                    else if (helpPage == 2)
                    {
                        GameObject.Find("Page 2").GetComponent<Page>().Flip();
                        helpPage = 3;
                    }
                    else if (helpPage == 3)
                    {
                        GameObject.Find("Page 3").GetComponent<Page>().Flip();
                        helpPage = 4;
                    }
                    else if (helpPage == 4)
                    {
                        TurnOff();
                    }
                    else
                        return;
                }
            }
        }
    }


         

    void Game()
    {
		//Grab some cool commands to make this all better
		if (screenheight == 0 || screenwidth == 0)
		{
			// Example: Screen.width 1920 with scalewidth 0.75 gives 1440; with Screen.height 1080
			// both corner buttons are 108 by 108 pixels.
			screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
			screenheight = Screen.height;
		}


		//Define where is our center
		Vector2 origin = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0, 0, 0));
		//Start the new group for all of our GUIElements
		GUI.BeginGroup(new Rect(origin.x, origin.y, screenwidth, screenheight));
		Rect rect;

        //Exit Button Top Left
        rect = new Rect(0, 0, screenheight * 0.1f, screenheight * 0.1f);
        // Empty label and GUIStyle.none, so the button draws nothing and only its click area
        // matters.
        if (GUI.Button(rect, "", GUIStyle.none))
        {
            // While the level-complete screen is up, clicks here are swallowed; EndGroup must run
            // before returning so BeginGroup stays balanced.
            if (complete == true)
            {
                GUI.EndGroup();
                return;
            }
            GameObject.Find("Character").GetComponent<Character>().inMenus = true;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = true;
            }
            page2.GetComponent<Renderer>().material = loadingScreens[0];
            PlayerPrefs.SetInt("Menu", 0);
            GameObject.Find("Border").layer = 15;
            page2.GetComponent<Renderer>().enabled = true;
            // The Menu scene loads 0.6 s later, after page2 is showing the loading material.
            Invoke("Menu", 0.6f);
        }

        //Reset Button Top Right
        rect = new Rect(screenwidth - (screenheight * 0.1f), 0, screenheight * 0.1f, screenheight * 0.1f);
        if (GUI.Button(rect, "", GUIStyle.none))
        {
            if (complete == true)
            {
                GUI.EndGroup();
                return;
            }
            GameObject.Find("Character").GetComponent<Character>().inMenus = true;
			if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
            {
                GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = true;
            }
            page2.GetComponent<Renderer>().material = loadingScreens[0];

            GameObject.Find("Border").layer = 15;
            page2.GetComponent<Renderer>().enabled = true;
            Invoke("Restart", 0.6f);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Puts helpScreens[0] to [3] onto the four page objects, shows them all and sets helpPage to 1
    /// so Update starts turning pages on touch; helpScreens needs at least four entries.
    /// </summary>
    public void HelpScreen()
    {
        //Grab some cool commands to make this all better
        if (screenheight == 0 || screenwidth == 0)
        {
            screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
            screenheight = Screen.height;
        }

        //Define where is our center
        Vector2 origin = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0, 0, 0));
        //Start the new group for all of our GUIElements
        GUI.BeginGroup(new Rect(origin.x, origin.y, screenwidth, screenheight));

        GameObject.Find("Character").GetComponent<Character>().inMenus = true;
		if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = true;
        }

        page1.GetComponent<Renderer>().material.mainTexture = helpScreens[0];

        GameObject.Find("Border").layer = 15;
        page1.GetComponent<Renderer>().enabled = true;

        page2.GetComponent<Renderer>().material.mainTexture = helpScreens[1];

        GameObject.Find("Border").layer = 15;
        page2.GetComponent<Renderer>().enabled = true;

        page3.GetComponent<Renderer>().material.mainTexture = helpScreens[2];

        GameObject.Find("Border").layer = 15;
        page3.GetComponent<Renderer>().enabled = true;

        page4.GetComponent<Renderer>().material.mainTexture = helpScreens[3];

        GameObject.Find("Border").layer = 15;
        page4.GetComponent<Renderer>().enabled = true;

        helpPage = 1;
        helpUp = true;
        GUI.EndGroup();
    }

    /// <summary>
    /// Marks the current level done, keeps the best collectable count, then rewrites Progress.xml
    /// with both lists. StartCoroutine runs this up to its only yield immediately, so the file is
    /// written before SwapToFinish carries on.
    /// </summary>
    IEnumerator AndroidSave()
    {
        FileInfo progress = new FileInfo(Application.persistentDataPath + "/Progress.xml");
        if (progress.Exists == false)
        {

            // A first save builds 70 zeroed slots in each list.
            for (int i = 0; i < 70; i++)
            {
                progressCollectables.Add(0);
                progressLevels.Add(0);
            }
        }
        else
        {
            var currentprog = SaveProgress.Load(Application.persistentDataPath + "/Progress.xml");

            progressLevels = currentprog.Levels.ToList();
            progressCollectables = currentprog.Collectables.ToList();
        }


        //save
        int currentlevel = PlayerPrefs.GetInt("leveltoload");

        // leveltoload counts from 1: level 5 writes index 4. A value of 0, or one past the list
        // length, throws here.
        currentlevel -= 1;

        progressLevels[currentlevel] = 1;

        // Example: stored 2 and collected 1 keeps 2; collected 3 stores 3.
        if (collectables > progressCollectables[currentlevel])
        {
            progressCollectables[currentlevel] = collectables;
        }

        new SaveProgress
        {
            Levels = progressLevels.ToArray(),
            Collectables = progressCollectables.ToArray()
        }.Save(Application.persistentDataPath + "/Progress.xml");

        yield return true;
    }

    void Test()
    {
        Application.Quit();
    }

    /// <summary>
    /// The complete guard makes this run once per level; it shows page1 and page2, locks the
    /// characters, plays the win sound, saves progress and sets complete, which makes OnGUI draw
    /// Finish from then on.
    /// </summary>
    public void SwapToFinish()
    {
        if (complete == true)
            return;
        page1.GetComponent<Renderer>().enabled = true;
        page2.GetComponent<Renderer>().enabled = true;

        GameObject.Find("Character").GetComponent<Character>().inMenus = true;
		if (GameObject.Find("Character").GetComponent<Character>().Clone == true)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = true;
        }

        GameObject.Find("Character").GetComponent<SoundEvents>().PlayWin();

        StartCoroutine(AndroidSave());

        GameObject.Find("Border").layer = 15;
        page2.GetComponent<Renderer>().material = loadingScreens[0];
        complete = true;
    }

    /// <summary>
    /// Draws the level-complete screen on each GUI pass: picks the star art from collectables and
    /// lays out three invisible buttons. Each button fades out the stars, puts the loading material
    /// on page2, flips Page 1, clears collectables and schedules Menu, NextLvl or Restart 0.6 s
    /// later.
    /// </summary>
    void Finish()
    {
        page1.GetComponent<Renderer>().material.mainTexture = LevelComplete[0];

        //Grab some cool commands to make this all better
        if (screenheight == 0 || screenwidth == 0)
        {
            screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
            screenheight = Screen.height;
        }

        //Define where is our center
        Vector2 origin = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0, 0, 0));
        //Start the new group for all of our GUIElements
        GUI.BeginGroup(new Rect(origin.x, origin.y, screenwidth, screenheight));

        // A count of 0, or any count above 3, shows LevelComplete[0]; 1 to 3 fade in the matching
        // star texture.
        if (collectables == 0)
        {
            page1.GetComponent<Renderer>().material.mainTexture = LevelComplete[0];
        }
        else if (collectables == 1)
        {
            GameObject.Find("Stars").GetComponent<FadeInTextures>().FadeIn(LevelComplete[1]);
        }
        else if (collectables == 2)
        {
            GameObject.Find("Stars").GetComponent<FadeInTextures>().FadeIn(LevelComplete[2]);
        }
        else if (collectables == 3)
        {
            GameObject.Find("Stars").GetComponent<FadeInTextures>().FadeIn(LevelComplete[3]);
        }
        else
        {
            page1.GetComponent<Renderer>().material.mainTexture = LevelComplete[0];
        }

        Rect rect;

        //Menu Button texture Middle Bottom
        rect = new Rect(screenwidth * 0.425f, screenheight * 0.8725f, screenwidth * 0.15f, screenheight * 0.1f);
        if (GUI.Button(rect, "", GUIStyle.none))
        {
            GameObject.Find("Stars").GetComponent<FadeInTextures>().FadeOut();
            page2.GetComponent<Renderer>().material = loadingScreens[0];
            GameObject.Find("Page 1").GetComponent<Page>().Flip();
            PlayerPrefs.SetInt("Menu", 0);
            collectables = 0;
            Invoke("Menu", 0.6f);
        }

        //Next Lvl Box texture Bottom
        rect = new Rect(screenwidth * 0.2f, screenheight * 0.65f, screenwidth * 0.62f, screenheight * 0.15f);
		if (GUI.Button(rect, "", GUIStyle.none))
        {
            GameObject.Find("Stars").GetComponent<FadeInTextures>().FadeOut();
            page2.GetComponent<Renderer>().material = loadingScreens[0];
            GameObject.Find("Page 1").GetComponent<Page>().Flip();
            collectables = 0;
            Invoke("NextLvl", 0.6f);
        }

        //Reset box texture Top
        rect = new Rect(screenwidth * 0.2f, screenheight * 0.45f, screenwidth * 0.62f, screenheight * 0.15f);
        if (GUI.Button(rect, "", GUIStyle.none))
        {
            GameObject.Find("Stars").GetComponent<FadeInTextures>().FadeOut();
            page2.GetComponent<Renderer>().material = loadingScreens[0];
            GameObject.Find("Page 1").GetComponent<Page>().Flip();
            collectables = 0;
            Invoke("Restart", 0.6f);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Menu, NextLvl and Restart are the targets of the delayed Invoke calls; their names must
    /// match the strings passed to Invoke.
    /// </summary>
    void Menu()
    {
        SceneManager.LoadScene("Menu");
    }

    void NextLvl()
    {
        GameObject.Find("Character").GetComponent<Character>().NextLevel();
    }

    void Restart()
    {
        GameObject.Find("Character").GetComponent<Character>().RestartLevel();
    }

}
