/*
 * Fades a GUITexture in from transparent to opaque over fadeTime seconds. FadeIn swaps in a new
 * texture and restarts alpha at 0, Update raises alpha each frame until it reaches 1, and FadeOut
 * clears the texture.
 */
using UnityEngine;

public class FadeInTextures : MonoBehaviour 
{
	public float fadeTime = 0.5f;

	private float alpha;

	void Update () 
	{
		if (alpha < 1) 
		{
			alpha = Mathf.Min (alpha + Time.deltaTime / fadeTime, 1);
			GetComponent<GUITexture> ().color = new Color (1, 1, 1, alpha);
		}
	}

	//starts again only for another texture, as it is called every frame
	public void FadeIn(Texture texture)
	{
		if (GetComponent<GUITexture> ().texture != texture) 
		{
			GetComponent<GUITexture> ().texture = texture;
			alpha = 0;
			GetComponent<GUITexture> ().color = new Color (1, 1, 1, alpha);
		}
	}

	public void FadeOut()
	{
		GetComponent<GUITexture> ().texture = null;
	}
}
