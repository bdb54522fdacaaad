/*
 * Moves one scene camera in three ways: touch panning and pinch zoom clamped to per-axis bounds,
 * DOTween position and rotation tweens to preset poses, and following and looking at the car while
 * driving. Touch handlers only store pending deltas, and LateUpdate applies them once per frame
 * when no tween runs and canMove is true. sourcePosition and sourceRotation hold the raised view
 * the camera returns to, and IsCameraUp compares the current height with it to gate input.
 * CarModelController's part-change events toggle canBeMoved, which blocks preset moves.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class CameraMoveController : MonoBehaviour
{

	private static CameraMoveController _instance;
	public static CameraMoveController Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType<CameraMoveController>();
			}

			return _instance;
		}
	}

	public delegate void OnCameraMoveEvent();
	public event OnCameraMoveEvent OnCameraUp;
	public event OnCameraMoveEvent OnCameraDown;
	public event OnCameraMoveEvent OnCameraGoingUp;

	public float swipeSpeed;

	/// <summary>
	/// Index 0 is the minimum and index 1 the maximum for each axis, as ClampMovement passes them
	/// to Mathf.Clamp.
	/// </summary>
	public float[] boundsX;
	public float[] boundsY;
	public float[] boundsZ;

	public float cameraLookSmoothing;
	public float cameraFollowSmoothing;

	public bool lookAtCar;
	public bool followCar;

	/// <summary>
	/// Added to the car position while following; its y part grows with car speed in LateUpdate.
	/// </summary>
	public Vector3 cameraOffset = new Vector3(100, 450, -500);

	public bool playingTween = false;
	public bool canMove = true;

	public bool canBeMoved = true;

	public Vector3 garageCameraPosition;
	public Vector3 officeCameraPosition;
	public Vector3 aeroCameraPosition;

	public Vector3 paintCameraPosition;

	public Vector3 dynoCameraPosition;

	public Vector3 shopCameraPosition;

	private Vector3 deltaPosition;
	private Vector3 lastDelta;
	private float deltaZoom;

	private float idleSmoothingTime = 0.5f;

	private float idleSmoothingCurrentTime;

	public Vector3 sourcePosition;
	private Vector3 sourceRotation;

	private Vector3 targetPosition;
	private Vector3 startPosition;
	private Vector3 startRotation;

	public float moveDuration = 0.8f;

	private float increasingSmoothing;
	/// <summary>
	/// Added to cameraFollowSmoothing so following starts slower, then decays toward zero. From
	/// -2.8, multiplying by 0.99 each frame passes -0.1 after about 332 frames, where LateUpdate
	/// snaps it to 0.
	/// </summary>
	public float increasingSmoothingValue = -2.8f;

	public bool IsCameraDown
	{
		get
		{
			// Compares only the height with the last down target and is false while a tween is
			// running.
			return !playingTween && Mathf.Approximately(transform.position.y, targetPosition.y);
		}
	}

	public bool IsCameraUp
	{
		get
		{
			return !playingTween && Mathf.Approximately(transform.position.y, sourcePosition.y);
		}
	}

	public Vector3 cameraPosition
	{
		get
		{
			// While the camera is locked in a close-up or drive view, callers get the saved raised
			// pose instead of the live one.
			if (canMove)
				return transform.position;
			else
				return sourcePosition;
		}
	}

	public Vector3 cameraRotation
	{
		get
		{
			if(canMove)
				return transform.rotation.eulerAngles;
			else
				return sourceRotation;
		}
	}

	// Use this for initialization
	void Awake () {
		increasingSmoothing = increasingSmoothingValue;

        // Touch events are subscribed in Awake, while CarModelController events wait for Start.
        TouchControl.Instance.OnSwipe += OnSwipe;
        TouchControl.Instance.OnDrag += OnDrag;
		TouchControl.Instance.OnPinch += OnPinch;

		// The pose at scene load, used by ResetPosition and GoToStartPosition.
		startPosition = transform.position;
		startRotation = transform.rotation.eulerAngles;
	}

    void Start()
    {
        CarModelController.Instance.OnPartChangeStart += OnPartChangeStart;
        CarModelController.Instance.OnPartShown += OnPartShown;

		TouchControl.Instance.OnBackButtonPressed += OnBackButtonPressed;
    }

	void OnBackButtonPressed()
	{
		// Quits only from the raised view and only when no modal panel is showing.
		if(IsCameraUp && !ModalPanelController.Instance.modalPanelObject.activeSelf)
		{
			GameController.Instance.DoEndStuff();
			Application.Quit();
		}
	}

    void OnPartChangeStart()
    {
        canBeMoved = false;
    }

    void OnPartShown()
    {
        canBeMoved = true;
    }

    void OnPinch(float delta)
    {
		// The stored zoom is applied in LateUpdate as a move along the camera's local z axis.
		if(IsCameraUp)
        	deltaZoom = delta * 2f;
    }

    void OnDrag(GameObject g, Vector3 delta)
	{
		SwipeMove(delta);
	}

	void OnSwipe(Vector3 delta)
	{
		SwipeMove(delta);
	}

	public void SavePosition()
	{
		sourcePosition = transform.position;
		sourceRotation = transform.rotation.eulerAngles;
	}

	public void GoUp()
	{
        // A zero sourcePosition is taken to mean no view was saved. In that case nothing moves and
        // no event fires.
        if (sourcePosition != Vector3.zero)
        {
            // Passes false so the pose being returned to is not overwritten by the current
            // close-up pose.
            SetCameraPosition(sourcePosition, sourceRotation, false);

            OnCameraGoingUp();

            increasingSmoothing = increasingSmoothingValue;
        }
	}

	public void ResetPosition()
	{
		sourcePosition = startPosition;
		sourceRotation = startRotation;
	}

	public void GoToStartPosition()
	{
		SetCameraPosition(startPosition, startRotation, false);
	}

	void SwipeMove(Vector3 delta)
	{
		if (IsCameraUp && TutorialController.Instance.canMoveCamera)
		{
			// Screen x maps to x movement and screen y to z movement. Height is unchanged, so
			// IsCameraUp stays true while panning.
			deltaPosition = new Vector3(delta.x * swipeSpeed, 0, delta.y * swipeSpeed);
		}
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		// DOTween's global count is polled, so any playing tween, including the car part tweens,
		// keeps playingTween set.
		if(playingTween && DOTween.TotalPlayingTweens() == 0)
		{
			playingTween = false;

			if (canMove)
			{
                // OnCameraUp fires only when the tween ended within 0.1 of the saved height.
                if ((Math.Abs(transform.position.y - sourcePosition.y)) < 0.1 && OnCameraUp != null) OnCameraUp();
			}

			if (!canMove)
			{
				if (OnCameraDown != null) OnCameraDown();
			}
		}

		if (lookAtCar)
		{
			increasingSmoothing *= 0.99f;
			if (increasingSmoothing > -0.1f) increasingSmoothing = 0;


			Vector3 targetPos = CarMoveController.Instance.transform.position;

			if (followCar)
			{
				// The height offset scales from 1x at standstill to 3x at maxSpeed. For example,
				// 450 becomes 1350.
				Vector3 pos = new Vector3(cameraOffset.x, cameraOffset.y * (1 + CarMoveController.Instance.speed * 2 / CarMoveController.Instance.maxSpeed), cameraOffset.z);
				transform.position = Vector3.Lerp(transform.position, targetPos + pos, Time.deltaTime * (cameraFollowSmoothing + increasingSmoothing));
			}

			Vector3 dir = targetPos - transform.position;
			Quaternion qDir = Quaternion.LookRotation(dir);
            transform.rotation = Quaternion.Lerp(transform.rotation, qDir, Time.deltaTime * (cameraLookSmoothing / Part.totalSpeedBonus));
		}
		else
		{
			if (!playingTween && canMove)
			{
				if(deltaZoom != 0)
				{
					// A negative delta is skipped when the height equals boundsY[1] and a positive
					// one when it equals boundsY[0]. The exact comparison matches after
					// ClampMovement has pinned the height to a bound.
					if((deltaZoom < 0 && transform.position.y != boundsY[1]) || (deltaZoom > 0 && transform.position.y != boundsY[0]))
					{
						transform.Translate(new Vector3(0, 0, deltaZoom));
					}
					ClampMovement();

					// Zoom changes the height, so the raised view is updated here; otherwise
					// IsCameraUp would turn false and block input.
					sourcePosition = transform.position;

					deltaZoom = 0;
				}
				else if (deltaPosition != Vector3.zero)
				{
					TranslateIgnoreRotation(deltaPosition);

					lastDelta = deltaPosition;
					idleSmoothingCurrentTime = 0;
					deltaPosition = Vector3.zero;
				}
				else if (lastDelta != Vector3.zero)
				{

					idleSmoothingCurrentTime += Time.deltaTime;
					if (idleSmoothingCurrentTime > idleSmoothingTime)
					{
						lastDelta = Vector3.zero;
						idleSmoothingCurrentTime = 0;
					}
					else
					{
						// With b and c both lastDelta, this equals lastDelta*(1-t/d)^2. At 0.25 s
						// of 0.5 s, the step is a quarter of the last swipe.
						TranslateIgnoreRotation(EaseOut(idleSmoothingCurrentTime, lastDelta, lastDelta, idleSmoothingTime));
					}
				}
			}
		}
	}

	public void SetDriveCamera(bool drive)
	{
		if(drive)
		{
			// Locks input and saves the raised pose before following starts, so GoUp can return to
			// it.
			canMove = false;
			SavePosition();
		}

		followCar = drive;
		lookAtCar = drive;

		if (!drive)
		{
			GoUp();
		}
	}

	public void SetGarageCameraPosition()
	{
		SetCameraPosition(garageCameraPosition, transform.rotation.eulerAngles, true);
	}

    public void SetOfficeCameraPosition()
    {
        SetCameraPosition(officeCameraPosition, transform.rotation.eulerAngles, true);
    }

    public void SetAeroCameraPosition() {
        SetCameraPosition(aeroCameraPosition, transform.rotation.eulerAngles, true);
    }

    public void SetPaintCameraPosition()
    {
        SetCameraPosition(paintCameraPosition, transform.rotation.eulerAngles, true);
    }

    public void SetDynoCameraPosition()
    {
        SetCameraPosition(dynoCameraPosition, transform.rotation.eulerAngles, true);
    }

    public void SetShopCameraPosition()
    {
        SetCameraPosition(shopCameraPosition, transform.rotation.eulerAngles, true);
    }

    public void SetCameraPosition(Vector3 position, Vector3 rotation, bool saveSourcePosition = true, bool canMoveCamera = true, bool ignoreCanBeMoved = false, float customTime = -1)
	{
        // The move is ignored while another tween plays or when the camera already sits at the
        // target.
        if (!playingTween && transform.position != position)
        {
            if (canBeMoved || ignoreCanBeMoved)
            {
                canMove = canMoveCamera;

                // Returning to sourcePosition leaves targetPosition on the last down point, so
                // IsCameraDown keeps referring to it.
                if (position != sourcePosition)
                {
                    targetPosition = position;
                }

                if (saveSourcePosition)
                {
                    sourcePosition = transform.position;
                    sourceRotation = transform.eulerAngles;
                }

                playingTween = true;
                // A positive customTime overrides moveDuration for both tweens.
                transform.DOMove(position, customTime > 0 ? customTime : moveDuration);
                transform.DORotate(rotation, customTime > 0 ? customTime : moveDuration);
            }
        }
	}

	Vector3 EaseOut(float t, Vector3 b, Vector3 c, float d)
	{
		t /= d;
		return c * t * (t - 2) + b;
	}

	void TranslateIgnoreRotation(Vector3 delta)
	{
		float prevRot = transform.rotation.eulerAngles.x;
		// Pitch is removed around local x before translating and restored afterwards, so the pan
		// moves in the level plane instead of along the tilted view.
		transform.Rotate(new Vector3(-prevRot, 0, 0));
		transform.Translate(delta);
		transform.Rotate(new Vector3(prevRot, 0, 0));
		ClampMovement();
	}

	void ClampMovement()
	{
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, boundsX[0], boundsX[1]), Mathf.Clamp(transform.position.y, boundsY[0], boundsY[1]), Mathf.Clamp(transform.position.z, boundsZ[0], boundsZ[1]));
	}
}
