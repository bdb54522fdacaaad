using UnityEngine;

/// <summary>
/// Turns touches and the back key into the game's input events: a tap, a one-finger drag and the
/// swipe that ends it, a two-finger pinch, and back (Escape, the Android back key). The touched
/// object is found by a ray from the main camera.
/// </summary>
public class TouchControl : MonoBehaviour
{
    private static TouchControl _instance;

    public static TouchControl Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<TouchControl>();
            return _instance;
        }
    }

    public delegate void OnTouchEvent(GameObject g, Vector2 coordinates);
    public delegate void OnDragEvent(GameObject g, Vector3 delta);
    public delegate void OnSwipeEvent(Vector3 delta);
    public delegate void OnPinchEvent(float delta);
    public delegate void OnBackButtonEvent();

    public event OnTouchEvent OnTouch;
    public event OnDragEvent OnDrag;
    public event OnSwipeEvent OnSwipe;
    public event OnPinchEvent OnPinch;
    public event OnBackButtonEvent OnBackButtonPressed;

    // A finger that moves less than this many pixels still taps.
    public float tapThreshold = 20;

    private Vector2 touchStart;
    private Vector3 lastDelta;
    private GameObject touchedObject;
    private bool moved;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonPressed != null)
        {
            OnBackButtonPressed();
        }

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStart = touch.position;
                touchedObject = GetTouchedObject(touch.position);
                moved = false;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                moved |= (touch.position - touchStart).magnitude > tapThreshold;
                if (moved && OnDrag != null)
                {
                    OnDrag(touchedObject, touch.deltaPosition);
                }
                lastDelta = touch.deltaPosition;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (!moved && OnTouch != null)
                {
                    OnTouch(touchedObject, touch.position);
                }
                else if (moved && OnSwipe != null)
                {
                    OnSwipe(lastDelta);
                }
            }
        }
        else if (Input.touchCount == 2)
        {
            // The pinch is the change of the distance between the two fingers this frame; a
            // finger lifted after a pinch does not tap.
            Touch first = Input.GetTouch(0);
            Touch second = Input.GetTouch(1);
            float previousDistance = ((first.position - first.deltaPosition) - (second.position - second.deltaPosition)).magnitude;
            float delta = (first.position - second.position).magnitude - previousDistance;
            moved = true;
            if (delta != 0 && OnPinch != null)
            {
                OnPinch(delta);
            }
        }
    }

    GameObject GetTouchedObject(Vector2 position)
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
}
