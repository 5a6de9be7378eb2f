/*
 * Each frame scales this object to the background camera. z scale is orthographicSize / 5, and x
 * scale is that times the screen width (times Ratio.scalewidth) over the height; for example, size
 * 5 at 1920 / 1080 gives 1.78.
 */
using UnityEngine;

public class Scaler : MonoBehaviour 
{
	public Camera BGcam;

	public Vector3 final;
	public bool grow;

	public float screenwidth;
	public float screenheight;

	void Start () 
	{
		
	}

	void Update()
	{
		screenwidth = Screen.width * Camera.main.GetComponent<Ratio> ().scalewidth;
		screenheight = Screen.height;

		grow = true;

		float targetRatio = BGcam.orthographicSize / 5;

		float height = targetRatio * screenwidth / screenheight;

		transform.localScale = new Vector3 (height, 1, targetRatio);

		final = new Vector3 (height, 1, targetRatio);
	}
}
