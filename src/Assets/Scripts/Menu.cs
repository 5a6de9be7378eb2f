/*
 * Drives a book-shaped front menu drawn with Unity's immediate-mode GUI. It shows a splash image
 * for two seconds, then a closed cover, a main page, a chapter browser, a sixteen-level grid per
 * chapter and an about page. The integer `menu` decides which page method OnGUI calls. Most
 * buttons set `menuChangeTo`, start a flip on the "book" object, retexture both page objects, and
 * a delayed Invoke of MenuChange commits the new page. Progress is read once from Progress.xml and
 * summed into star totals that lock chapters 2 to 4. Picking a level stores its number under
 * "leveltoload" in PlayerPrefs, then loads the Game scene after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System.IO;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// Page currently drawn by OnGUI: -1 cover, 0 main menu, 1 chapter browser, 2 level grid, 3
	/// options, 4 about, 5 quits the application, 6 draws nothing while a level scene is being
	/// loaded.
	/// </summary>
	private int menu;


    //used for the book flip animation and page changes
	private int menuChangeTo, chapter, chapterChangeTo, pageChangeTo;
	

	/// <summary>
	/// Assigned to GUI.skin only when the main menu is drawn, so it stays in effect for later pages
	/// too.
	/// </summary>
	public GUISkin skin;
	
    //font for writing
    public Font fnt;
    
    //arrays for textures used in menus
	public Texture[] level_stars,menu_options;

    //splash screen
	public Texture SplashScreenTexture;
	
	//arrays for materials for the pages to change between textiures for page
	public Material[] chapters_mats, menu_mats, level_mats;
	
	//page gameobjects to allow page animations
	public GameObject Page1, Page2;

    //orig value 
	private int alphaChange;


    //timer for antispam
	private float changeTimer;
	/// <summary>
	/// dontReset keeps the "Menu" PlayerPrefs value read in Awake before Awake overwrites it, so
	/// OnLevelWasLoaded can restore that page. chapterNumber is the zero-based chapter fixed when
	/// the level grid opens, and it offsets level numbers by 16 per chapter.
	/// </summary>
	private int dontReset, pageNumber, chapterNumber;
	
	//antispam
    private bool changing;
	/// <summary>
	/// Seconds left during which Chapter draws no buttons at all. It is set to 1 after every
	/// chapter-page action and reduced by Time.deltaTime each time Chapter runs.
	/// </summary>
	private float antispamtimer;
	
    //audio on or off 
	public int SFXOn,BGMOn;

    //for storing progress
    public List<int> progressLevels = new List<int>();
	/// <summary>
	/// Stars earned per level, where index 0 is level 1 of chapter 1 and 16 levels follow per
	/// chapter. Values 1 to 3 pick a star texture in the level grid. IOSLoad fills this list and
	/// sums it into the star totals.
	/// </summary>
	public List<int> progressCollectables = new List<int>();

    //used to check if it is loaded
	private bool progload = false;

    //for counting stars earned
	private float starTotal = 0, starChp1 = 0, starChp2 = 0, starChp3 = 0, starChp4 = 0;
	
	
    //font for display text on pages
    public Font SWTOR;


    //check if splash screen is loaded
    private bool splash;
	
	
    /// <summary>
    /// Size of the GUI group every page draws into. The width is Screen.width scaled by the
    /// camera's Ratio component and the height is the full screen height. Both stay zero until
    /// HideSplashScreen runs or OnGUI fills them.
    /// </summary>
    public float screenwidth, screenheight;

    //unused
    public GUITexture test;
    #region default unty functions
    void Awake()
	{
        //lock framerate to 30 fps for performance 
		Application.targetFrameRate = 30;
		// Cleared so the first OnGUI call after the splash reads the save file.
		progload = false;
		
        //load sound values
		SFXOn = PlayerPrefs.GetInt("SFX");
		// PlayerPrefs.GetInt returns 0 for a missing key, so both sounds start off until the
		// player turns them on.
		BGMOn = PlayerPrefs.GetInt("BGM");
		
        //reset timers
		antispamtimer = 0;
		changing = false;
		
        //set starting variables
		chapter = 1;
		pageNumber = 0;
		chapterNumber = 0;
		
        //make sure to start at the start menu
        dontReset = PlayerPrefs.GetInt("Menu");
		// The stored page is copied to dontReset first. Writing -1 and reading it back makes
		// `menu` start at the cover while the old value survives for OnLevelWasLoaded.
		PlayerPrefs.SetInt ("Menu", -1);
		menu = PlayerPrefs.GetInt("Menu");
		// While this is true, OnGUI draws only SplashScreenTexture and returns. The Invoke below
		// clears it after two seconds.
		splash = true;

        //invoke in 2 seconds to change splash screen
		Invoke("HideSplashScreen",2f);
	}
	/// <summary>
	/// Fixes the GUI group size once the splash ends. For example, Screen.width 1280 and scalewidth
	/// 0.75 give screenwidth 960.
	/// </summary>
	void HideSplashScreen()
	{
		screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
		screenheight = Screen.height;
		splash = false;
	}
	// Use this for initialization
	void Start () 
	{
	}
	
    //ensures the user can't go back to previous scene
	void OnLevelWasLoaded()
	{
		// Replaces the cover page set in Awake with the page stored under "Menu" before Awake
		// overwrote it. It then stores 0 for the next load and rereads both sound settings.
		splash = false;
		menu = dontReset;
		PlayerPrefs.SetInt("Menu", 0);
		SFXOn = PlayerPrefs.GetInt("SFX");
		BGMOn = PlayerPrefs.GetInt("BGM");
	}
	
    /// <summary>
    /// Unity can call this several times per frame, once per GUI event, so every page method below
    /// also runs per event.
    /// </summary>
    void OnGUI()
	{

        //use the ratio to draw 
        
		Vector2 v = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3 (0f,0f,0f));
		
		// The group starts at the screen position Ratio gives for the world origin, so each page
		// lays out inside the scaled area rather than the raw screen.
		GUI.BeginGroup (new Rect(v.x,v.y, screenwidth, screenheight));
		
		// Fallback for calls that arrive before HideSplashScreen: the size is filled here so later
		// calls draw the group at full size.
		if(screenwidth == 0 || screenheight == 0)
		{
			screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
			screenheight = Screen.height;
		}
        //if in splash based skip everything and only draw spalsh screen
		if(splash)
		{
            Rect room = new Rect(0,0,screenwidth,screenheight);
			GUI.DrawTexture(room,SplashScreenTexture);
			GUI.EndGroup();
			return;
		}
		
		// The shared group is closed here; each page method opens its own group with the same
		// offset and size.
		GUI.EndGroup();
		
        //semi softlock by disabling menu skip while book is being animated
		if(GameObject.Find("book").GetComponent<Animation>().isPlaying)
			return;
		
		// progload turns true as soon as loading starts, so the save file is read only once per
		// Menu instance.
		if(!progload)
		{
			LoadProgress();
		}
		
		//this is not how I intended this to go but it works for now

		if(menu == -1)
			bookCover();
		else if(menu == 0)
			mainMenu();
		else if(menu == 1)
			Chapter();
		else if(menu == 2)
			levels ();
		else if(menu == 3)
			Options();
		else if(menu == 4)
			AboutUs();
		else if(menu == 5)
			Application.Quit ();
		else if(menu == 6)
			return;
	}
	#endregion
	
	/// <summary>
	/// Draws the closed cover as one invisible button. The first tap plays the open sound, and
	/// SoundDelay then opens the book and moves to the main page.
	/// </summary>
	void bookCover()
	{

        Vector2 v = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0f, 0f, 0f));

        GUI.BeginGroup(new Rect(v.x, v.y, screenwidth, screenheight));
		// if the user taps the screen, open the book.
		Rect menuScreen = new Rect(0,0,Screen.width,Screen.height);
        // The rectangle uses Screen.width and Screen.height rather than the group size, so any tap
        // inside the group opens the book.
        if (GUI.Button(menuScreen,"",GUIStyle.none))
		{
			// `changing` stays true until MenuChange runs one second later, so repeated taps
			// during the opening are ignored.
			if(changing)
			{
				GUI.EndGroup();
				return;
			}
			changing = !changing;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayOpen();
			// A zero-delay Invoke runs SoundDelay on a later update rather than inside this GUI
			// event.
			Invoke("SoundDelay",0f);
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// Opens the book, targets the main page and commits it one second later through MenuChange.
	/// </summary>
	void SoundDelay()
	{
		GameObject.Find("book").GetComponent<Book>().OpenBook();
		menuChangeTo = 0;
		Invoke ("MenuChange",1);
	}
	/// <summary>
	/// Commits the page queued in menuChangeTo and re-enables the cover tap. Every delayed page
	/// change in this class ends here.
	/// </summary>
	void MenuChange()
	{
		changing = false;
		menu = menuChangeTo;
	}
	/// <summary>
	/// Wraps the requested chapter into 1 to 4: from chapter 4, stepping right requests 5, which
	/// becomes 1; from chapter 1, stepping left requests 0, which becomes 4.
	/// </summary>
	void ChapterChange()
	{
		chapter = chapterChangeTo;
		if(chapter == 5)
			chapter = 1;
		if(chapter == 0)
			chapter = 4;
		
	}
	void PageFlip()
	{
	}
	/// <summary>
	/// Main page: it opens the chapter browser or about page, toggles effects and music, opens
	/// external pages, and quits.
	/// </summary>
	void mainMenu()
	{
		Vector2 v = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0f, 0f, 0f));

        GUI.BeginGroup(new Rect(v.x, v.y, screenwidth, screenheight));
		// skin for text
		GUI.skin = skin;
		
		// levels button
		Rect levels = new Rect(screenwidth*0.2f,screenheight *0.1225f,screenwidth * 0.6f,screenheight *0.425f);
		// The chapter material index is chapter minus 1 because `chapter` counts from 1.
		if(GUI.Button(levels,"",GUIStyle.none))
		{
			Page1.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			Page2.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			menuChangeTo = 1;
			GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
			// The page stays on the main menu for 0.1 seconds after the flip starts, then
			// MenuChange switches to the chapter browser.
			Invoke ("MenuChange",0.1f);
		}
		
		// sound on/off toggle
		Rect sound = new Rect(screenwidth*0.09f,screenheight *0.565f,screenwidth * 0.2f,screenheight *0.15f);
		// The PlayerPrefs value and the field are changed together, so the choice persists and the
		// "on" overlay below updates at once.
		if(GUI.Button(sound,"",GUIStyle.none))
		{
			if(SFXOn == 1)
			{
				PlayerPrefs.SetInt("SFX",0);
				SFXOn = 0;
			}
			else
			{
				PlayerPrefs.SetInt("SFX",1);
				SFXOn = 1;
			}
		}

        // changes to the about us page
		Rect hints = new Rect(screenwidth*0.71f,screenheight*0.55f,screenwidth*0.2f,screenheight *0.15f);
		if(GUI.Button(hints,"",GUIStyle.none))
		{
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[1]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[1]);
			menuChangeTo = 4;
			GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
			Invoke ("MenuChange",0.1f);
		}
		
		// BGM on/off toggle
		Rect BGM = new Rect(screenwidth*0.25f,screenheight*0.74f,screenwidth*0.2f,screenheight *0.15f);
		// Unlike the effects toggle, this one also pushes the new value to the SoundEvents
		// component on the "Sound" object.
		if(GUI.Button(BGM,"",GUIStyle.none))
		{
			if(BGMOn == 1)
			{
				PlayerPrefs.SetInt("BGM",0);
				BGMOn = 0;
				GameObject.Find("Sound").GetComponent<SoundEvents>().BGM=0;
			}
			else
			{
				PlayerPrefs.SetInt("BGM",1);
				BGMOn = 1;
				GameObject.Find("Sound").GetComponent<SoundEvents>().BGM=1;
			}
		}

        // facebook
		Rect showcase = new Rect(screenwidth*0.08f,screenheight*0.14f,screenwidth*0.11f,screenheight *0.09f);
		if(GUI.Button(showcase,"",GUIStyle.none))
		{
			Application.OpenURL("https://www.facebook.com/example.studio");
		}

        // studio website
		Rect chilli = new Rect(screenwidth*0.78f,screenheight*0.14f,screenwidth*0.15f,screenheight *0.1f);
		// The texture is drawn first and a default-styled button is laid over the same rectangle,
		// unlike the other unstyled buttons here.
		GUI.DrawTexture(chilli,menu_options[2]);
		if(GUI.Button(chilli,""))
		{
			Application.OpenURL("http://www.studio.example/");
		}
		// A strip across the top tenth of the page opens the game's store listing.
		Rect review = new Rect(0,0,screenwidth,screenheight*0.1f);
		if(GUI.Button(review,"",GUIStyle.none))
		{
            // opens the play store page
			Application.OpenURL("market://details?id=com.examplestudio.ElymerChronicles");
		}
		
		// quit 
		Rect quit = new Rect(screenwidth*0.54f,screenheight*0.725f,screenwidth * 0.2f,screenheight *0.15f);
		if(GUI.Button(quit,"",GUIStyle.none))
		{
			Application.Quit();
		}
		// The Escape key, which is the Android back key, leaves the application from this page.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit();    	
		} 
		// Each "on" overlay is drawn only while its setting is 1. The music overlay is shifted
		// left by 5% of the group width.
		Rect on = new Rect(0,0,screenwidth,screenheight);
		if(SFXOn == 1)
			GUI.DrawTexture(on,menu_options[0]);
		on = new Rect(-screenwidth*0.05f,0,screenwidth,screenheight);
		if(BGMOn == 1)
			GUI.DrawTexture(on,menu_options[1]);


        GUI.EndGroup();
	}
	/// <summary>
	/// About page: a back button and the Escape key both return to the main page in the same way,
	/// and four buttons open external pages.
	/// </summary>
	void AboutUs()
	{
		Vector2 v = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0f, 0f, 0f));

        GUI.BeginGroup(new Rect(v.x, v.y, screenwidth, screenheight));
		Rect quit = new Rect(screenwidth*0.425f,screenheight*0.875f,screenwidth*0.15f,screenheight*0.1f);
		if(GUI.Button(quit,"",GUIStyle.none))
		{
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[0]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[0]);
			menuChangeTo = 0;
			GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
			Invoke ("MenuChange",0.1f);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[0]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[0]);
			menuChangeTo = 0;
			GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
			Invoke ("MenuChange",0.1f);
		}


        Rect fb = new Rect(screenwidth * 0.62f, screenheight * 0.4f, screenwidth * 0.08f, screenheight * 0.065f);
		if(GUI.Button(fb,"",GUIStyle.none))
		{
			Application.OpenURL("https://www.facebook.com/example.artist");
		}

		Rect dev = new Rect(screenwidth * 0.725f, screenheight * 0.4f, screenwidth * 0.08f, screenheight * 0.065f);
		if(GUI.Button(dev,"",GUIStyle.none))
		{
			Application.OpenURL ("http://exampleartist.deviantart.com/");
		}
		Rect sketch = new Rect(screenwidth * 0.825f, screenheight * 0.4f, screenwidth *  0.0875f, screenheight * 0.065f);
		if(GUI.Button(sketch,"",GUIStyle.none))
		{
			Application.OpenURL ("https://sketchfab.com/ExampleArtist");
		}
		Rect soundcloud = new Rect(screenwidth * 0.84f, screenheight * 0.535f, screenwidth * 0.0875f, screenheight * 0.065f);
		if(GUI.Button(soundcloud,"",GUIStyle.none))
		{
			Application.OpenURL ("https://soundcloud.com/example-composer/tracks");
		}

        GUI.EndGroup();
	}
	// chapter pages
	void Chapter()
	{
		// While the timer runs, the whole chapter page is skipped, including its group and
		// buttons, so one tap cannot act twice.
		if(antispamtimer > 0)
			antispamtimer -= Time.deltaTime;
		else
		{
			Vector2 v = Camera.main.GetComponent<Ratio> ().VectorsToScreenValue (new Vector3 (0f, 0f, 0f));

            GUI.BeginGroup(new Rect(v.x, v.y, screenwidth, screenheight));


			{
				// Chapters 2, 3 and 4 need at least 35, 70 and 105 total stars. Below that, the
				// matching lock texture menu_options[3], [4] or [5] fades in; for example, chapter
				// 3 with 50 stars shows menu_options[4].
				if(chapter != 4 || starTotal >= 105)
				{
					
				}
				else
				{
					GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options [5]);
				}

				if(chapter != 3 || starTotal >= 70)
				{
					
				}
				else
				{
					GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options [4]);
				}

				if(chapter != 2 || starTotal >= 35)
				{
					
				}
				else
				{
					GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options [3]);
				}
				
			}
            #region draw Stars
            // counts how many stars are earned
			Rect starPos = new Rect(screenwidth*0.45f,screenheight *0.07f,screenwidth * 0.1f,screenheight *0.01f);
            GUIStyle starText = new GUIStyle();
			starText.fontSize = Mathf.RoundToInt(screenwidth*0.05f);
			starText.font = SWTOR;
			starText.normal.textColor =Color.white;
			// 192 is 4 chapters times 16 levels times 3 stars.
			GUI.Label(starPos,starTotal.ToString () + "/192",starText);
            #endregion

            #region Navigation
            //changing back a book tile
            Rect left = new Rect(screenwidth*0.09f,screenheight *0.7f,screenwidth * 0.16f,screenheight *0.15f);
			// Steps back one chapter with wrap-around and only retextures the pages; no flip is
			// played. Any lock overlay fades out first, and the timer above redraws it for the new
			// chapter a second later.
			if(GUI.Button(left,"",GUIStyle.none))
			{
				GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
				antispamtimer = 1;
				chapterChangeTo = chapter -1;
				ChapterChange();
				Page1.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
				Page2.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			}
			
			//changing to the next book tile
			Rect right = new Rect(screenwidth*0.77f,screenheight *0.7f,screenwidth * 0.16f,screenheight *0.15f);
			// Same as the left button, but steps forward one chapter.
			if(GUI.Button(right,"",GUIStyle.none))
			{
				GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
				antispamtimer = 1;
				chapterChangeTo = chapter +1;
				ChapterChange();
				Page1.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
				Page2.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			}
			// return to main menuem
			Rect back = new Rect(screenwidth * 0.425f, screenheight * 0.875f, screenwidth * 0.15f, screenheight * 0.1f);
			// Returns to the main page through a flip and the delayed MenuChange.
			if(GUI.Button(back,"",GUIStyle.none))
			{
				GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
				antispamtimer = 1;
				Page1.GetComponent<Page>().ChangeMenu(menu_mats[0]);
				Page2.GetComponent<Page>().ChangeMenu(menu_mats[0]);
				menuChangeTo = 0;
				GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
				Invoke ("MenuChange",0.1f);
			}
			// into chapter page on the left
            // transitions and preps for next page
            Rect chapterpg = new Rect(screenwidth * 0.15f, screenheight * 0.24f, screenwidth * 0.68f, screenheight * 0.425f);
            // The same star thresholds are checked again on entry. A locked chapter ends the group
            // and returns, so the buttons after this one are not drawn on this call.
            if(GUI.Button(chapterpg,"",GUIStyle.none))
			{
				GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
				if(chapter == 4 && starTotal < 105)
				{
					GUI.EndGroup();
					return;
				}
				else if(chapter == 3 && starTotal < 70)
				{
					GUI.EndGroup();
					return;
				}
				else if(chapter == 2 && starTotal < 35)
				{
					GUI.EndGroup();
					return;
				}
				antispamtimer = 1;
				Page1.GetComponent<Page>().ChangeMenu(level_mats[0]);
				Page2.GetComponent<Page>().ChangeMenu(level_mats[0]);
				menuChangeTo = 2;
				// Fixed here so the level grid offsets its level numbers by this chapter.
				chapterNumber = chapter -1;
				GameObject.Find("book").GetComponent<BookAnimations>().Flip();
				// Unlike the other transitions, the level grid is committed at once, without the
				// delayed MenuChange.
				menu = menuChangeTo;
			}
			if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
				antispamtimer = 1;
				Page1.GetComponent<Page>().ChangeMenu(menu_mats[0]);
				Page2.GetComponent<Page>().ChangeMenu(menu_mats[0]);
				menuChangeTo = 0;
				GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
				Invoke ("MenuChange",0.1f);
			} 
			#endregion
            GUI.EndGroup();
		}

	}

	// loads progress and counts stars

	void LoadProgress()
	{
		// IOSLoad does all of its reading before its single yield, so the lists and totals are
		// filled by the time StartCoroutine returns.
		StartCoroutine(IOSLoad ());
		progload = true;
	}
	
	//actual level show and select screen
	void levels()
	{
		// Level grid: it shows the chapter banner and star count, sixteen level buttons in a 4 by
		// 4 layout, a back button and earned stars per level.
		Vector2 v = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0f, 0f, 0f));

        GUI.BeginGroup(new Rect(v.x, v.y, screenwidth, screenheight));
        int loadLevel;
		// Levels are numbered across chapters: chapterNumber 2 gives offset 32, so the fifth
		// button stores level 37.
		int levelOffset = chapterNumber  * 16;
		
		Rect starPos = new Rect(screenwidth * 0.45f, screenheight * 0.07f, screenwidth, screenheight);
		GUIStyle starText = new GUIStyle();
		starText.fontSize = Mathf.RoundToInt( screenwidth * 0.05f);
		starText.font = SWTOR;
		starText.normal.textColor =Color.white;
		// The banner is menu_options[6] to [9] for chapters 1 to 4. The count is out of 48, which
		// is 16 levels times 3 stars.
		if(chapter == 4)
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options[9]);
			GUI.Label(starPos,starChp4.ToString () + "/48",starText);
		}
		else if(chapter == 3)
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options[8]);
			GUI.Label(starPos,starChp3.ToString () + "/48",starText);
		}
		else if(chapter == 2)
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options[7]);
			GUI.Label(starPos,starChp2.ToString () + "/48",starText);
		}
		else
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeIn (menu_options[6]);
			GUI.Label(starPos,starChp1.ToString () + "/48",starText);
		}
		
        #region Rows
        //row 1
		Rect level1 = new Rect(screenwidth * 0.0275f, screenheight * 0.18f, screenwidth *  0.22f, screenheight *0.18f);
		// Every level button follows the same steps and differs only in its number. It hides the
		// banner, stores the level, flips to the loading page, and sets menu to 6 so nothing more
		// is drawn. It then plays the start sound and calls Load after 0.8 seconds.
		if(GUI.Button(level1,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 1 + levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			// Page 6 makes OnGUI return without drawing, so no second level can be picked during
			// the 0.8 second wait.
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level2 = new Rect(screenwidth*0.265f,screenheight * 0.18f,screenwidth * 0.22f,screenheight *0.18f);
		if(GUI.Button(level2,"",GUIStyle.none))
		{	
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 2 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke("Load",0.8f);
		}
		Rect level3 = new Rect(screenwidth*0.51f,screenheight * 0.18f,screenwidth *  0.22f,screenheight *0.18f);
		if(GUI.Button(level3,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 3 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level4 = new Rect(screenwidth * 0.75f, screenheight * 0.18f, screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level4,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 4 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
		  	Invoke ("Load",0.8f);
		}




		//row 2
		Rect level5 = new Rect(screenwidth * 0.0275f, screenheight * 0.345f, screenwidth *  0.22f,screenheight *0.18f);
		// Second row: levels 5 to 8 of the chapter.
		if(GUI.Button(level5,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 5 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level6 = new Rect(screenwidth*0.265f,screenheight * 0.345f,screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level6,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 6 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level7 = new Rect(screenwidth*0.51f,screenheight * 0.345f,screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level7,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 7 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level8 = new Rect(screenwidth*0.75f,screenheight * 0.345f,screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level8,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 8 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}



		//row 3
		Rect level9 = new Rect(screenwidth * 0.0275f, screenheight * 0.51f, screenwidth *  0.22f,screenheight *0.18f);
		// Third row: levels 9 to 12 of the chapter.
		if(GUI.Button(level9,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 9 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level10 = new Rect(screenwidth*0.265f,screenheight * 0.51f,screenwidth *  0.22f,screenheight *0.18f);
		if(GUI.Button(level10,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 10 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level11 = new Rect(screenwidth*0.51f,screenheight * 0.51f,screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level11,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 11 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level12 = new Rect(screenwidth*0.75f,screenheight * 0.51f,screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level12,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 12 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}



		//row 4
		Rect level13 = new Rect(screenwidth * 0.0275f, screenheight * 0.675f, screenwidth *  0.22f, screenheight *0.18f);
		// Fourth row: levels 13 to 16 of the chapter.
		if(GUI.Button(level13,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 13 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level14 = new Rect(screenwidth*0.265f, screenheight * 0.675f, screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level14,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 14 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level15 = new Rect(screenwidth*0.51f,screenheight * 0.675f,screenwidth *  0.22f, screenheight *0.18f);
		if(GUI.Button(level15,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 15 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}
		Rect level16 = new Rect(screenwidth * 0.75f, screenheight * 0.675f, screenwidth * 0.22f, screenheight * 0.18f);
		if(GUI.Button(level16, "", GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			loadLevel = 16 +  levelOffset;
			PlayerPrefs.SetInt("leveltoload", loadLevel);
			GameObject.Find("book").GetComponent<BookAnimations>().Flip();
			Page1.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			Page2.GetComponent<Page>().ChangeMenu(menu_mats[2]);
			menu = 6;
			GameObject.Find("Sound").GetComponent<SoundEvents>().PlayStart();
			Invoke ("Load",0.8f);
		}



		//back
		Rect back = new Rect(screenwidth * 0.435f, screenheight * 0.85f, screenwidth *  0.15f, screenheight *0.1f);
		// Goes back to the chapter browser and keeps the current chapter's material.
		if(GUI.Button(back,"",GUIStyle.none))
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			Page1.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			Page2.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			menuChangeTo = 1;
			GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
			Invoke ("MenuChange",0.1f);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			GameObject.Find ("Lock").GetComponent<FadeInTextures> ().FadeOut ();
			Page1.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			Page2.GetComponent<Page>().ChangeMenu(chapters_mats[chapter-1]);
			menuChangeTo = 1;
			GameObject.Find ("book").GetComponent<BookAnimations>().Flip();
			Invoke ("MenuChange",0.1f);
		} 

        #endregion
        #region render stars
		// Row i and column t mirror the button grid, so each star image lands on its level button.
		// Every image is drawn with the full group size from its offset.
		for(int i =0; i < 4; i++)// y axis
		{
			for(int t =0; t < 4; t++)// x axis
			{
				float x = 0, y =0;
				int count;
				if(t == 0)
					x = 0f - screenwidth*0.002f;
				else if(t == 1)
					x = screenwidth*0.2305f;
				else if(t == 2)
					x = screenwidth*0.476f;
				else if(t == 3)
					x = screenwidth*0.715f;

				if(i == 0)
					y = 0f - screenheight*0.0005f ;
				else if(i == 1)
					y = screenheight*0.162f;
				else if(i == 2)
					y =  screenheight*0.3225f;
				else if(i == 3)
					y = screenheight*0.49f;
				
				Rect stars = new Rect(x,y,screenwidth, screenheight);
				
				// The index matches the level numbering minus one. For example, row 2, column 1 in
				// chapter 2 gives 1 + 8 + 16 = 25, which is button 10, stored as level 26.
				count = t +  (i * 4) + levelOffset;
				// Levels beyond the saved list draw no stars, so an empty or short save shows a
				// bare grid.
				if(count >= progressCollectables.Count)
					continue;
				// A value of 1, 2 or 3 picks level_stars[0], [1] or [2]; 0 or any other value
				// draws nothing.
				if(progressCollectables[count] == 1)
				{
					GUI.DrawTexture(stars,level_stars[0]);
                    
                }
				else if(progressCollectables[count] == 2)
                {
					GUI.DrawTexture(stars,level_stars[1]);
                }
				else if(progressCollectables[count] == 3)
                {
                    GUI.DrawTexture(stars, level_stars[2]);
                }
				else
				{
				}
			}
        }
        #endregion
        GUI.EndGroup();
    }
	// changes to level scene
	void Load()
	{
		// Loads the Game scene; the chosen level number was stored in PlayerPrefs under
		// "leveltoload" before this call.
		SceneManager.LoadScene("Game");
	}



	// load the progress on iOS
	IEnumerator IOSLoad()
	{
		// The save file lives in Application.persistentDataPath.
		FileInfo saveInfo = new FileInfo(Application.persistentDataPath +"/Progress.xml");
		// With no save file, both lists stay empty and every total stays 0, so chapters 2 to 4
		// show as locked.
		if(!saveInfo.Exists)
			yield break;
		
		// The Levels and Collectables collections from the save are copied into the lists used by
		// the level grid.
		SaveProgress currentprog = SaveProgress.Load(Application.persistentDataPath + "/Progress.xml");
		progressLevels = currentprog.Levels.ToList();
		progressCollectables = currentprog.Collectables.ToList();
		// Indices 0 to 15 add to chapter 1, 16 to 31 to chapter 2, 32 to 47 to chapter 3, and the
		// rest to chapter 4; each also adds to starTotal. For example, index 17 holding 3 adds 3
		// to both starTotal and starChp2. The totals are added to, never reset.
		for(int i =0; i < progressCollectables.Count; i++)
		{
			starTotal += progressCollectables[i];
			if(i < 16)
				starChp1 += progressCollectables[i];
			else if (i < 32)
				starChp2 += progressCollectables[i];
			else if (i < 48)
				starChp3 += progressCollectables[i];
			else 
				starChp4 += progressCollectables[i];
		}
		yield return true;
	}


	
	
	void Test()
	{
		Application.Quit();
	}
	/// <summary>
	/// Cycles pageNumber through 1 and 2: from 0 or 2 it becomes 1, from 1 it becomes 2. It then
	/// commits whatever page menuChangeTo holds.
	/// </summary>
	void NextPage()
	{
		pageNumber ++;
		if(pageNumber > 2)
			pageNumber = 1;
		MenuChange();
	}
	/// <summary>
	/// Cycles the other way: from 1 it becomes 2, from 2 it becomes 1. It then commits
	/// menuChangeTo.
	/// </summary>
	void PreviousPage()
	{
		pageNumber --;
		if(pageNumber < 1)
			pageNumber = 2;
		MenuChange();
	}
    #region Options
    /// <summary>
    /// Called when menu is 3; it draws nothing, so that page shows no buttons.
    /// </summary>
    void Options()
	{
    }
    #endregion
}
