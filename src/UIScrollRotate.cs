using UnityEngine;

public class UIScrollRotate : MonoBehaviour
{
	protected float MaxYawAngle = 30f;

	protected float MinYawAngle = -30f;

	protected float MaxRollAngle = 30f;
  
	protected float MinRollAngle = -30f;


	/// <summary>
	/// Movement allowed by the scroll view.
	/// </summary>

	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	/// <summary>
	/// Effect to apply when dragging.
	/// </summary>

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	// General interaction
	public Movement movement = Movement.Unrestricted;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;

	// Deprecated functionality, kept for backwards compatibility
	[SerializeField] Vector2 scale = new Vector2(1f, 1f);
	public Vector2 customMovement = new Vector2(1f, 0f);

	// Used variables
	protected Transform mTrans;
	protected Vector3 mLastPos;
	protected bool mPressed = false;
	protected Vector2 mMomentum = Vector2.zero;
	protected float mScroll = 0f;
	protected bool mCalculatedBounds = false;
	protected bool mShouldMove = false;
	protected int mDragID = -10;
	protected Vector2 mDragDeltaOffset = Vector2.zero;
	protected bool mIgnoreCallbacks = false;
	protected bool mDragStarted = false;

	/// <summary>
	/// Helper function -- whether the scroll view is being dragged.
	/// </summary>

	public bool isDragging { get { return mPressed && mDragStarted; } }

