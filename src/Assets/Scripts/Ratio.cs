/*
 * Fits the camera's viewport to a width-to-height ratio of 0.5625, leaving bars at the top and
 * bottom on narrower windows or at the sides on wider ones. It stores scalewidth for Character's
 * GUI, and VectorsToScreenValue turns viewport points into screen points.
 */
using UnityEngine;

public class Ratio : MonoBehaviour
{
    public float scalewidth;
    public float scaleheight;

    void Start()
    {
        float targetaspect = 0.5625f;
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // At 1080x2400 the window ratio is 0.45, so scaleheight is 0.8: the viewport gets height
        // 0.8 at y 0.1, and scalewidth becomes 1.25.
        scaleheight = windowaspect / targetaspect;

        Camera camera = GetComponent<Camera>();
        
        if(scaleheight < 1.0f)
        {
            
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            camera.rect = rect;
            scalewidth = 1.0f / scaleheight;
        }
        else
        {
            scalewidth = 1.0f / scaleheight;
            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }

    public Vector2 VectorsToScreenValue(Vector3 vec)
    {
        Vector3 screenPoint = Camera.main.ViewportToScreenPoint(vec);
        return new Vector2(screenPoint.x, screenPoint.y);
    }

}
