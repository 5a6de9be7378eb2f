/*
 * Drives the player avatar on a tile grid from on-screen buttons drawn in OnGUI and from touches
 * read in Update, collecting the tiles to visit in route. Movement then walks the avatar along
 * that route and collapses each tile it leaves behind. When a second avatar exists as the object
 * named "Clone", input goes to its CloneCharacter while CloneActive is set, and CharacterSwap
 * hands control across. Update keeps the camera following by toggling CameraToCharacter.locked,
 * and the countdowns buttonPressed and buttonMovement throttle the repeat buttons. Level changes
 * destroy the grid through MakeGrid and reload it through Loader after a short Invoke delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{

    public bool noTouch;

    /// <summary>
    /// Tiles to walk through in order: route[0] is the tile being left and routePos indexes the
    /// next waypoint, which is normally 1 once Movement has rebuilt the route.
    /// </summary>
    public List<GameObject> route = new List<GameObject>();

    public GameObject Grid;
	/// <summary>
	/// Tile the avatar stands on or is committed to; new steps are checked for adjacency against
	/// it, and Movement rebuilds the route from it.
	/// </summary>
	public GameObject currentTile;
	public GameObject Line;
	/// <summary>
	/// Tile that Teleport refuses as a destination; set to the teleport's origin and to every tile
	/// Movement leaves.
	/// </summary>
	public GameObject oneWayPort;
	/// <summary>
	/// Whether a second avatar is in the level; CloneActive says whether input currently goes to it
	/// instead of this one.
	/// </summary>
	public bool Clone;
	public bool CloneActive;

	/// <summary>
	/// Set while a single touch is held in the free-touch branch of Update; also decides whether
	/// the camera stays locked while a route is pending.
	/// </summary>
	public bool began;
	private bool zoom;

	/// <summary>
	/// Set by WaitForTriggers when no adjoining tile remains and cleared by Movement when one
	/// exists; RestartLevel and NextLevel also set it.
	/// </summary>
	public bool stuck;
	public GameObject target;
	public int routePos;
	/// <summary>
	/// While true, OnGUI draws nothing and Update ignores input and movement.
	/// </summary>
	public bool inMenus;
	/// <summary>
	/// Set by CharacterAnimation.Starting and cleared when that clip ends; while set, no GUI is
	/// drawn and taps on tiles are ignored.
	/// </summary>
	public bool StartAni;
	/// <summary>
	/// Time a camera-drag touch has been held; an ended touch clears began only after 0.1 s of it.
	/// </summary>
	private float resetTimer;

	/// <summary>
	/// Position at the previous Movement frame, used to work out the heading for turning.
	/// </summary>
	public Vector3 lastPosition;

	/// <summary>
	/// Set when a tap must not extend the route: it hit layer 4 or the clone's tile.
	/// </summary>
	private bool skip;

	/// <summary>
	/// Counts the tiles collapsed behind the avatar.
	/// </summary>
	public float stepCounter;

	private float touches;

	public GameObject page2;

    public bool cameraOnScreen;
    public bool cameracontrol;
    public Texture Cam1;
    public Texture Cam2;
    public Texture Controls;
    /// <summary>
    /// Index 0 is drawn in camera mode, 2 while the clone is controlled and 1 otherwise, so at
    /// least three entries are needed.
    /// </summary>
    public Texture[] ControlsTex;
    public Texture[] ControlBacking;
    public Texture[] tutorials;

    /// <summary>
    /// Countdowns in seconds: Update subtracts deltaTime every frame, and a held button acts only
    /// once the matching value is below zero, then sets it back to 0.25, giving at most one step or
    /// pan per 0.25 s.
    /// </summary>
    float buttonMovement;
    float buttonPressed;

    /// <summary>
    /// Size of the GUI group, computed once in OnGUI while either value is zero; Start zeroes both
    /// so they are recomputed.
    /// </summary>
    public float screenwidth;
    public float screenheight;

    void Start()
    {
        screenwidth = 0;
        screenheight = 0;

        // Starting both countdowns at 2 means no button acts for the first two seconds, and touch
        // steering waits until buttonPressed drops below -1, three seconds in.
        buttonMovement = 2;
        buttonPressed = 2;

        stuck = false;
        inMenus = false;
        routePos = 0;

		lastPosition = transform.position;

        // Marks the object named Character as in menus, so its input stays off until something
        // clears inMenus, for example SwapDelay.
        GameObject.Find("Character").GetComponent<Character>().inMenus = true;

        if (GameObject.Find("Character").GetComponent<Character>().Clone)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
        }

        // Layer 15 is outside the mask used for tapping tiles, so rays pass through the border.
        GameObject.Find("Border").layer = 15;

    }

	//sets up gui for buttons underscreen
    void OnGUI()
    {
        // Nothing is drawn in menus or during the start animation, so the buttons cannot be
        // pressed then either.
        if (!inMenus)
        {
            if (!StartAni)
            {
                

                //sets up screen ratio
                if (screenheight == 0 || screenwidth == 0)
                {

                    // Width is scaled by Ratio.scalewidth to match the viewport Ratio set up; both
                    // sizes are cached after the first frame.
                    screenwidth = Screen.width * Camera.main.GetComponent<Ratio>().scalewidth;
                    screenheight = Screen.height;

                
                }

                // The group starts at the screen point of the main camera's viewport origin, so
                // every rectangle below is placed relative to the camera's viewport.
                Vector2 newVec = Camera.main.GetComponent<Ratio>().VectorsToScreenValue(new Vector3(0, 0, 0));
                GUI.BeginGroup(new Rect(newVec.x, newVec.y, screenwidth, screenheight));

				//this sets up the instructions on screen about how to play the level
                Rect ButtonPosition = new Rect(screenwidth * 0.05f, screenheight * 0.675f, screenwidth * 0.9f, screenheight * 0.3f);

                if (cameracontrol)
                {
                    GUI.DrawTexture(ButtonPosition, ControlsTex[0]);
                }
                else
                {
                    if (CloneActive)
                    {
                        GUI.DrawTexture(ButtonPosition, ControlsTex[2]);
                    }
                    else
                    {
                        GUI.DrawTexture(ButtonPosition, ControlsTex[1]);
                    }
                }

                // The three mode buttons stack down the left edge 0.1 of the height apart; all
                // buttons use GUIStyle.none, so only the backing texture shows them.
                Rect CameraControlButton = new Rect(screenwidth * 0.06f, screenheight * 0.67f, screenwidth * 0.145f, screenheight * 0.1f);
                Rect MovementControlButton = new Rect(screenwidth * 0.06f, screenheight * 0.77f, screenwidth * 0.145f, screenheight * 0.1f);
				Rect AvatarControlButton = new Rect(screenwidth * 0.06f, screenheight * 0.87f, screenwidth * 0.145f, screenheight * 0.1f);
				Rect InstructionsButton = new Rect (screenwidth * 0.81f, screenheight * 0.88f, screenwidth*0.175f, screenheight * 0.1f);

				// Opens the help screen through GameGUI on the main camera.
				if (GUI.Button(InstructionsButton, "", GUIStyle.none))
				{
					Camera.main.GetComponent<GameGUI>().HelpScreen();
				}

                if (Clone == true)
                {
                    //if the player has a duplicate, the screen will show a button for switching to the duplicate
                    if (GUI.Button(CameraControlButton, "", GUIStyle.none))
                    {
                        cameracontrol = false;
                        GameObject.Find("Clone").GetComponent<CloneCharacter>().cameracontrol = false;

                        if (CloneActive == false)
                        {
                            CharacterSwap();
                        }
                        else if (cameracontrol == false)
                        {
                            Camera.main.transform.position = GameObject.Find("Clone").transform.position;
                        }

                    }
                }

                // Turns on camera mode for this avatar and, with a clone, for the clone too, so
                // the arrow buttons pan instead of stepping.
                if (GUI.Button(MovementControlButton, "", GUIStyle.none))
                {
                    cameracontrol = true;
                    if (Clone == true)
                    {
                        GameObject.Find("Clone").GetComponent<CloneCharacter>().cameracontrol = true;
                    }
                }

                // Leaves camera mode; with a clone it hands control back here through the clone's
                // CharacterSwap, or moves the camera onto this avatar if it already has control.
                if (GUI.Button(AvatarControlButton, "", GUIStyle.none))
                {
                    cameracontrol = false;

                    if (Clone == true)
                    {
                        GameObject.Find("Clone").GetComponent<CloneCharacter>().cameracontrol = false;

                        if (CloneActive == true)
                        {
                            GameObject.Find("Clone").GetComponent<CloneCharacter>().CharacterSwap();
                        }
                        else if (cameracontrol == false)
                        {
                            Camera.main.transform.position = gameObject.transform.position;
                        }
                    }
                }

                // In camera mode each arrow press shifts the camera half a unit on both x and y,
                // at most once per 0.25 s.
                if (cameracontrol == true)
                {
                    Rect UpButton = new Rect(screenwidth * 0.37f, screenheight * 0.745f, screenwidth * 0.11f, screenheight * 0.07f);
                    // RepeatButton returns true on every GUI event while held, so the
                    // buttonMovement countdown is what limits the rate.
                    if (GUI.RepeatButton(UpButton, "", GUIStyle.none))
                    {
					    if (buttonMovement < 0)
					    {
							buttonMovement = 0.25f;

                            Camera.main.transform.position += new Vector3(-0.5f, 0.5f, 0f);
						}
					}

					Rect DownButton = new Rect (screenwidth*0.575f, screenheight*0.87f, screenwidth*0.11f,screenheight*0.07f);
                    if (GUI.RepeatButton(DownButton, "", GUIStyle.none))
                    {
					    if (buttonMovement < 0)
					    {
							buttonMovement = 0.25f;

                            Camera.main.transform.position += new Vector3(0.5f, -0.5f, 0f);
                        }
					}

					Rect RightButton = new Rect (screenwidth*0.575f, screenheight*0.745f, screenwidth*0.11f,screenheight*0.07f);
                    if (GUI.RepeatButton(RightButton, "", GUIStyle.none))
                    {
					    if (buttonMovement < 0)
					    {
							buttonMovement = 0.25f;

                            Camera.main.transform.position += new Vector3(0.5f, 0.5f, 0f);
						}
					}

					Rect LeftButton = new Rect (screenwidth*0.37f, screenheight*0.87f, screenwidth*0.11f,screenheight*0.07f);
                    if (GUI.RepeatButton(LeftButton, "", GUIStyle.none))
                    {
					    if (buttonMovement < 0)
					    {
							buttonMovement = 0.25f;
                            Camera.main.transform.position += new Vector3(-0.5f, -0.5f, 0f);
                        }
					}

					    
				}
				else if (cameracontrol == false)
                {
					// Outside camera mode the same four rectangles step the controlled avatar one
					// tile through MoveUp, MoveDown, MoveRight or MoveLeft.
					Rect UpButton = new Rect(screenwidth * 0.37f, screenheight * 0.745f, screenwidth * 0.11f, screenheight * 0.07f);
					if(GUI.RepeatButton(UpButton, "", GUIStyle.none))
					{
						if (buttonPressed < 0)
						{
							buttonPressed = 0.25f;
							if(CloneActive == false)
							{
								MoveUp();
							}
							else
							{
								GameObject.Find("Clone").GetComponent<CloneCharacter>().MoveUp();
								// The clone's own countdown is reset as well, so its throttle
								// matches the press just made.
								GameObject.Find("Clone").GetComponent<CloneCharacter>().buttonPressed = 0.25f;
							}
						}
					}

					Rect DownButton = new Rect (screenwidth*0.575f, screenheight*0.87f, screenwidth*0.11f,screenheight*0.07f);
					if(GUI.RepeatButton(DownButton, "", GUIStyle.none))
					{
						if (buttonPressed < 0)
						{
							buttonPressed = 0.25f;

							if(CloneActive == false)
							{
								MoveDown();
							}
							else
							{
								GameObject.Find("Clone").GetComponent<CloneCharacter>().MoveDown();
								GameObject.Find("Clone").GetComponent<CloneCharacter>().buttonPressed = 0.25f;
							}
						}
					}

					Rect RightButton = new Rect (screenwidth*0.575f, screenheight*0.745f, screenwidth*0.11f,screenheight*0.07f);
					if(GUI.RepeatButton(RightButton, "", GUIStyle.none))
					{
						if (buttonPressed < 0)
						{
							buttonPressed = 0.25f;

							if(CloneActive == false)
							{
								MoveRight();
							}
							else
							{
								GameObject.Find("Clone").GetComponent<CloneCharacter>().MoveRight();
								GameObject.Find("Clone").GetComponent<CloneCharacter>().buttonPressed = 0.25f;
							}
						}
					}

					Rect LeftButton = new Rect (screenwidth*0.37f, screenheight*0.87f, screenwidth*0.11f,screenheight*0.07f);
					if(GUI.RepeatButton(LeftButton, "", GUIStyle.none))
					{
						if (buttonPressed < 0)
						{
							buttonPressed = 0.25f;

							if(CloneActive == false)
							{
								MoveLeft();
							}
							else
							{
								GameObject.Find("Clone").GetComponent<CloneCharacter>().MoveLeft();
								GameObject.Find("Clone").GetComponent<CloneCharacter>().buttonPressed = 0.25f;
							}
						}
					}
				}

				GUI.EndGroup();

			}
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Both countdowns keep falling every frame, even in menus, and only the comparisons in
        // OnGUI and below read them.
        buttonMovement -= Time.deltaTime;
        buttonPressed -= Time.deltaTime;

        // Falls back to the object tagged Start whenever the target or current tile is missing,
        // for example right after a level loads.
        if(target == null || currentTile == null)
        {
            GameObject start = GameObject.FindWithTag("Start");
            currentTile = start;
            target = start;
        }

        if (inMenus == false)
        {
            if (Clone == true)
            {
				//if the current tile the avatar is on is fading, the player will get gameover animations and sound

                if (currentTile.GetComponent<Tiles>().fading == true)
                {
                    GameObject.Find("Clone").GetComponent<CloneAnimation>().Lose();
                    GetComponent<CharacterAnimation>().Lose();
                    GetComponent<SoundEvents>().PlayLose();
                    stuck = true;
                }
                // While the clone is in control, this avatar only finishes its current walk, and
                // the rest of Update is skipped.
                if (CloneActive == true)
                {
                    Movement();
                    return;
                }
            }


            
            // With no touch held, the avatar keeps walking its route.
            if (began == false)
            {
                if (target != null)
                {
                    Movement();
                }
                else
                {
                    GameObject start = GameObject.FindWithTag("Start");
                    currentTile = start;
                    target = start;
                    route.Add(currentTile);
                }
            }


            // While this avatar is in control and a route is pending, the camera stays locked
            // unless a touch is held and no button was pressed in the last 0.75 s; once the route
            // is done it is unlocked so the player can pan freely.
            if (CloneActive == false)
            {
                if (routePos < route.Count)
                {
                    if (began == true)
                    {
                        if (buttonPressed > -0.5f)
                        {
                            Camera.main.GetComponent<CameraToCharacter>().locked = true;
                        }
                        else
                        {
                            Camera.main.GetComponent<CameraToCharacter>().locked = false;
                        }
                    }
                    else
                    {
                        Camera.main.GetComponent<CameraToCharacter>().locked = true;
                    }
                }
                else
                {
                    Camera.main.GetComponent<CameraToCharacter>().locked = false;
                }
            }


            // Exactly two touches are taken as a pinch.
            if (Input.touchCount == 2)
            {
                zoom = true;
            }
            else
            {
                zoom = false;
            }
			
            if (zoom == true)
            {
				//if you've pinched on the level, the camera will zoom in and out around the character
                Movement();
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                // Pinching in makes the orthographic size larger and so zooms out; fingers moving
                // 40 pixels closer add 3, and the result is clamped to the range 1 to 10.
                Camera.main.orthographicSize += deltaMagnitudeDiff * 0.075f;


                Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 1.0f);
                Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, 10f);
            }
            else if(buttonPressed > -1.0f)
            {
                Movement();
			}
			else if(inMenus == false)
            {
				//if none of the above conditions are met and the player is not in a menu, the avatar can be moved to adjoining tiles, for the most part
                if(Input.touchCount == 1)
                {
                    began = true;
                }
                else if(Input.touchCount == 0)
                {
                    began = false;
                }

                if (began == true)
                {
                    resetTimer += Time.deltaTime;
                    // A double tap or camera mode makes a drag pan the camera while the avatar
                    // keeps walking.
                    if (Input.GetTouch(0).tapCount > 1 || cameracontrol == true)
                    {
                        Movement();
                        if (Input.GetTouch(0).phase != TouchPhase.Ended)
                        {
                            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                            RaycastHit hit;
                            // A drag that starts over a layer 4 collider does not pan.
                            if (Physics.Raycast(ray, out hit, 1000, 1 << 4))
                            {
                                return;
                            }
                            else
                            {
                                Vector2 ChangeInPosition = Input.GetTouch(0).deltaPosition;

                                // Turns a screen drag into x and z moves opposite to the finger: a
                                // drag of (10, 0) pixels gives x 5 and z -5, moving the camera by
                                // (-0.2, 0, 0.2).
                                float xValue = (2 * ChangeInPosition.y + ChangeInPosition.x) / 2;

                                float zValue = (2 * ChangeInPosition.y - ChangeInPosition.x) / 2;

                                Vector3 NewVector = new Vector3(-xValue, 0, -zValue);

                                Camera.main.transform.position += NewVector / 25f;
                            }
                        }
                        else if(resetTimer >= 0.1f)
                        {
                            began = false;
                            resetTimer = 0;
                        }
                    }
                    else
                    {

						if(StartAni == true)
						{
							return;
						}
                        else
                        {
                            // Tiles are chosen for as long as the finger is down, so dragging
                            // across neighbouring tiles lays out a path one tile per frame.
                            if (Input.GetTouch(0).phase != TouchPhase.Ended)
                            {

                                if (noTouch == true)
                                {
                                    return;
                                }
								//raycast from the position of the touch on the screen

                                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                                RaycastHit hit;
                                // Only colliders on layers 4, 10, 11, 12, 13 and 22 can be hit,
                                // and the nearest of them decides the action.
                                if (Physics.Raycast(ray, out hit, 1000, (1 << 4) + (1 << 10) + (1 << 11) + (1 << 12) + (1 << 13) + (1 << 22)))
                                {
                                    skip = false;

									//if the hit is on layer 22, swap control to the duplicate
                                    if (hit.collider.gameObject.layer == 22)
									{
										CharacterSwap();
										
										return;
									}

									//if the ray did not hit a tile, set it to not move this way
                                    if (hit.collider.gameObject.layer == 4)
                                    {
                                        skip = true;

                                    }


									//if there are two avatars on screen, make sure that one cannot be transported to the other
                                    if (Clone == true)
                                    {
                                        if (hit.collider.gameObject == GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
                                        {
                                            skip = true;

                                        }
                                    }
                                    if (skip == false)
                                    {
                                        // This local target leaves the field of the same name
                                        // untouched; Movement picks up the change through route.
                                        GameObject target = hit.collider.gameObject;

                                        // A hit on layer 13 is snapped to the nearest object
                                        // tagged Tile.
                                        if (hit.collider.gameObject.layer == 13)
                                        {
                                            target = FindClosestTile(hit.point);
                                        }

                                        if (target.gameObject != currentTile)
                                        {
											//if all the checks have been passed, the path the avatar is going to taken is created. there are 2 options:

                                            if (Clone == true && target.gameObject == GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
                                            {
                                                return;
                                            }

                                            // Objects tagged Player are never added to the route.
                                            if (target.gameObject.tag != "Player")
                                            {
												//not going backwards
                                                bool forwards = false;
												
                                                if (target.gameObject.GetComponent<Tiles>().fading == false)
                                                {

                                                    // Tapping a tile already in the route cuts the route
                                                    // back to end at it, so the avatar retraces; route
                                                    // [A,B,C,D] with a tap on B becomes [A,B] with
                                                    // currentTile B.
                                                    foreach (GameObject points in route)
                                                    {

                                                        if (points == target.gameObject)
                                                        {
                                                            forwards = true;
                                                            int index = route.IndexOf(points);

                                                            // With routePos at 1, as Movement keeps it, every
                                                            // index passes; only a routePos of 2 or more would
                                                            // exclude tiles behind the avatar.
                                                            if (index >= routePos - 1)
                                                            {
                                                                List<GameObject> TempRoute = new List<GameObject>();

                                                                int n = 0;
                                                                while (n < (index + 1))
                                                                {
                                                                    TempRoute.Add(route[n]);
                                                                    n++;
                                                                }

                                                                // Assigning route a new list does not change the
                                                                // list being enumerated, so the foreach finishes
                                                                // over the old one.
                                                                route = TempRoute;
                                                                currentTile = points;
                                                            }

                                                        }
                                                    }

                                                    // A new tile is appended only if MakeGrid reports it
                                                    // adjoins currentTile, so the route grows one
                                                    // neighbouring tile at a time.
                                                    if (forwards == false)
                                                    {
                                                        if (Grid.GetComponent<MakeGrid>().AdjoiningTile(currentTile, target.gameObject))
                                                        {
                                                            currentTile = target.gameObject;
                                                            route.Add(target.gameObject);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // Lifting the finger ends the gesture, so the next touch starts a
                                // fresh selection.
                                began = false;


                            }
                        }
                        


                    }
                }
            }
          
        }
    }

	//the following create a path one tile in the direction of the pressed button.
    public void MoveUp()
    {
        // Distance is measured in x and z only, so the half-unit height offset from Teleport does
        // not count.
        Vector2 characterPos2 = new Vector2(transform.position.x, transform.position.z);
        Vector2 tilePos2 = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

        // More than 0.1 units from the current tile means the avatar is still walking, so this
        // press just keeps it moving with the camera locked instead of queuing another step.
        if (Vector2.Distance(tilePos2, characterPos2) > 0.1f)
        {
            Camera.main.GetComponent<CameraToCharacter>().locked = true;
            Movement();
        }
        else
        {
            // Direction index 0 is passed to MakeGrid.ReturnTile; getting currentTile back means
            // there is no tile that way, and nothing changes.
            GameObject AdjoningTile = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile, 0);

            if (AdjoningTile == currentTile)
            {
                return;
            }

            // The neighbour becomes the new end of the route and the target, and Movement starts
            // walking there at once.
            currentTile = AdjoningTile;
            route.Add(currentTile);

            target = currentTile;

            Movement();
        }
    }

    /// <summary>
    /// Same as MoveUp but asks ReturnTile for direction 1.
    /// </summary>
    public void MoveDown()
    {
        Vector2 characterPos2 = new Vector2(transform.position.x, transform.position.z);
        Vector2 tilePos2 = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

        if (Vector2.Distance(tilePos2, characterPos2) > 0.1f)
        {
            Camera.main.GetComponent<CameraToCharacter>().locked = true;
            Movement();
        }
        else
        {
            GameObject AdjoningTile = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile, 1);

            if (AdjoningTile == currentTile)
            {
                return;
            }

            currentTile = AdjoningTile;
            route.Add(currentTile);

            target = currentTile;

            Movement();
        }
    }

    /// <summary>
    /// Same as MoveUp but asks ReturnTile for direction 2.
    /// </summary>
    public void MoveRight()
    {
        Vector2 characterPos2 = new Vector2(transform.position.x, transform.position.z);
        Vector2 tilePos2 = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

        if (Vector2.Distance(tilePos2, characterPos2) > 0.1f)
        {
            Camera.main.GetComponent<CameraToCharacter>().locked = true;
            Movement();
        }
        else
        {
            GameObject AdjoningTile = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile, 2);

            if (AdjoningTile == currentTile)
            {
                return;
            }

            currentTile = AdjoningTile;
            route.Add(currentTile);

            target = currentTile;

            Movement();
        }
    }

    /// <summary>
    /// Same as MoveUp but asks ReturnTile for direction 3.
    /// </summary>
    public void MoveLeft()
    {
        Vector2 characterPos2 = new Vector2(transform.position.x, transform.position.z);
        Vector2 tilePos2 = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

        if (Vector2.Distance(tilePos2, characterPos2) > 0.1f)
        {
            Camera.main.GetComponent<CameraToCharacter>().locked = true;
            Movement();
        }
        else
        {
            GameObject AdjoningTile = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile, 3);

            if (AdjoningTile == currentTile)
            {
                return;
            }

            currentTile = AdjoningTile;
            route.Add(currentTile);

            target = currentTile;

            Movement();
        }
    }

    //finds the tile closest to the given point
    GameObject FindClosestTile(Vector3 point)
    {
        // Linear search over every object tagged Tile, starting from a distance of 10000 and this
        // avatar; if no tile lies closer than that, this avatar's own GameObject is returned.
        float distance = 10000f;
        GameObject target = gameObject;
        foreach (GameObject Gos in GameObject.FindGameObjectsWithTag("Tile"))
        {
            float currentDistance;

            currentDistance = Vector3.Distance(point, Gos.transform.position);

            if(currentDistance < 0)
            {
                currentDistance *= -1;
            }

            if (currentDistance < distance)
            {
                target = Gos;
                distance = currentDistance;
            }

        }

        return target;
    }

	//switches control to the duplicate, plays its swap animation and moves the camera to it
    public void CharacterSwap()
    {
        CloneActive = true;
        GameObject.Find("Clone").GetComponent<CloneCharacter>().CloneActive = true;
        GameObject.Find("Clone").GetComponent<CloneAnimation>().Swap();

        Camera.main.GetComponent<CameraToCharacter>().target = GameObject.Find("Clone");
        // The 0.1 s timer keeps CameraToCharacter following the clone briefly even if it is
        // unlocked.
        Camera.main.GetComponent<CameraToCharacter>().timer = 0.1f;
        // SwapDelay clears inMenus on both avatars 0.2 s later, once the swap animation has
        // started.
        Invoke("SwapDelay", 0.2f);
    }

    void SwapDelay()
    {
        inMenus = false;
        GameObject.Find("Clone").GetComponent<CloneCharacter>().inMenus = false;
    }

    public void Teleport(GameObject detination, GameObject original)
    {
        // The tile the avatar last came from is refused, so a teleport cannot send it straight
        // back.
        if (detination != oneWayPort)
        {

            if (Clone == true)
            {
                // With a clone, a destination the clone is standing on is refused too, so the two
                // avatars never share a tile.
                if (detination != GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
                {
                    // Places the avatar half a unit above the destination, clears the route and
                    // points target and currentTile there.
                    transform.position = new Vector3(detination.transform.position.x, detination.transform.position.y + 0.5f, detination.transform.position.z);
                    route.Clear();
                    GameObject.Find("Character").GetComponent<SoundEvents>().PlayTeleport();
                    target = detination;
                    oneWayPort = original;
                    currentTile = detination;
                }
            }
            else
            {
                transform.position = new Vector3(detination.transform.position.x, detination.transform.position.y + 0.5f, detination.transform.position.z);
                route.Clear();
                GameObject.Find("Character").GetComponent<SoundEvents>().PlayTeleport();
                target = detination;
                oneWayPort = original;
                currentTile = detination;
            }
        }
    }

    //shifts the position of the avatar. the avatar is being moved in smaller increments, and is looping through its own route to ensure it doesn't stop mid-transition.
    void Movement()
    {
        if (currentTile == null || target == null)
        {
            return;
        }

        //make the avatar move towards the position of the current goal
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, 2 * Time.smoothDeltaTime);

        //if the avatar has completed its route create a new individual route to the new current tile. keep checking for new paths in gameover is true
        if (routePos == route.Count)
        {
            route.Clear();
            route.Add(currentTile);
            routePos = 1;

            target = currentTile;

            // With no adjoining tile left, WaitForTriggers checks again after 1 s before declaring
            // the avatar stuck; if there is one, stuck is cleared.
            if (GameObject.Find("Grid").GetComponent<MakeGrid>().NoAdjoiningTile(target))
            {
                Invoke("WaitForTriggers", 1f);
            }
            else
            {
                stuck = false;
            }
            
        }

        //loop through the current selection of tiles, pulling towards them one by one.
        if (routePos < route.Count)
        {
            
            // The waypoint at routePos becomes the target each frame, so edits to route take
            // effect straight away.
            target = route[routePos];

            
			Vector2 pos2 = new Vector2(transform.position.x, transform.position.z);

			Vector2 pos1 = new Vector2(route[routePos].transform.position.x, route[routePos].transform.position.z);

            // On reaching the waypoint, the tile behind collapses, becomes oneWayPort and is
            // removed, which shifts the next waypoint into routePos; route [A,B,C] becomes [B,C]
            // and the avatar heads for C.
            if (Vector2.Distance(pos1, pos2) < 0.1f)
            {
                if (route[0] == null)
                {
                    route[0] = GameObject.FindWithTag("Start");
                }

                route[0].GetComponent<Tiles>().Collapse();
                oneWayPort = route[0];

                route.RemoveAt(0);

                stepCounter++;
            }

        }
		

		//rotates to the way the character is travelling
		Vector3 heading = transform.position - lastPosition; 
		// No turning when the avatar has not moved since the last call.
		if (heading == Vector3.zero)
		{
			return;
		}
		
		Quaternion lookDirection = Quaternion.LookRotation(heading, Vector3.up); 
		lookDirection.x = 0; //for some reason even after I apply a LookRotation, x and z axes were not 0. 
		lookDirection.z = 0;
		
		// Blends toward the new heading at 10 times deltaTime per frame, so turns ease in rather
		// than snap.
		transform.rotation = Quaternion.Lerp(transform.rotation, lookDirection, Time.deltaTime * 10.0f);
		lastPosition = transform.position;


    }

    /// <summary>
    /// Runs 1 s after Movement found no adjoining tile; it rechecks so that a tile appearing in the
    /// meantime cancels the loss.
    /// </summary>
    void WaitForTriggers()
    {
        if (GameObject.Find("Grid").GetComponent<MakeGrid>().NoAdjoiningTile(target))
        {
            if (Clone == true)
            {
                // A current tile with Tiletype 4 never counts as stuck.
                if (currentTile.GetComponent<Tiles>().Tiletype != 4)
                {
                    if (stuck == false)
                    {
                        // With two avatars, the loss plays only when the clone is already stuck;
                        // otherwise this avatar is just marked stuck.
                        if (GameObject.Find("Clone").GetComponent<CloneCharacter>().stuck == true)
                        {
                            GameObject.Find("Clone").GetComponent<CloneAnimation>().Lose();
                            GetComponent<CharacterAnimation>().Lose();
                            GetComponent<SoundEvents>().PlayLose();

                        }

                        stuck = true;

                    }


                }
            }
            else
            {
                if (currentTile.GetComponent<Tiles>().Tiletype != 4)
                {
                    if (stuck == false)
                    {

                        // Without a clone, the first time the avatar is stuck it plays the loss
                        // sound and animation once.
                        stuck = true;
                        GetComponent<SoundEvents>().PlayLose();
                        GetComponent<CharacterAnimation>().Lose();
                    }

                }

            }
        }
    }

    /// <summary>
    /// Makes the given tile the whole route with routePos 1, so Movement walks to it and then
    /// treats the route as finished.
    /// </summary>
    public void Stop(GameObject Button)
    {
        

        route.Clear();
        route.Add(Button);
        routePos = 1;
        currentTile = Button;
    }

    public void RestartLevel()
    {
        // Resets the countdowns so buttons and touch steering stay off for the first seconds after
        // the restart, as in Start.
        buttonMovement = 2;
        buttonPressed = 2;

        stuck = true;
        Stop(currentTile);
        
        GetComponent<CharacterAnimation>().lost = false;
        
        if(Clone == true)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().Stop(GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile);
            GameObject.Find("Clone").GetComponent<CloneCharacter>().stuck = true;
            GameObject.Find("Clone").GetComponent<CloneAnimation>().lost = false;
        }


        

        // The grid is destroyed first, and Loader.Load runs 0.2 s later through WaitforDestroy.
        GameObject.Find("Grid").GetComponent<MakeGrid>().DestroyAll();
        Invoke("WaitforDestroy", 0.2f);

    }

    void WaitforDestroy()
    {
        GameObject.Find("Grid").GetComponent<Loader>().Load();
    }

    public void NextLevel()
    {
        buttonMovement = 2;
        buttonPressed = 2;

        stuck = false;
        GetComponent<CharacterAnimation>().lost = false;

        if (Clone == true)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().stuck = false;
            GameObject.Find("Clone").GetComponent<CloneAnimation>().lost = false;
        }


        GameObject.Find("Grid").GetComponent<MakeGrid>().DestroyAll();

        route.Clear();
        routePos = 0;

        // Moves the saved level index "leveltoload" up by one before the reload reads it.
        PlayerPrefs.SetInt("leveltoload", PlayerPrefs.GetInt("leveltoload") + 1);

        Invoke("WaitforDestroy", 0.1f);

    }

    public void BackLevel()
    {
        stuck = false;
        GetComponent<CharacterAnimation>().lost = false;

        if (Clone == true)
        {
            GameObject.Find("Clone").GetComponent<CloneCharacter>().stuck = false;
            GameObject.Find("Clone").GetComponent<CloneAnimation>().lost = false;
        }


        GameObject.Find("Grid").GetComponent<MakeGrid>().DestroyAll();
        route.Clear();

        routePos = 0;

        // Moves the saved level index "leveltoload" down by one before the reload 0.1 s later.
        PlayerPrefs.SetInt("leveltoload", PlayerPrefs.GetInt("leveltoload") - 1);

        Invoke("WaitforDestroy", 0.1f);

    }

}