	/// <summary>
	/// Whether the scroll view can be moved horizontally at all.
	/// </summary>

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal ||
				   movement == Movement.Unrestricted ||
			      (movement == Movement.Custom && customMovement.x != 0f);
		}
	}

	/// <summary>
	/// Whether the scroll view can be moved vertically at all.
	/// </summary>

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical ||
				   movement == Movement.Unrestricted ||
			      (movement == Movement.Custom && customMovement.y != 0f);
		}
	}

	/// <summary>
	/// Whether the contents of the scroll view should currently move horizontally, given the current state of affairs.
	/// </summary>

	public virtual bool shouldMoveHorizontally { get { return true; } }

	/// <summary>
	/// Whether the contents of the scroll view should currently move vertically, given the current state of affairs.
	/// </summary>

	public virtual bool shouldMoveVertically { get { return true; } }

	/// <summary>
	/// Whether the contents of the scroll view should currently move, given the current state of affairs.
	/// </summary>

	protected virtual bool shouldMove { get { return true; } }

	/// <summary>
	/// Current momentum, exposed just in case it's needed.
	/// </summary>

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; mShouldMove = true; } }

	/// <summary>
	/// Cache the transform.
	/// </summary>

	void Awake ()
	{
		mTrans = transform;

		// Auto-upgrade
		if (movement != Movement.Custom && scale.sqrMagnitude > 0.001f)
		{
			if      (scale.x == 1f && scale.y ==  0f) movement = Movement.Horizontal;
			else if (scale.x == 0f && scale.y ==  1f) movement = Movement.Vertical;
			else if (scale.x == 1f && scale.y ==  1f) movement = Movement.Unrestricted;
			else
			{
				movement = Movement.Custom;
				customMovement.x = scale.x;
				customMovement.y = scale.y;
			}
#if UNITY_EDITOR
			NGUITools.SetDirty(this);
#endif
		}
	}

	protected virtual void Start ()
	{
	}
	
	/// <summary>
	/// Restrict the scroll view's contents to be within the scroll view's bounds.
	/// </summary>

	public bool RestrictWithinBounds (bool instant, bool horizontal, bool vertical)
	{
		Vector2 constraint = GetRestrictRotationOffset();

		if (constraint.sqrMagnitude > 0.1f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				Vector2 pos = GetIdeaRotation();

				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				SpringRotate.Begin(this.gameObject, pos, 5f).strength = 5f;				
			}
			else
			{
				// The offset is in euler x and y; RotateRelative takes a drag, whose y turns x and
				// whose x turns y the other way.
				RotateRelative(new Vector2(constraint.y, -constraint.x));
				
				if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.y = 0f;
				if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.x = 0f;
				
				mScroll = 0f;
			}
			return true;
		}
		return false;
	}


	public Vector2 LocalEulerAngles
	{
		get
		{
			var tmp = mTrans.localEulerAngles;

			if(tmp.x > 180f)
				tmp.x = tmp.x - 360;
			else if(tmp.x < -180f) 
				tmp.x = tmp.x + 360;

			if(tmp.y > 180f)
				tmp.y = tmp.y - 360;
			else if(tmp.y < -180f)
				tmp.y = tmp.y + 360;

			return tmp;
		}
	}

	/// <summary>
	/// Disable the spring movement.
	/// </summary>

	public void DisableSpring () { SpringRotate sp = GetComponent<SpringRotate>(); if (sp != null) sp.enabled = false; }



	/// <summary>
	/// Set the scroll value.
	/// </summary>

	public virtual void SetDragAmount (float x, float y, bool updateScrollbars)
	{
	
	}

	/// <summary>
	/// Invalidate the bounds so that they get re-calculated.
	/// </summary>

	public void InvalidateBounds () { mCalculatedBounds = false; }

	/// <summary>
	/// Move the scroll view by the specified amount.
	/// </summary>

	public virtual void RotateRelative (Vector2 relative)
	{
		var r = LocalEulerAngles;

		r.x += relative.y;
		r.y += -relative.x;

		mTrans.localEulerAngles = r;		
	}

	/// <summary>
	/// Press on the drag surface.
	/// </summary>

	public void Press (bool pressed)
	{
		if (smoothDragStart && pressed)
		{
			mDragStarted = false;
		}
		if (enabled && NGUITools.GetActive(gameObject))
		{
			if (!pressed && mDragID == UICamera.currentTouchID) mDragID = -10;

			mShouldMove = shouldMove;
			if (!mShouldMove) return;
			mPressed = pressed;

			if (pressed)
			{
				mMomentum = Vector2.zero;
				mScroll = 0f;

				// Remove all physics-related influences
				DisableSpring();

				RotateRelative(Vector2.Scale( UICamera.currentTouch.delta, scale));
				if (!smoothDragStart)
				{
					mDragStarted = true;
				}
			}
			else
			{
				RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
			}
		}
	}
	
	/// <summary>
	/// Drag the object along the plane.
	/// </summary>

	public void Drag ()
	{
		if (enabled && NGUITools.GetActive(gameObject))
		{
			if (mDragID == -10 ) mDragID = UICamera.currentTouchID;

			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			if (smoothDragStart && !mDragStarted)
			{
				mDragStarted = true;
			}

			// Delta movement since the drag started
			Vector2 totalDelta = Vector2.Scale ( UICamera.currentTouch.delta , scale);

			if (dragEffect == DragEffect.None)
			{
				// No momentum -- just follow the touch
				mMomentum = Vector2.zero;
			}
			else
			{
				mMomentum = Vector2.Lerp(mMomentum, mMomentum + totalDelta * (0.01f * momentumAmount), 0.67f);
			}

			if (!iOSDragEmulation || dragEffect != DragEffect.MomentumAndSpring)
			{
				Debug.LogWarning(totalDelta);
				RotateRelative(totalDelta);
			}
			else
			{
				var  restrictOffset = GetRestrictRotationOffset();

				if (restrictOffset.magnitude > 1f)
				{
					RotateRelative(totalDelta * 0.1f);
					mMomentum *= 0.1f;
				}
				else
				{
					RotateRelative(totalDelta);
				}
			}
		}
	}
	/// <summary>
	/// Find the proper movement delta that would ensure the scroll view's contents stay within bounds.
	/// </summary>

	protected Vector2 GetRestrictRotationOffset()
	{
		Vector2 constraint = Vector2.zero;


			Vector2 currentAngles = LocalEulerAngles;

			float diff = currentAngles.x - MaxYawAngle;

			if (diff > 0f)
			{
				constraint.x = diff;
			}
			else
			{
				diff = currentAngles.x - MinYawAngle;

				if (diff < 0f)
				{
					constraint.x = diff;
				}
			}


			diff = currentAngles.y - MaxRollAngle;

			if (diff > 0f)
			{
				constraint.y = diff;
			}
			else
			{
				diff = currentAngles.y - MinRollAngle;

				if (diff < 0f)
				{
					constraint.y = diff;
				}
			}
		return constraint;
	}

	Vector2 GetIdeaRotation()
	{
		var current = LocalEulerAngles;


		Vector2 result;

		if(current.x > MaxYawAngle)
			result.x = MaxYawAngle;
		else if(current.x < MinYawAngle)
			result.x = MinYawAngle;
		else
			result.x = current.x;

		if(current.y > MaxRollAngle)
			result.y = MaxRollAngle;
		else if(current.y < MinRollAngle)
			result.y = MinRollAngle;
		else
			result.y = current.y;

		return result;
	}



	/// <summary>
	/// Scroll the object by the specified amount.
	/// </summary>

	public void Scroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && scrollWheelFactor != 0f)
		{
			DisableSpring();


			mShouldMove |= shouldMove;

			if (UnityEngine.Mathf.Sign(this.mScroll) != UnityEngine.Mathf.Sign(delta))
			{
				this.mScroll = 0;
			}

			this.mScroll += delta * this.scrollWheelFactor;

	}
		}

	/// <summary>
	/// Apply physics to the scroll view's position.
	/// </summary>

	void LateUpdate ()
	{
		if (!Application.isPlaying) return;
		
		float dt = RealTime.deltaTime;

		if (!mShouldMove) return;

		if (!mPressed)
		{
			// Apply momentum
			if (mMomentum.magnitude > 0.001f || mScroll != 0f)
			{
				if (movement == Movement.Horizontal)
				{
					mMomentum -= new Vector2(mScroll * 0.05f, 0f);
				}
				else if (movement == Movement.Vertical)
				{
					mMomentum -= new Vector2(0f, mScroll * 0.05f);
				}
				else if (movement == Movement.Unrestricted)
				{
					mMomentum -= new Vector2(mScroll * 0.05f, mScroll * 0.05f);
				}
				else
				{
					mMomentum -= new Vector2(mScroll * customMovement.x * 0.05f, mScroll * customMovement.y * 0.05f);
				}
				
				mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, dt);
				
				Vector3 dp = NGUIMath.SpringDampen(ref mMomentum, 9f, dt);
                RotateRelative(dp);
					RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
			}
			else
			{
				mScroll = 0f;
				mMomentum = Vector3.zero;
				
				SpringRotate sp = GetComponent<SpringRotate>();
				if (sp != null && sp.enabled) return;

				mShouldMove = false;
			}
		}
		else
		{
			mScroll = 0f;

			// Dampen the momentum
			NGUIMath.SpringDampen(ref mMomentum, 9f, dt);
		}
	}
}
