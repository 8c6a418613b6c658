/*
 * Pans the camera over the horizontal y=0 plane by mouse drag, passes presses to ButtonBase
 * colliders, and plays smoothed moves and fading inertia. Each frame Update handles one mode. A
 * running MoveTo animation takes priority and blocks all input. Otherwise a press closes any open
 * dialog (unless the click lands inside it), tries to press a button and stores the drag anchor.
 * While the mouse is held, the camera pans, samples are recorded, and a long enough drag cancels
 * the button. On release the held button gets its click, or the recorded samples become a coasting
 * velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigateController : MonoBehaviour
{
	private Camera myCamero;
	private Transform myTransform;

	/// <summary>
	/// Button currently held; cleared on release or when the drag moves too far, so OnClick fires
	/// only for presses that stay near their start.
	/// </summary>
	private ButtonBase pressedButton;

	/// <summary>
	/// Plane point under the cursor at press time; because the camera shifts by start minus current
	/// each frame, this point stays under the cursor for the whole drag.
	/// </summary>
	private Vector3 startTouchPointOnNavigationPlane;

	/// <summary>
	/// Camera position at press time, the reference for deciding when a drag cancels the held
	/// button.
	/// </summary>
	private Vector3 myPositionOnStartTouch;

	private bool touching;

	/// <summary>
	/// While true, Update only advances the MoveTo animation, so dragging and inertia are paused.
	/// </summary>
	private bool inAnimation;
	private Vector3 startAnimPosition;
	private Vector3 endAnimPosition;
	/// <summary>
	/// Progress of MoveTo from 0 to 1, advanced by Time.deltaTime * animSpeed; at the default 1/3 a
	/// move lasts about three seconds.
	/// </summary>
	private float animTime;

	/// <summary>
	/// One drag sample: the camera position after that frame's pan, and that frame's duration.
	/// </summary>
	public class TouchPosition
	{
		public Vector3 position;
		public float deltaTime;

		public TouchPosition(Vector3 position, float deltaTime)
		{
			this.position = position;
			this.deltaTime = deltaTime;
		}
	}

	/// <summary>
	/// Fade progress from 0 to 1; coasting speed is scaled by 1 - inertiaTime, so it decays
	/// linearly to zero.
	/// </summary>
	protected float inertiaTime;

	protected bool inertiaRunning;

	protected Vector3 inertiaSpeed;

	/// <summary>
	/// Rolling window of the latest maxTouchPositions samples, oldest first.
	/// </summary>
	private LinkedList<TouchPosition> touchPositions = new LinkedList<TouchPosition>();

	public int maxTouchPositions = 4;

	public static NavigateController Find()
	{
		return GameObject.Find("Main Camera").GetComponent<NavigateController>();
	}

	private void Awake() {

		myCamero = camera;
		myTransform = transform;

		main = CareerMain.Find();
	}

	/// <summary>
	/// Starts a smoothed move from the current position; Update drives it and ignores input until
	/// it ends.
	/// </summary>
	public void MoveTo(Vector3 position)
	{
		startAnimPosition = myTransform.position;
		endAnimPosition = position;
		animTime = 0;
		inAnimation = true;
	}

	private Plane navigationPlane = new Plane(Vector3.up, Vector3.zero);

	/// <summary>
	/// World distance the camera may pan while a button is held before that press is cancelled.
	/// </summary>
	private float distanceBeforeButtonPressInvalid = 0.15f;

	public float animSpeed = 1.0f / 3.0f;

	/// <summary>
	/// Seconds for inertia to fade out fully; also divides the speed cap in CalculateInertia.
	/// </summary>
	public float inertiaFadeOutTime = 1.0f;

	private Vector3 mousePointOnNavigationPlane()
	{
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);

		float distanceToCamera;
		navigationPlane.Raycast(ray, out distanceToCamera);

		return ray.GetPoint(distanceToCamera);
	}

	/// <summary>
	/// Raycasts physics colliders under the cursor. On a ButtonBase hit it releases any previously
	/// held button, presses the new one and returns true. A miss or a non-button hit returns false
	/// and leaves pressedButton unchanged.
	/// </summary>
	private bool handleButtonPress()
	{
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(!Physics.Raycast(ray, out hit))
		{
			return false;
		}

		ButtonBase button = hit.transform.GetComponent<ButtonBase>();
		if(button == null)
		{
			return false;
		}

		if(pressedButton != null)
		{
			pressedButton.OnButtonUp();
		}

		button.OnButtonDown();
		pressedButton = button;

		return true;
	}

	/// <summary>
	/// Fewer than two samples leave inertia off. Otherwise each segment's velocity is divided by
	/// the segment count and summed, giving their mean. It is then scaled by 0.4 and capped at 17 /
	/// inertiaFadeOutTime (17 units per second with the default 1 second fade).
	/// </summary>
	private void CalculateInertia()
	{
		inertiaSpeed = Vector3.zero;
		inertiaRunning = false;

		if(touchPositions.Count < 2)
		{
			return;
		}

		TouchPosition prev = null;
		foreach(TouchPosition pos in touchPositions) 
		{
			if(prev == null)
			{
				prev = pos;
				continue;
			}

			// Example with 4 samples (3 segments): a segment moving 0.1 units in 0.02 s adds 5 / 3
			// ≈ 1.67 units per second.
			inertiaSpeed += (pos.position - prev.position) / (pos.deltaTime * (touchPositions.Count - 1));
			prev = pos;
		}
		inertiaSpeed *= 0.4f;

		inertiaSpeed = Vector3.ClampMagnitude(inertiaSpeed, 17.0f / inertiaFadeOutTime);

		inertiaTime = 0.0f;
		inertiaRunning = true;
	}

	private void UpdateInertia()
	{
		if(touching)
		{
			return;
		}

		if(inAnimation)
		{
			return;
		}

		if(!inertiaRunning)
		{
			return;
		}

		if(inertiaTime >= 1.0f)
		{
			inertiaRunning = false;
			return;
		}

		// At 60 fps with a 1 second fade each frame adds about 1/60, so coasting stops after about
		// 60 frames.
		inertiaTime += Mathf.Clamp01(Time.deltaTime / inertiaFadeOutTime);

		myTransform.position += inertiaSpeed * Time.deltaTime * (1.0f - inertiaTime);
	}

	void Update()
	{
		if(inAnimation)
		{
			animTime += Time.deltaTime * animSpeed;
			// Smoothstep 3t² - 2t³ eases in and out: t = 0.25 gives 0.156, t = 0.5 gives 0.5.
			float x = animTime * animTime * (3f - 2f * animTime);
			myTransform.position = Vector3.Lerp(startAnimPosition, endAnimPosition, x);
			if(animTime >= 1f)
			{
				inAnimation = false;
			}
			return;
		}

		if(Input.GetMouseButtonDown(0))
		{
			// A new press starts a fresh sample history.
			touchPositions.Clear();

            if (main.dialogShown)
            {
					// A click inside the open dialog belongs to the dialog, so no button press,
					// drag or touching state is started.
					if (main.dialog.isMouseInDialog())
					{
		                pressedButton = null;
						return;
					}
                // A click outside closes the dialog and then continues as a normal press.
                main.hideDialog();
            }

			handleButtonPress();

			startTouchPointOnNavigationPlane = mousePointOnNavigationPlane();
			myPositionOnStartTouch = myTransform.position;

			touching = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touching = false;

			if(pressedButton != null)
			{
				pressedButton.OnButtonUp();
				pressedButton.OnClick();
			}
			else
			{
				// Only a drag with no held button, including one cancelled by moving too far,
				// turns into coasting.
				CalculateInertia();
				touchPositions.Clear();
			}
			pressedButton = null;
		}

		// Inertia only runs while the mouse is up; returning here skips panning.
		if(!touching)
		{
			UpdateInertia();
			return;
		}

		Vector3 currentTouchPointOnNavigationPlane = mousePointOnNavigationPlane();

		// Moving the camera by this difference brings the anchor point back under the cursor.
		myTransform.position += startTouchPointOnNavigationPlane - currentTouchPointOnNavigationPlane;

		if(touchPositions.Count >= maxTouchPositions)
		{
			touchPositions.RemoveFirst();
		}
		touchPositions.AddLast(new TouchPosition(myTransform.position, Time.deltaTime));

		if(pressedButton != null)
		{
			// Panning moves the camera exactly as far as the cursor's plane point moves, so this
			// measures the drag length in world units.
			float deltaTouchPosition = Vector3.Distance(myPositionOnStartTouch, myTransform.position);
			if(deltaTouchPosition > distanceBeforeButtonPressInvalid)
			{
				pressedButton.OnButtonUp();
				pressedButton = null;
			}
		}
	}

	/// <summary>
	/// Supplies the dialog state that Update checks on each press, and closes the dialog.
	/// </summary>
	private CareerMain main;

}
