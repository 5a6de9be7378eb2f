/*
 * Builds a level as a grid of tile GameObjects from a flat integer layout, keeps them in the 2D
 * grid array and in allTiles, and answers movement and adjacency queries against that array.
 * GenerateGrid must run first. It fills grid, cellsx and cellsy, and names each tile by its
 * 1-based layout position so the Set* and GenerateCollectables methods can find tiles with
 * GameObject.Find. It also sets cloneactive, which SetPlayer reads to decide whether to place the
 * clone. ReturnTile, AdjoiningTile and NoAdjoiningTile locate the given tile by scanning grid,
 * then inspect its four orthogonal neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MakeGrid : MonoBehaviour 
{
	public GameObject Plane;
	public GameObject TilePrefab;
	public GameObject ButtonPrefab;
	public GameObject TeleportPrefab;
	public GameObject CollectablePrefab;

	/// <summary>
	/// SetPlayer enables, places and disables the clone through this reference; GameObject.Find
	/// only returns active objects, so an inactive clone is reachable only here.
	/// </summary>
	public GameObject clone;

	public int cellsx = 0;
	public int cellsy = 0;

	/// <summary>
	/// Indexed [x, y - 1] for GenerateGrid's 1-based row y, so second index 0 is the row at the
	/// plane's min z.
	/// </summary>
	public GameObject[,] grid;

	/// <summary>
	/// Index into layout of the next tile code; it starts at 2 to skip the two size entries, and
	/// number - 1 becomes the tile's name.
	/// </summary>
	private int number;

	public List<GameObject> allTiles = new List<GameObject>();

	public GameObject TileTemplate;

	public bool cloneactive;

	void Awake()
	{
		allTiles.Clear ();
	}

	void Start() 
	{
		cloneactive = false;
	}
	
	void Update () 
	{
		
	}

	/// <summary>
	/// Destroys the previous level, then reads one code per cell from layout[2] onward, filling
	/// rows from y = cellsy down to 1 and each row left to right. Example: a 3x2 layout [3, 2, a,
	/// b, c, d, e, f] puts a at grid[0, 1] named "1" and d at grid[0, 0] named "4".
	/// </summary>
	public void GenerateGrid(List<int> layout)
	{
		DestroyAll ();

		allTiles.Clear ();

		cloneactive = false;

		// layout must hold at least 2 + cellsx * cellsy values or reading a code throws; a size of
		// zero creates no tiles.
		cellsx = layout [0];
		cellsy = layout [1];

		//figure out positions
		float xpos = Plane.GetComponent<Renderer>().bounds.min.x + TileTemplate.GetComponentInChildren<SkinnedMeshRenderer>().bounds.size.x;
		float zpos = Plane.GetComponent<Renderer>().bounds.min.z - TileTemplate.GetComponentInChildren<SkinnedMeshRenderer>().bounds.size.x;

		grid = new GameObject[cellsx, cellsy];

		//layout [0] is x cells, layout [1] is y cells

		number = 2;

		for (int y = cellsy; y > 0; y--) 
		{
			for (int x = 0; x < cellsx; x++) 
			{
				//determine directions

				Quaternion direction;

				// Rotation follows the parity of x and the 1-based y: even/even faces 0 degrees,
				// even x with odd y 270, odd x with even y 90, odd/odd 180.
				if (x % 2 == 0) 
				{
					if (y % 2 == 0) 
					{
						direction = Quaternion.Euler (new Vector3 (0, 0, 0));	
					} else 
					{
						direction = Quaternion.Euler (new Vector3 (0, 270, 0));	
					}
				} else 
				{
					if (y % 2 == 0) 
					{
						direction = Quaternion.Euler (new Vector3 (0, 90, 0));	
					} else 
					{
						direction = Quaternion.Euler (new Vector3 (0, 180, 0));	
					}
				}


				//instantiate object
				GameObject new_obj;
				// Codes 2 to 9 pick a tile setup, with code 8 using ButtonPrefab and code 7 also
				// flagging a clone level; any other value, including 0 and 1, gives a Single tile.
				// Each prefab needs a Tiles component, and the Instantiate rotation is replaced
				// below by direction.
				if (layout [number] == 2) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().TwoHits ();
				} 
				else if (layout [number] == 3) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Infintie ();
				}
				else if (layout [number] == 4) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Starter ();
				}
				else if (layout [number] == 5) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Finish ();
				}
				else if (layout [number] == 6) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Destroyed ();
					allTiles.Remove (gameObject);	//in need else they will mess up the glow target if it destroys a target tile
				}
				else if (layout [number] == 7) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().CloneStarter ();

					cloneactive = true;
				}
				else if (layout [number] == 8) 
				{
					new_obj = Instantiate(ButtonPrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Button (1);
				}
				else if (layout [number] == 9) 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Teleport (1);
				}
				else 
				{
					new_obj = Instantiate(TilePrefab, new Vector3(0,0,0), new Quaternion(0, 90, 0, 0)); 
					new_obj.GetComponent<Tiles> ().Single ();
				}


				//move to position
				new_obj.transform.position = new Vector3 (xpos + (x * TileTemplate.GetComponentInChildren<SkinnedMeshRenderer> ().bounds.size.x), 0, zpos + (y * TileTemplate.GetComponentInChildren<SkinnedMeshRenderer> ().bounds.size.x));

				//change direction
				new_obj.transform.rotation = direction;

				//add a name
				new_obj.name = (number - 1).ToString();


				//add to collection
				grid [x, y - 1] = new_obj;

				//add to list of all tiles
				allTiles.Add (new_obj);

				// When both loops finish, number equals 2 + cellsx * cellsy.
				number++;

			}
		}
	}

	/// <summary>
	/// Resets per-level state for the object named "Character" and, when cloneactive is set, for
	/// the clone, then moves the camera to the player and clears the GUI's collectable count and
	/// complete flag. It needs an object tagged "Start", and one tagged "CloneStart" in clone
	/// levels; FindWithTag returns null otherwise and the position reads throw.
	/// </summary>
	public void SetPlayer()
	{
		Camera.main.GetComponent<GameGUI> ().collectables = 0;

		GameObject player = GameObject.Find ("Character");
		GameObject start = GameObject.FindWithTag ("Start");

		player.GetComponent<Character> ().currentTile = start;
		player.GetComponent<Character> ().target = start;
		player.GetComponent<CharacterAnimation> ().Starting ();
		player.GetComponent<CharacterAnimation> ().lost = false;
		// Height is forced to 0, and lastPosition is copied only after the move so it matches the
		// start tile.
		player.transform.position = new Vector3 (start.transform.position.x, 0, start.transform.position.z);
		player.GetComponent<Character> ().lastPosition = player.transform.position;
		player.GetComponent<Character> ().stuck = false;
		player.GetComponent<Character> ().Clone = false;

		if (cloneactive) 
		{
			clone.SetActive (true);
							
			start = GameObject.FindWithTag ("CloneStart");

			clone.GetComponent<CloneCharacter> ().currentTile = start;
			clone.GetComponent<CloneCharacter> ().target = start;
			clone.GetComponent<CloneAnimation> ().Starting ();
			clone.GetComponent<CloneAnimation> ().lost = false;
			clone.transform.position = new Vector3 (start.transform.position.x, 0, start.transform.position.z);
			clone.GetComponent<CloneCharacter> ().lastPosition = clone.transform.position;
			clone.GetComponent<CloneCharacter> ().stuck = false;

			// ReturnTile reads this flag before blocking moves onto the other body's tile.
			player.GetComponent<Character> ().Clone = true;
		} 
		else if(GameObject.Find("Clone"))//in case they were still activated
		{
			// Because Find skips inactive objects, this branch runs only when a clone is still
			// active from an earlier level; otherwise the last branch just clears the flag.
			clone.SetActive (false);
			player.GetComponent<Character> ().Clone = false;
		}
		else 
		{
			player.GetComponent<Character> ().Clone = false;
		}

		Camera.main.transform.position = player.transform.position;
		Camera.main.GetComponent<GameGUI> ().TurnOff ();

		Camera.main.GetComponent<GameGUI> ().complete = false;
	}

	/// <summary>
	/// Spawns one collectable 0.025 above each tile whose name equals the entry, the 1-based
	/// position GenerateGrid gave it; an entry with no matching active object makes Find return
	/// null and the position read throw.
	/// </summary>
	public void GenerateCollectables(List<int> pickups)
	{
		for(int i = 0; i < pickups.Count(); i++)
		{
			GameObject temp = GameObject.Find (pickups [i].ToString ());

			Instantiate (CollectablePrefab, new Vector3 (temp.transform.position.x, 0.025f, temp.transform.position.z), Quaternion.identity);
		}
	}

	/// <summary>
	/// targets and values are paired by index, so values must be at least as long as targets; each
	/// target number names a tile from GenerateGrid.
	/// </summary>
	public void SetButtons(List<int> targets, List<int> values)
	{
		for(int i = 0; i < targets.Count(); i++)
		{
			GameObject.Find (targets[i].ToString()).GetComponent<Tiles>().Button (values[i]);	//targets are based on name, values are the one you want to glow
		}
	}

	/// <summary>
	/// Same name lookup and pairing as SetButtons, passing each value to ButtonTarget.
	/// </summary>
	public void SetButtonTargets(List<int> targets, List<int> values)
	{		
		for(int i = 0; i < targets.Count(); i++)
		{
			GameObject.Find (targets[i].ToString()).GetComponent<Tiles>().ButtonTarget (values[i]);
		}
	}

	public void SetGlow(List<int> targets)
	{		
		for(int i = 0; i < targets.Count(); i++)
		{
			GameObject.Find (targets[i].ToString()).GetComponent<Tiles>().ButtonGlow ();
		}
	}

	/// <summary>
	/// Calls Teleport again on each named tile with its paired value, after the 1 that code 9
	/// passed in GenerateGrid.
	/// </summary>
	public void SetTeleportTargets(List<int> targets, List<int> values)
	{		
		for(int i = 0; i < targets.Count(); i++)
		{
			GameObject.Find (targets[i].ToString()).GetComponent<Tiles>().Teleport (values[i]);
		}
	}

	public void SetFadedTargets(List<int> targets)
	{		
		for(int i = 0; i < targets.Count(); i++)
		{
			GameObject.Find (targets[i].ToString()).GetComponent<Tiles>().Swap ();
		}
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so old tiles and collectables can
	/// still be found by name or tag for the rest of the frame in which this runs.
	/// </summary>
	public void DestroyAll()
	{
		//destroy all existing tiles and start again
		foreach (GameObject tile in allTiles) 
		{
			Destroy (tile);	
		}

		GameObject[] collects = GameObject.FindGameObjectsWithTag ("Collectable");

		foreach (GameObject item in collects) 
		{
			Destroy (item);
		}
	}

	/// <summary>
	/// Returns the neighbour of current in direction 0 (y + 1), 1 (y - 1), 2 (x + 1) or 3 (x - 1).
	/// It returns current itself when the move is blocked by the grid edge, an empty cell, a fading
	/// tile, or, while Character.Clone is set, the tile the other body stands on. Any other
	/// direction also returns current.
	/// </summary>
	public GameObject ReturnTile(GameObject current, int direction)
	{
		int x = 0;
		int y = 0;

		for(int i = 0; i < cellsx; i++)
		{
			for(int j = 0; j < cellsy; j++)
			{
				if(grid[i,j] == current)
				{
					x = i;
					y = j;
					// This break leaves only the inner loop. If current is not in grid, x and y
					// stay 0 and the neighbours of cell (0, 0) are used.
					break;
				}
			}
		}

		if(direction == 0)
		{		
			//check for edge

			if(y == grid.GetLength(1) - 1)
			{
				return current;
			}

			if(grid[x, y + 1] == null)
			{
				return current;
			}

			if(grid[x, y + 1].GetComponent<Tiles>().fading == true)
			{
				return current;
			}

			// With CloneActive true, the blocked cell is Character's currentTile; otherwise it is
			// the currentTile of the object named Clone, which must then exist.
			if(GameObject.Find("Character").GetComponent<Character>().Clone == true)
			{
				if(GameObject.Find("Character").GetComponent<Character>().CloneActive == true)
				{ 
					//going into clone when controlling character
					if(grid[x, y + 1].gameObject == GameObject.Find("Character").GetComponent<Character>().currentTile)
					{
						return current;
					}	
				}
				else
				{
					//going into character when controlling clone
					if(grid[x, y + 1].gameObject == GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
					{
						return current;
					}	
				}
			}

			return grid [x, y + 1];
		}
		else if(direction == 1)
		{
			//check for edge
			if(y == 0)
			{
				return current;
			}

			//if null
			if(grid[x, y-1] == null)
			{
				return current;
			}	

			if(grid[x, y - 1].GetComponent<Tiles>().fading == true)
			{
				return current;
			}

			if(GameObject.Find("Character").GetComponent<Character>().Clone == true)
			{
				if(GameObject.Find("Character").GetComponent<Character>().CloneActive == true)
				{ 
					//going into clone when controlling character
					if(grid[x, y - 1].gameObject == GameObject.Find("Character").GetComponent<Character>().currentTile)
					{
						return current;
					}	
				}
				else
				{
					//going into character when controlling clone
					if(grid[x, y - 1].gameObject == GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
					{
						return current;
					}	
				}
			}

			return grid [x, y - 1];
		}
		else if(direction == 2)
		{
			//check for edge
			if(x == grid.GetLength(0) - 1)
			{
				return current;
			}

			if(grid[x + 1, y] == null)
			{
				return current;
			}

			if(grid[x + 1, y].GetComponent<Tiles>().fading == true)
			{
				return current;
			}

			if(GameObject.Find("Character").GetComponent<Character>().Clone == true)
			{
				if(GameObject.Find("Character").GetComponent<Character>().CloneActive == true)
				{ 
					//going into clone when controlling character
					if(grid[x + 1, y].gameObject == GameObject.Find("Character").GetComponent<Character>().currentTile)
					{
						return current;
					}	
				}
				else
				{
					//going into character when controlling clone
					if(grid[x + 1, y].gameObject == GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
					{
						return current;
					}	
				}
			}

			return grid [x+1, y];
		}
		else if(direction == 3)
		{
			if(x == 0)
			{
				return current;
			}

			//if null
			if(grid[x - 1, y] == null)
			{
				return current;
			}	

			if(grid[x - 1, y].GetComponent<Tiles>().fading == true)
			{
				return current;
			}

			if(GameObject.Find("Character").GetComponent<Character>().Clone == true)
			{
				if(GameObject.Find("Character").GetComponent<Character>().CloneActive == true)
				{ 
					//going into clone when controlling character
					if(grid[x - 1, y].gameObject == GameObject.Find("Character").GetComponent<Character>().currentTile)
					{
						return current;
					}	
				}
				else
				{
					//going into character when controlling clone
					if(grid[x - 1, y].gameObject == GameObject.Find("Clone").GetComponent<CloneCharacter>().currentTile)
					{
						return current;
					}	
				}
			}

			return grid [x - 1, y];
		}
		else
		{
			return current;
		}
	}

	/// <summary>
	/// True only when target is one of the four in-bounds orthogonal neighbours of current; the
	/// same cell, a diagonal or anything farther gives false. A null target matches any in-bounds
	/// empty neighbour cell.
	/// </summary>
	public bool AdjoiningTile(GameObject current, GameObject target)
	{
		int x = 0;
		int y = 0;

		for(int i = 0; i < cellsx; i++)
		{
			for(int j = 0; j < cellsy; j++)
			{
				if(grid[i,j] == current)
				{
					x = i;
					y = j;
					break;
				}
			}
		}

		if(grid[x,y] == target)
		{
			return false;
		}

		if(x < cellsx - 1 && grid[x+1,y] == target)
		{
			return true;
		}

		if(x > 0 && grid[x-1,y] == target)
		{
			return true;
		}

		if(y < cellsy - 1 && grid[x,y+1] == target)
		{
			return true;
		}

		if(y > 0 && grid[x,y-1] == target)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// True when every in-bounds orthogonal neighbour is empty or fading; for example, a corner
	/// tile whose two neighbours both fade returns true.
	/// </summary>
	public bool NoAdjoiningTile(GameObject current)
	{
		int x = 0;
		int y = 0;

		for(int i = 0; i < cellsx; i++)
		{
			for(int j = 0; j < cellsy; j++)
			{
				if(grid[i,j] == current)
				{
					x = i;
					y = j;
					break;
				}
			}
		}

		//top
		if(x < cellsx - 1 && grid[x+1,y] != null && x < cellsx - 1 && grid[x+1,y].GetComponent<Tiles>().fading == false)
		{
			return false;
		}
		//bottom
		if(x > 0 && grid[x-1,y] != null && x > 0 && grid[x-1,y].GetComponent<Tiles>().fading == false)
		{
			return false;
		}
		//right
		if(y < cellsy - 1 && grid[x,y+1] != null && y < cellsy - 1 && grid[x,y+1].GetComponent<Tiles>().fading == false)
		{
			return false;
		}
		//left
		if(y > 0 && grid[x,y-1] != null && y > 0 && grid[x,y-1].GetComponent<Tiles>().fading == false)
		{
			return false;
		}

		return true;
	}
}
