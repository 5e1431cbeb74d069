/*
 * Once, in Start, fits this camera's viewport to the world-space rectangle between two corners as
 * the reference camera sees it, and optionally scales a canvas to match.
 */
using UnityEngine;

public class CameraRectAdjust : MonoBehaviour {

    public Vector2 BottomLeftCorner;
    public Vector2 TopRightCorner;

    public Camera RefrenceCamera;
    public Canvas ConnectedCanvas;
    public float BaseScale;

    void Start ()
    {
	    Camera myCamera = GetComponent<Camera>();
        Vector2 newBottomLeft = RefrenceCamera.WorldToViewportPoint( BottomLeftCorner );
        Vector2 newTopRight = RefrenceCamera.WorldToViewportPoint( TopRightCorner );
        Vector2 size = newTopRight - newBottomLeft;
        myCamera.rect = new Rect( newBottomLeft, size );
        if ( ConnectedCanvas != null )
        {
            // ViewportToScreenPoint of the viewport size gives the rect's width in pixels. A rect
            // half as wide as a 1000-pixel screen gives BaseScale * 500.
            ConnectedCanvas.scaleFactor = BaseScale * RefrenceCamera.ViewportToScreenPoint( size ).x;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
