/*
 * Walks a character or clone across a tile grid along route. Dragging a finger over tiles, or
 * pressing the four Move buttons, appends neighbouring tiles. Movement steps the transform toward
 * the next tile and collapses each tile it leaves. Update also handles two-finger zoom, panning by
 * multi-tap or when cameracontrol is set, and locking of the CameraToCharacter camera. Clone and
 * CloneActive decide whether this object reads input or only finishes its walk. CharacterSwap
 * hands control back to the object named Character. Teleport and Stop reset the route from
 * outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloneCharacter : MonoBehaviour {
	public bool noTouch;
	public GameObject Grid;
	public GameObject currentTile;
	public GameObject oneWayPort;
	public GameObject Line;
	
	public bool Clone;
	public bool CloneActive;
	
	private bool began;
	private bool zoom;
	private bool skip;
	
	public bool stuck;
	
	public GameObject target;
	/// <summary>
	/// route[0] is the tile being left and later entries are still to walk. After its initial 0,
	/// the shown code only ever sets routePos to 1, so route[routePos] is the next tile. Example:
	/// with [a,b,c] the character walks to b, then a is collapsed and removed, leaving [b,c].
	/// </summary>
	public List<GameObject> route = new List<GameObject>();
	public int routePos;
	
	public bool inMenus;
	
	public bool StartAni;
	
	private float resetTimer;
	public Vector3 lastPosition;
	
	public float stepCounter;
	public float buttonPressed;
	public bool cameracontrol;
	
	// Use this for initialization
	void Start () {
		stuck = false;
		routePos = 0;
		lastPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	    
		   // buttonPressed counts down by frame time with no floor. Above -1, touch path drawing
		   // is skipped and only Movement runs. Above -0.5, the camera stays locked during a
		   // touch.
		   buttonPressed -= Time.deltaTime;
		   // A missing tile or target falls back to the object tagged CloneStart.
		   if (target == null || currentTile == null)
		   {
		   currentTile = GameObject.FindWithTag("CloneStart");
		   target = GameObject.FindWithTag("CloneStart");
		   }
		
		   // inMenus halts everything, including walking an unfinished route.
		   if(inMenus)
		   {
		   return;
		   }
		   // While the start clip plays, the object keeps walking and reads no input.
		   if (StartAni)
		   {
		     Movement();
			 return;
		   }
		
		   // An inactive clone only finishes its route. An active clone falls through to input
		   // handling.
		   if (Clone)
		   {
		     if(CloneActive)
		     {
		     }
		     else
		     {
		       Movement();
			   return;
		     }
		   }
		   
		   
		   if (!began)
		   {
		     if (target != null)
		     {
			     Movement();
		     } 
			 else
			 {
			     currentTile = GameObject.FindWithTag("CloneStart");
				 target = GameObject.FindWithTag("CloneStart");
				 
		     }
		   }
		    
			// While route tiles remain, the camera is locked. During a touch it unlocks once
			// buttonPressed reaches -0.5 or below, and it unlocks when the route is done.
			if(CloneActive)
			{
			   if(routePos < route.Count)
			   {
			       if(began)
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
		   
		   if (Input.touchCount == 2)
		   {
		   zoom = true;
		   }
		   else
		   {
		   zoom = false;
		   }
		   
		   // Pinching in grows the orthographic size. Example: fingers 300 px apart last frame and
		   // 280 px now give a difference of 20, so the size rises by 1.5 before being clamped to
		   // 1..10.
		   if (zoom)
		   {
		   
		      Movement();   
			   Touch touchZero = Input.GetTouch(0);
		        Touch touchOne = Input.GetTouch(1);
		 
		        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
		         
		        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
		 
		        // Find the difference in the distances between each frame.
		        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
		                     
		 
		            // Change the orthographic size based on the change in distance between the touches.
		            Camera.main.orthographicSize += deltaMagnitudeDiff * 0.075f;
		 
		            // Keep the orthographic size between 1 and 10.
		            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 1f);
					Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, 10);
		   }
		   else
		   {
		      if (buttonPressed > -1f)
			  {
			    Movement();
				}
		      else{
				// began follows a one-finger touch and is cleared when no finger is down. Three or
				// more touches leave it unchanged.
				if (Input.touchCount == 1)
				{
				 began = true;
				
				}
				else if (Input.touchCount == 0)
				{
				 began = false;
				}
				
				if(began)
				{
				resetTimer = resetTimer + Time.deltaTime;
				// A multi-tap or cameracontrol turns the drag into camera panning instead of path
				// drawing.
				if(Input.GetTouch(0).tapCount > 1 || cameracontrol)
				{
				Movement();
				if (Input.GetTouch(0).phase != TouchPhase.Ended)
				{
				Vector2 delta = Input.GetTouch(0).deltaPosition;
				// The screen drag is mapped onto the diagonal ground axes. Example: a rightward
				// drag of 60 px moves the camera by (-1, 0, 1).
				Camera.main.transform.position = Camera.main.transform.position + new Vector3 (-delta.y - delta.x/2, 0, -delta.y + delta.x/2)/30;
				}
				else
				{
				   // resetTimer adds up the frame time of the whole touch. A release within 0.1 s
				   // snaps the camera onto the character, and a longer one just ends the pan.
				   if (resetTimer < 0.1f)
				   {
				     Camera.main.transform.position = transform.position;
					 resetTimer = 0;
				   }
				   else
				   {
				     began = false;
					 resetTimer = 0;
				   }
				}
				}
				else{
				if (Input.GetTouch(0).phase != TouchPhase.Ended) {
				   
				   // noTouch blocks tile selection only; the panning branch above still runs.
				   if(noTouch)
				   {
				      return;
				   }
				
				    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					
					RaycastHit hit; 
					// Hits are taken only from layers 10 to 14 and 17 to 21 within 1000 units. A
					// layer 17 hit swaps control back to Character.
					if (Physics.Raycast (ray, out hit, 1000, (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 17) | (1 << 18) | (1 << 19) | (1 << 20) | (1 << 21))) {
					
							if(hit.collider.gameObject.layer == 17)
							{
							  CharacterSwap();
							  return;
							}

							// A clone ignores a touch on the tile Character stands on.
							if(Clone)
							{
							  if(hit.collider.gameObject == GameObject.Find("Character").GetComponent<Character>().currentTile)
							  {
							    skip = true;
							  }
							  else
							  {
							  skip = false;
							  }
							}
							else
							{
							  skip = false;
							}
							if(!skip)
							{

					        GameObject hitTile = hit.collider.gameObject;
							// A layer 13 hit is replaced by the nearest object tagged Tile.
							if (hit.collider.gameObject.layer == 13)
							{
							  hitTile = FindClosestTile(hit.point);
							  
							}
							if (hitTile.gameObject != currentTile)
					        {
							

							    if ((Clone) && (hitTile.gameObject == GameObject.Find("Character").GetComponent<Character>().currentTile))
							    {
							      return;
							    }

							
							    if (hitTile.gameObject.tag != "Player")
							    {
								    bool append = false;
								    // A fading tile can neither be appended nor cut back to.
								    if (!hitTile.gameObject.GetComponent<Tiles>().fading)
								    {
								    // Touching a tile already in route cuts the route after it and
								    // makes it currentTile. Example: [a,b,c,d] with a touch on b
								    // leaves [a,b]. With routePos 1 the index test accepts every
								    // position, including 0.
								    foreach (GameObject tile in route)
								    {
								        if (tile == hitTile.gameObject)
								        {
								            append = true;
								            int id = route.IndexOf(tile);
								            if (id >= routePos - 1)
								            {
								            List<GameObject> newroute = new List<GameObject>();
								            for(int i = 0; i<id+1; i++)
								            {
								              newroute.Add(route[i]);
								            }
								            route = newroute;
								            currentTile = tile;
								            }
								        
							            }
							        }
							        // Otherwise the tile is added only if MakeGrid says it adjoins
							        // the most recently added tile. A drag therefore grows the
							        // path one neighbour at a time.
							        if (!append)
							        {
							        if (Grid.GetComponent<MakeGrid>().AdjoiningTile(currentTile, hitTile.gameObject))
							        	{
								            currentTile = hitTile.gameObject;
								            route.Add(hitTile.gameObject);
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
				began = false;
				}
				}
				}
		      }
		   }
	}
	
	/// <summary>
	/// Scans all Tile-tagged objects for the one nearest the point. It returns this object when
	/// none lies within 10000 units.
	/// </summary>
	GameObject FindClosestTile(Vector3 point)
	{
   float closestDist = 10000f;
   GameObject closestCamp = this.gameObject;
   GameObject[] Campsites = GameObject.FindGameObjectsWithTag("Tile");
 
         // Loop makes sure nothing is closer than closestCamp (before you even get there)
   foreach(GameObject go in Campsites)
   {
      float dist = Vector3.Distance(point, go.transform.position); // get distance between the two
      if (dist < 0)
      dist *= -1;
      if(dist < closestDist)
      {
         // if this campsite is closer than the last one, assign it as closestCamp, then assign the new shortest distance as closestDist
         closestCamp = go;
         closestDist = dist;
      } // END OF IF
   } // END OF FOREACH LOOP

   return closestCamp;
	}
	
	/// <summary>
	/// Clears CloneActive here and on Character, plays Character's Swap clip and points the camera
	/// at Character. SwapDelay then clears inMenus on both after 0.2 s.
	/// </summary>
	public void CharacterSwap()
	{
	     CloneActive = false;
		 GameObject.Find("Character").GetComponent<Character>().CloneActive = false;
		 GameObject.Find("Character").GetComponent<CharacterAnimation>().Swap();
		 
		 Camera.main.GetComponent<CameraToCharacter>().target = GameObject.Find("Character");
		 Camera.main.GetComponent<CameraToCharacter>().timer = 0.1f;
		 Invoke("SwapDelay",0.2f);
		 
	}
	
	void SwapDelay()
	{
	   inMenus = false;
       GameObject.Find("Character").GetComponent<Character>().inMenus = false;
	}
	
	//Button Methods
	public void MoveUp()
	{
		// A press is ignored while the character is more than 0.1 units from currentTile on the
		// ground plane; that call just locks the camera and keeps moving. Otherwise ReturnTile
		// picks the neighbour for direction 0 here, or 1, 2 and 3 in MoveDown, MoveRight and
		// MoveLeft. A result equal to currentTile means no step.
		Vector2 start = new Vector2 (transform.position.x,transform.position.z);
	    Vector2 end = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

		
		//If player is not at a tile then just carrying on to the tile travelling too
		if (Vector2.Distance(end, start) > 0.1f)
		{
		  Camera.main.GetComponent<CameraToCharacter>().locked = true;
		  Movement();
		  return;
		}

		
		GameObject result = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile,0);
		if (result == currentTile)
		{
		  return;
		}
		currentTile = result;
		route.Add(currentTile);
		target = currentTile;
		Movement();
	}
	
	public void MoveDown()
	{
		Vector2 start = new Vector2 (transform.position.x,transform.position.z);
	    Vector2 end = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

		
		if (Vector2.Distance(end, start) > 0.1f)
		{
		  Camera.main.GetComponent<CameraToCharacter>().locked = true;
		  Movement();
		  return;
		}

		GameObject result = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile,1);
		if (result == currentTile)
		{
		  return;
		}
		currentTile = result;
		route.Add(currentTile);
		target = currentTile;
		Movement();
	}
	
	public void MoveRight()
	{
		Vector2 start = new Vector2 (transform.position.x,transform.position.z);
	    Vector2 end = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

		
		if (Vector2.Distance(end, start) > 0.1f)
		{
		  Camera.main.GetComponent<CameraToCharacter>().locked = true;
		  Movement();
		  return;
		}

		
		GameObject result = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile,2);
		if (result == currentTile)
		{
		  return;
		}
		currentTile = result;
		route.Add(currentTile);
		target = currentTile;
		Movement();
	}
	
	public void MoveLeft()
	{
		Vector2 start = new Vector2 (transform.position.x,transform.position.z);
	    Vector2 end = new Vector2(currentTile.transform.position.x, currentTile.transform.position.z);

		
		if (Vector2.Distance(end, start) > 0.1f)
		{
		  Camera.main.GetComponent<CameraToCharacter>().locked = true;
		  Movement();
		  return;
		}

		
		GameObject result = Grid.GetComponent<MakeGrid>().ReturnTile(currentTile,3);
		if (result == currentTile)
		{
		  return;
		}
		currentTile = result;
		route.Add(currentTile);
		target = currentTile;
		Movement();
	}
	
	// For Movement during Gameplay
	void Movement()
	{
	   if(currentTile == null || target == null)
	   {
	     return;
	   }
	  
	   // Moves at 2 units per second of smoothed frame time.
	   transform.position = Vector3.MoveTowards (transform.position,target.transform.position, 2f*Time.smoothDeltaTime);
	   
	   // Once every route tile has been walked, the route is rebuilt as [currentTile] with
	   // routePos 1. stuck then records whether the object named Grid finds no neighbour for that
	   // tile.
	   if(routePos == route.Count)
	   {
	     route.Clear();
		 route.Add(currentTile);
		 routePos = 1;
		 target = currentTile;
		 
		 if(GameObject.Find("Grid").GetComponent<MakeGrid>().NoAdjoiningTile(target))
		 {
		  stuck = true;
		 }
		 else
		 {
		  stuck = false;
		 }
	   }
	   
	   if (routePos < route.Count)
	   {
	   target = route[routePos];
	      Vector2 start = new Vector2 (transform.position.x,transform.position.z);
 	     Vector2 end = new Vector2(route[routePos].transform.position.x, route[routePos].transform.position.z);

		
		  // Within 0.1 units of the next tile, the tile being left (or currentTile if that entry
		  // is null) collapses and becomes oneWayPort. It is then removed, shifting the next tile
		  // into route[0], and stepCounter counts each such step.
		  if (Vector2.Distance(end, start) < 0.1f)
		  {
		      if(route[0] == null)
			  {
			    route[0] = currentTile;
			  }
		      route[0].GetComponent<Tiles>().Collapse();
			  
			  
			  oneWayPort = route[0];
			  route.RemoveAt(0);
			  
			  
			  stepCounter += 1;
		  }
	   }	
	
	   // The character faces its frame movement, keeping only the quaternion's y and w parts, and
	   // turns gradually at ten times frame time. It does not turn while standing still.
	   Vector3 rotation = transform.position - lastPosition;
	   if (rotation == Vector3.zero)
	  {
	  return;
	  }
	  Quaternion newRotation = Quaternion.LookRotation(rotation,Vector3.up);
	  newRotation.x = 0f;
	  newRotation.z = 0f;
	  transform.rotation = Quaternion.Lerp(transform.rotation,newRotation, Time.deltaTime*10f);
	   lastPosition = transform.position;
	}

	
	//Used for Teleportation
	public void Teleport(GameObject detination, GameObject original)
	{
	   // A teleport to oneWayPort, the tile last left or the port last arrived from, is ignored. A
	   // clone also ignores one onto Character's tile. The object lands 0.5 units above the
	   // destination.
	   if (detination != oneWayPort)
	   {
	  if(Clone)
	  {
	  if(detination != GameObject.Find("Character").GetComponent<Character>().currentTile)
	  {
	  transform.position = new Vector3 (detination.transform.position.x,detination.transform.position.y+0.5f,detination.transform.position.z);
	       // One way Ports
		   route.Clear();
		   GameObject.Find("Character").GetComponent<SoundEvents>().PlayTeleport();
		   target = detination;
		   oneWayPort = original;
		   currentTile = detination;
	  }	 
	  }
	  else
	  {
	        transform.position = new Vector3 (detination.transform.position.x,detination.transform.position.y+0.5f,detination.transform.position.z);
		   route.Clear();
		   GameObject.Find("Character").GetComponent<SoundEvents>().PlayTeleport();
		   target = detination;
	       // One way Ports
		   oneWayPort = original;
		   currentTile = detination;
	  }
	   }
	
	}
	
	/// <summary>
	/// The next Movement call finds routePos equal to the count. It then rebuilds the route around
	/// Button and targets it, so the character ends on that tile.
	/// </summary>
	public void Stop(GameObject Button)
	{
	     route.Clear();
		 route.Add(Button);
		 routePos = 1;
		 currentTile = Button;
	}
}
