/*
 * Turns single-finger drags into scrolling of the LadderScreen on the same object, with flick
 * momentum and an eased auto-scroll. A drag moves the ladder directly. On release, the speed of
 * the last fast stretch keeps it scrolling, decaying by scrollSpeedAttenuation each frame until it
 * falls below scrollSpeedMininmum. StartAutoScroll instead eases through a fixed distance. Each
 * drag step first asks the screen whether input is blocked, which may also close an open
 * explanation.
 */
using UnityEngine;

public class LadderControl : MonoBehaviour {
    
    public float scrollSpeedAttenuation;
    public float scrollSpeedMininmum;
    public float autoScrollFactor;

    LadderScreen screen;
    Canvas canvas;
    float dragStartTime;
    Vector2 dragStart;
    Vector2 dragLast;
    float scrollSpeed;
    float autoScrollLeft;

    private void Start()
    {
        screen = GetComponent<LadderScreen>();
        canvas = GetComponentInParent<Canvas>();
    }

    void Update () {
		// Only the first touch is read.
		if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch ( touch.phase )
            {
                case TouchPhase.Began:
                    DragStart( touch.position );
                    break;

                case TouchPhase.Moved:
                    DragContinue( touch.position );
                    break;

                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    DragEnd( touch.position );
                    break;
            }
        }

        if(scrollSpeed != 0)
        {
            screen.UpdateOffsets(scrollSpeed * Time.deltaTime);
            // The decay is applied per frame, not per second.
            scrollSpeed *= scrollSpeedAttenuation;
            if(Mathf.Abs(scrollSpeed) < scrollSpeedMininmum)
            {
                scrollSpeed = 0;
            }
        }

        if(autoScrollLeft != 0)
        {
            // Each frame covers autoScrollFactor * deltaTime of the remaining distance, so the
            // motion slows near the end, and under 10 units the rest is applied at once. With 200
            // left, factor 5 and deltaTime 0.02, 20 moves and 180 remains.
            float delta = autoScrollLeft * autoScrollFactor * Time.deltaTime;
            if(Mathf.Abs(autoScrollLeft) < 10)
            {
                delta = autoScrollLeft;
                autoScrollLeft = 0;
            }
            else
            {
                autoScrollLeft -= delta;
            }
            screen.UpdateOffsets(delta);
        }
	}

    private void DragStart(Vector2 pos)
    {
        scrollSpeed = 0;
        screen.CheckBlockInput();
        dragLast = dragStart = pos;
        dragStartTime = Time.time;
    }

    private void DragContinue(Vector2 pos)
    {
        float deltaY = (pos - dragLast).y / canvas.scaleFactor;
        if ( screen.CheckBlockInput() )
        {
            screen.UpdateOffsets( deltaY );
        }
        // Slow movement restarts the flick window, so the release speed reflects only the last
        // fast stretch of the drag.
        if( Mathf.Abs( deltaY ) < scrollSpeedMininmum )
        {
            dragStart = pos;
            dragStartTime = Time.time;
        }
        dragLast = pos;
    }

    private void DragEnd(Vector2 pos)
    {
        if ( screen.CheckBlockInput())
        {
            // Dividing by the canvas scale turns screen pixels into canvas units per second.
            scrollSpeed = ( pos - dragStart ).y / canvas.scaleFactor / ( Time.time - dragStartTime );
        }
    }

    public void StartAutoScroll(float offset)
    {
        scrollSpeed = 0;
        autoScrollLeft = offset;
    }

    public void StopScrollActions()
    {
        scrollSpeed = 0;
        autoScrollLeft = 0;
    }

}
