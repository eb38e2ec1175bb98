/*
 * Turns pointer events into touch input. The first pointer down sets an origin, drags give a move
 * vector from that origin, and release stores a swipe vector. Elapsed touch time tells a swipe
 * (under half a second) from a hold (over half a second), and callers poll the getters.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Touchpad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float smoothing;

    private Vector2 origin;
    private Vector2 moveDirection;
    private Vector2 swipeDirection;

    private Vector2 swipeDirectionToReturn;

    private Vector2 currentPosition;
    private Vector2 startPosition;

    public bool touched;
    private int pointerID;

    /// <summary>
    /// Seconds the current or last touch lasted, counted in unscaled time; it is not reset on
    /// release unless the touch was a hold.
    /// </summary>
    private float touchedTime;

    void Awake()
    {
        touched = false;
    }

    void FixedUpdate()
    {
        if (touched)
        {
            touchedTime += Time.unscaledDeltaTime;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // A second finger neither restarts tracking nor moves the origin used for direction.
        if (!touched)
        {
            touched = true;
            pointerID = data.pointerId;
            startPosition = data.position;
            touchedTime = 0;
            moveDirection = Vector2.zero;
            swipeDirection = Vector2.zero;
            origin = data.position;
        }
    }
    
    public void OnDrag(PointerEventData data)
    {
        // Events from other pointers are ignored, so only the finger that started the touch
        // steers.
        if (data.pointerId == pointerID)
        {
            currentPosition = data.position;
            moveDirection = currentPosition - origin;
        }
    }
    
    public void OnPointerUp(PointerEventData data)
    {
        if (data.pointerId == pointerID)
        {
            swipeDirection = data.position - origin;
            moveDirection = Vector2.zero;
            touched = false;

            // A hold resets the timer, so neither GetSwipeDirection nor TouchHolded reports it
            // after release.
            if (TouchHolded())
            {
                touchedTime = 0;
            }
        }
    }

    /// <summary>
    /// Returns the swipe once and then zero: releasing after 0.3 s at (120, 10) from the origin
    /// yields (120, 10) on the first call only. During a touch it returns zero, because pointer
    /// down cleared the swipe.
    /// </summary>
    public Vector2 GetSwipeDirection()
    {
        if (touchedTime > 0 && touchedTime < .5f)
        {
            swipeDirectionToReturn = swipeDirection;
            swipeDirection = Vector2.zero;
            return swipeDirectionToReturn;
        }
        else        
            return Vector2.zero;        
    }

    public Vector2 GetMoveDirection()
    {
        return moveDirection;
    }

    public bool TouchHolded()
    {        
        if (touchedTime > .5f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public Vector2 GetPosition()
    {
        return startPosition;
    }
}
