/*
 * Letterboxes or pillarboxes a camera every frame so that its viewport keeps the WIDTH:HEIGHT
 * aspect, 640:960 by default, on any screen size.
 */
using UnityEngine;

namespace DraraDor
{
public class Ratio : MonoBehaviour
{
public static Ratio instance;
 
    public Camera cam;
    /// <summary>
    /// Share of the unused height that goes below the viewport; 0.5 centres it vertically.
    /// </summary>
    public float koefficient = 0.5f;
    public float WIDTH = 640;
    public float HEIGHT = 960;
 
    public float targetAspect;
 
    public float windowAspect;
 
    public float scaleHeight;
 
    public float scaleWidth;
 
    Rect _rect;
 
    void Start()
    {
	instance = this;	
        // Uses the camera on this object, otherwise Camera.main.
        cam = gameObject.GetComponent<Camera>();

        if (null == cam )
        {
            cam = Camera.main;
        }        
    }
 
    void Update()
    {
        targetAspect = WIDTH / HEIGHT;

        windowAspect = (float)Screen.width / (float)Screen.height; 
        // A 1080x1920 screen gives 0.5625 / 0.6667 = 0.84375, so the viewport height is 0.844 and
        // y is 0.078.
        scaleHeight = windowAspect / targetAspect;

        if (scaleHeight < 1f)  
        {
            _rect = cam.rect;
 
            _rect.width = 1f;
            _rect.height = scaleHeight;
            _rect.x = 0;
            _rect.y = (1f - scaleHeight) * koefficient;
 
            cam.rect = _rect;
        }
        else // add pillarbox
        {
            // A 1536x2048 screen gives scaleHeight 1.125, so the width is 0.889, centred at x
            // 0.056.
            scaleWidth = 1f / scaleHeight;
 
            _rect = cam.rect;
 
            _rect.width = scaleWidth;
            _rect.height = 1f;
            _rect.x = (1f - scaleWidth) / 2f;
            _rect.y = 0;
 
            cam.rect = _rect;
        }
    }
}
}
