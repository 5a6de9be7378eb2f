/*
 * Stretches this object's GUITexture horizontally by the camera's Ratio scalewidth and to full
 * screen height, centred on the origin.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    public float screenwidth;
    public float screenheight;
	// Use this for initialization
	void Start () {
		screenwidth = Camera.main.GetComponent<Ratio>().scalewidth;
		screenheight = Camera.main.GetComponent<Ratio>().scaleheight;
		
		GetComponent<GUITexture>().pixelInset = new Rect(-screenwidth*Screen.width/2,0-Screen.height/2,screenwidth*Screen.width,Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	  // While either scale is still zero, the values are read again and the inset is rebuilt each
	  // frame, so a Ratio that fills them in later still takes effect.
	  if(screenheight == 0 || screenwidth == 0)
		  {
		screenwidth = Camera.main.GetComponent<Ratio>().scalewidth;
		screenheight = Camera.main.GetComponent<Ratio>().scaleheight;
		
		GetComponent<GUITexture>().pixelInset = new Rect(-screenwidth*Screen.width/2,0-Screen.height/2,screenwidth*Screen.width,Screen.height);
		}
	}
}
