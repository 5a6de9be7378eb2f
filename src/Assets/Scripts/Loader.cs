using System;
using System.Collections.Generic;
using UnityEngine;

public class Loader : MonoBehaviour 
{
	public List<GameObject> StartFaded = new List<GameObject>();
	public List<int> TeleportTargetValues = new List<int>();

	void Start () 
	{
		Load ();
	}

	//reads the level leveltoload names, one list a line, and hands it to MakeGrid
	public void Load()
	{
		StartFaded.Clear ();
		TeleportTargetValues.Clear ();

		TextAsset level = Resources.Load<TextAsset> ("Levels/" + PlayerPrefs.GetInt ("leveltoload"));
		string[] lines = level.text.Split ('\n');
		List<int>[] lists = new List<int>[lines.Length];

		for(int i = 0; i < lines.Length; i++)
		{
			lists [i] = new List<int> ();

			// Splitting on '\r' as well strips Windows line ends, and an empty line gives an empty
			// list.
			foreach (string number in lines [i].Split (new char[] {' ', '\r'}, StringSplitOptions.RemoveEmptyEntries))
			{
				lists [i].Add (int.Parse (number));
			}
		}

		MakeGrid grid = GetComponent<MakeGrid> ();
		grid.GenerateGrid (lists [0]);
		grid.GenerateCollectables (lists [1]);
		grid.SetButtons (lists [2], lists [3]);
		grid.SetButtonTargets (lists [4], lists [5]);
		grid.SetGlow (lists [6]);
		grid.SetTeleportTargets (lists [7], lists [8]);
		grid.SetFadedTargets (lists [9]);
		grid.SetPlayer ();

		Camera.main.GetComponent<Tutorials> ().tutorialNumber = lists [10] [0];
	}
}
