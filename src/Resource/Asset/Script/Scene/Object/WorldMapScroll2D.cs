/*
 * Scrolls and pinch-zooms a world map built from sprite cells by moving this object under a fixed
 * orthographic camera. load must run first: it stores the camera and its starting size, fits a
 * BoxCollider2D to the camera view, and centres the map. The map's extent is the union of all cell
 * bounds, rebuilt before every scroll and zoom. A drag becomes a per-frame step that Update scales
 * by a Signal, a pinch changes orthographicSize, and every scroll passes through onMoveScrollMap,
 * which clamps the step so the map keeps covering the view.
 */
using UnityEngine;
using utillity;

public class WorldMapScroll2D : MonoBehaviour, IUnityBehaviour, ITouchEvent
{
	#region Variable
	
	[SerializeField]
	Camera vCamera; // 현재 카메라 저장
	[SerializeField]
	BoxCollider2D vBoxCollider2D; // 터치 체크용 콜라이더
	[SerializeField]
	SpriteRenderer[] vMapCellContain;

	Vector3[] vScreenConner = new Vector3[4]; // current camera world conner
	Vector3[] vMapConner = new Vector3[4]; // current map conner
	/// <summary>
	/// Holds each map corner shifted by the latest scroll step, before that corner's clamp.
	/// </summary>
	Vector3[] vMapDumpConner = new Vector3[4]; // dump

	[SerializeField]
	float vCameraSizeMin = 1.0f; // 현재 카메라 사이즈를 기준으로 이상 아래의 값을 가지는지 확인 => 이 값 이상 아래에 있는 경우, 현재의 Camera Size 값은 조정됩니다.
	[SerializeField]
	float vCameraSizeMax = 1.0f; // 현재 카메라 사이즈를 기준으로 이상 위의 값을 가지는지 확인 => 이 값 이상 위에 있는 경우, 현재의 Camera Size 값은 조정됩니다.
	/// <summary>
	/// Set once in load; the zoom limits are measured from this value, not from the live size.
	/// </summary>
	float vCameraSize; // 현재 카메라 사이즈를 저장합니다.

	Signal vCameraScaleSignal = new Signal();
	
	/// <summary>
	/// Finger distance at the previous pinch sample; the next sample's change from it drives the
	/// zoom.
	/// </summary>
	float vScaleDelta;
	float vPreScaleDelta;

	/// <summary>
	/// Drag step written by onTouch; Update multiplies it by the Signal output every frame.
	/// </summary>
	Vector2 vMapMoveDelta = Vector2.zero;

	[SerializeField]
	bool vIsLockXMove;
	[SerializeField]
	bool vIsLockYMove;
	
	Signal vMapMoveSignal = new Signal();

	int vTwoTouchCount;
	
	#endregion
	
	#region Mono
	
	public void Awake()
	{
	}
	
	// Destroy
	public void OnDestroy()
	{
		
	}
	
	// 초기화
	public void Start()
	{
	}
	
	// 작동되는 시점 체크
	public void Update()
	{
		// The step is applied as two separate calls, x first and then y, and each call clamps
		// against a freshly read camera view.
		Vector2 lDeltaPos = vMapMoveDelta * vMapMoveSignal.updateSignal(180.0f * Time.deltaTime);
		if (vIsLockXMove == false)
		{
			if (lDeltaPos.x != 0.0f)
			{
				this.onMoveScrollMap(new Vector3(lDeltaPos.x, 0.0f, 0.0f));
			}
		}
		if (vIsLockYMove == false)
		{
			if (lDeltaPos.y != 0.0f)
			{
				this.onMoveScrollMap(new Vector3(0.0f, lDeltaPos.y, 0.0f));
			}
		}
	}
	
	public void LateUpdate()
	{
	}
	
	// 활성화 된 이후의 업데이트
	public void OnEnable()
	{
		
	}
	
	// 비활성화 된 이후의 업데이트
	public void OnDisable()
	{
		
	}
	
	#endregion

	public void load(Camera _camera)
	{
		// A null camera leaves the component unloaded and changes nothing.
		if (null == _camera) { return; }
		
		vCamera = _camera;
		vScreenConner = NGUITools.getWorldCorners(_camera); // current camera view 
		vCameraSize = vCamera.orthographicSize; // Camera Size 초기화
		
		vMapConner = this.getMapWorldConner(); // current map conner
		if (null == vBoxCollider2D)
		{
			vBoxCollider2D = gameObject.GetComponent<BoxCollider2D>();
			if (null == vBoxCollider2D)
			{
				vBoxCollider2D = gameObject.AddComponent<BoxCollider2D>();
			}
		}
		// The collider spans the camera view at load time: its size is the absolute extent of the
		// view corners, and its offset is the view centre in this object's local space.
		Vector2 lWorldSize = (Vector2)(vScreenConner[(int)EGizmoConner.max] - vScreenConner[(int)EGizmoConner.min]);
		vBoxCollider2D.size = new Vector2(Mathf.Abs(lWorldSize.x), Mathf.Abs(lWorldSize.y));
		vBoxCollider2D.offset = (Vector2)transform.InverseTransformPoint((vScreenConner[(int)EGizmoConner.max] + vScreenConner[(int)EGizmoConner.min]) * 0.5f);

		// Starts with the map centred in the view.
		this.onMoveMapCenter();
	}

	/// <summary>
	/// Builds the union of all cell corners: the first cell seeds the result and each later cell
	/// widens it through wrapConner. With an empty cell array the result is null.
	/// </summary>
	Vector3[] getMapWorldConner()
	{
		vMapConner = null;

		for (int i = 0; i < vMapCellContain.Length; i++)
		{
			SpriteRenderer lCell = vMapCellContain[i];

			Vector3[] lContainConner = null;
			if (i == 0)
			{
				vMapConner = this.getWorldConner(lCell);
			}
			else
			{
				lContainConner = this.getWorldConner(lCell);
			}
			if (null != lContainConner)
			{
				vMapConner = wrapConner(vMapConner, lContainConner);
			}
		}

		return vMapConner;
	}

	#region Private

	/// <summary>
	/// Returns a sprite's bounds as four corners in the order min, (min.x, max.y), max, (max.x,
	/// min.y), all at the bounds' middle z. Bounds from (0,0,-1) to (4,2,1) give (0,0,0), (0,2,0),
	/// (4,2,0) and (4,0,0).
	/// </summary>
	Vector3[] getWorldConner(SpriteRenderer _sprite)
	{
		Bounds lBounds = @global.sFunction.getSprite(_sprite.gameObject);
		Vector3 lMaxPoint = lBounds.max;
		Vector3 lMinPoint = lBounds.min;

		lMaxPoint.z = Mathf.Lerp(lMinPoint.z, lMaxPoint.z, 0.5f);
		lMinPoint.z = lMaxPoint.z;
		Vector3[] lConner = new Vector3[4]
			                    {
				                    lMinPoint,
				                    new Vector3(lMinPoint.x, lMaxPoint.y, lMaxPoint.z),
				                    lMaxPoint,
				                    new Vector3(lMaxPoint.x, lMinPoint.y, lMaxPoint.z)
			                    };

		return lConner;
	}

	/// <summary>
	/// Merges two corner sets into their enclosing rectangle: each corner keeps the outer value on
	/// its own sides, so min corners (0,0) and (-2,1) give (-2,0). Returns null unless both sets
	/// exist and hold four corners; the result's z stays 0.
	/// </summary>
	Vector3[] wrapConner(Vector3[] _conner1, Vector3[] _conner2)
	{
		if (null == _conner1 || null == _conner2) { return null; }
		if (_conner1.Length != 4 || _conner2.Length != 4) { return null; }
		
		Vector3[] lReturnValue = new Vector3[4];
		for (int i = 0; i < 4; i++)
		{
			switch (i)
			{
				case 0:
					lReturnValue[(i)].x = Mathf.Min(_conner1[(int)EGizmoConner.min].x, _conner2[(int)EGizmoConner.min].x);
					lReturnValue[(i)].y = Mathf.Min(_conner1[(int)EGizmoConner.min].y, _conner2[(int)EGizmoConner.min].y);
					break;
				case 1:
					lReturnValue[(int)EGizmoConner.maxY].x = Mathf.Min(_conner1[(int)EGizmoConner.maxY].x, _conner2[(int)EGizmoConner.maxY].x);
					lReturnValue[(int)EGizmoConner.maxY].y = Mathf.Max(_conner1[(int)EGizmoConner.maxY].y, _conner2[(int)EGizmoConner.maxY].y);
					break;
				case 2:
					lReturnValue[(int)EGizmoConner.max].x = Mathf.Max(_conner1[(int)EGizmoConner.max].x, _conner2[(int)EGizmoConner.max].x);
					lReturnValue[(int)EGizmoConner.max].y = Mathf.Max(_conner1[(int)EGizmoConner.max].y, _conner2[(int)EGizmoConner.max].y);
					break;
				case 3:
					lReturnValue[(int)EGizmoConner.maxX].x = Mathf.Max(_conner1[(int)EGizmoConner.maxX].x, _conner2[(int)EGizmoConner.maxX].x);
					lReturnValue[(int)EGizmoConner.maxX].y = Mathf.Min(_conner1[(int)EGizmoConner.maxX].y, _conner2[(int)EGizmoConner.maxX].y);
					break;
			}
		}
		
		return lReturnValue;
	}
	
	#endregion
	
	#region ITouchEvent Method
	
	public void onStart(Vector2 _startPoint)
	{
		
	}
	
	/// <summary>
	/// Moves the map object itself by the step; the camera stays in place.
	/// </summary>
	public void onMoveMap(Vector3 _deltaMove)
	{
		transform.position += _deltaMove;
	}
	
	/// <summary>
	/// Limits a scroll step so the map keeps covering the view. Each map corner is shifted by the
	/// step and pulled back to the matching view corner if it would cross it inward, and the step
	/// is then recomputed. Example: with view min x -5, map min x -6 and a step of +3, the corner
	/// lands at -3, is clamped to -5, and the step becomes +1.
	/// </summary>
	public void onMoveScrollMap(Vector3 _deltaMove)
	{
		// tiled map conner
		vScreenConner = NGUITools.getWorldCorners(vCamera); // current camera view 
		vMapConner = getMapWorldConner(); // current map conner
		// Counts shifted corners inside the view. Each corner is tested with the step as left by
		// the earlier corners, before its own clamp.
		int lInsideConner = 0;
		for (int i = 0; i < vMapDumpConner.Length; i++)
		{
			Vector3 lCheckPoint = vMapConner[i] + _deltaMove;
			vMapDumpConner[i] = lCheckPoint;
			if (utillity.sFunction.isInRect2D(vScreenConner, lCheckPoint)) { lInsideConner++; }
			switch (i)
			{
				case 0:
					if (lCheckPoint.x > vScreenConner[(int)EGizmoConner.min].x)
					{
						lCheckPoint.x = vScreenConner[(int)EGizmoConner.min].x;
					}
					if (lCheckPoint.y > vScreenConner[(int)EGizmoConner.min].y)
					{
						lCheckPoint.y = vScreenConner[(int)EGizmoConner.min].y;
					}
					// Later corners start from this clamped step, so one clamp can shrink the
					// checks that follow it.
					_deltaMove = lCheckPoint - vMapConner[i];
					break;
				case 1:
					if (lCheckPoint.x > vScreenConner[(int)EGizmoConner.maxY].x)
					{
						lCheckPoint.x = vScreenConner[(int)EGizmoConner.maxY].x;
					}
					if (lCheckPoint.y < vScreenConner[(int)EGizmoConner.maxY].y)
					{
						lCheckPoint.y = vScreenConner[(int)EGizmoConner.maxY].y;
					}
					_deltaMove = lCheckPoint - vMapConner[i];
					break;
				case 2:
					if (lCheckPoint.x < vScreenConner[(int)EGizmoConner.max].x)
					{
						lCheckPoint.x = vScreenConner[(int)EGizmoConner.max].x;
					}
					if (lCheckPoint.y < vScreenConner[(int)EGizmoConner.max].y)
					{
						lCheckPoint.y = vScreenConner[(int)EGizmoConner.max].y;
					}
					_deltaMove = lCheckPoint - vMapConner[i];
					break;
				case 3:
					if (lCheckPoint.x < vScreenConner[(int)EGizmoConner.maxX].x)
					{
						lCheckPoint.x = vScreenConner[(int)EGizmoConner.maxX].x;
					}
					if (lCheckPoint.y > vScreenConner[(int)EGizmoConner.maxX].y)
					{
						lCheckPoint.y = vScreenConner[(int)EGizmoConner.maxX].y;
					}
					_deltaMove = lCheckPoint - vMapConner[i];
					break;
			}
		}
		
		// If all four corners land inside the view, the map would sit wholly within it, so no move
		// is made.
		if (lInsideConner != 4)
		{
			this.onMoveMap(_deltaMove);
		}
	}

	/// <summary>
	/// The zoom is held between vCameraSizeMin below and vCameraSizeMax above the size saved by
	/// load. With 5 saved and both limits at 1, the size stays between 4 and 6.
	/// </summary>
	public void onMoveScaleMap(float _delta)
	{
		vCamera.orthographicSize += _delta;
		if (vCameraSize - vCameraSizeMin > vCamera.orthographicSize) // 기존 제한 크기 보다 넓은 크기를 보는 경우 
		{
			vCamera.orthographicSize = vCameraSize - vCameraSizeMin;
		}
		if (vCameraSize + vCameraSizeMax < vCamera.orthographicSize) // 기존 제한 크기 보다 작은 크기를 보는 경우 
		{
			vCamera.orthographicSize = vCameraSize + vCameraSizeMax;
		}
		
		// tiled map conner
		vScreenConner = NGUITools.getWorldCorners(vCamera); // current camera view 
		vMapConner = getMapWorldConner(); // current map conner
		Vector3 lMoveVector = Vector3.zero;
		int lInsideConner = 0;
		// For each map corner now inside the resized view, adds its gap to the matching view
		// corner; the sum becomes the correcting scroll.
		for (int i = 0; i < vScreenConner.Length; i++)
		{
			Vector3 lScreenPoint = vScreenConner[i];
			Vector3 lCheckPoint = vMapConner[i];
			if (utillity.sFunction.isInRect2D(vScreenConner, lCheckPoint)) { lInsideConner++; lMoveVector += lScreenPoint - lCheckPoint; }
		}
		lMoveVector.z = 0.0f;
		// With all four corners inside, the whole map fits in the view, so it is centred instead
		// of scrolled.
		if (4 == lInsideConner)
		{
			this.onMoveMapCenter();
		}
		else
		{
			this.onMoveScrollMap(lMoveVector);
		}
	}

	/// <summary>
	/// Places this object so the map's centre sits at the view's centre, keeping the map centre's
	/// offset from the transform. View centre (0,0), map centre (3,1) and position (2,0) give
	/// position (-1,-1). Z is set to 0, and this move does not go through the clamp.
	/// </summary>
	public void onMoveMapCenter()
	{
		vMapConner = getMapWorldConner();
		vScreenConner = NGUITools.getWorldCorners(vCamera);
		Vector3 lCenterPoint = (vScreenConner[(int)EGizmoConner.min] + vScreenConner[(int)EGizmoConner.max]) * 0.5f - ((vMapConner[(int)EGizmoConner.min] + vMapConner[(int)EGizmoConner.max]) * 0.5f - transform.position);
		lCenterPoint.z = 0.0f;
		transform.position = lCenterPoint;
	}

	#endregion

	/// <summary>
	/// Clears the drag and pinch state on a new touch. With two fingers down, it records their
	/// distance as the pinch baseline.
	/// </summary>
	public void onTouchIn(TouchEvent.TouchInfo _value)
	{
		vMapMoveDelta = Vector2.zero;
		vScaleDelta = (0.0f);
		vPreScaleDelta = 0.0f;
		vTwoTouchCount = 0;
		vMapMoveSignal.resetSignal();

		TouchEvent lParent = _value.p_TouchEvent;
		TouchEvent.TouchInfo[] lTouchContain = lParent.getTouchList();
		if (2 == lTouchContain.Length)
		{
			Vector2 vTmp = lTouchContain[0].currentPosition - lTouchContain[1].currentPosition;
			vScaleDelta = vTmp.magnitude;
		}
	}

	/// <summary>
	/// Scales a touch delta into a world step: with the default 0.1, a 20-unit drag gives 2 units.
	/// </summary>
	[SerializeField]
	float vMoveDelta = 0.1f;

	public void onTouch(TouchEvent.TouchInfo _value)
	{
		if (1 == _value.touchCount)
		{
			// Each drag sample replaces the step on the unlocked axes and restarts the Signal, so
			// Update keeps moving with the latest step.
			Vector3 lDeltaMove = new Vector3(_value.deltaPosition.x, _value.deltaPosition.y, 0.0f) * vMoveDelta;

			vMapMoveDelta = Vector3.zero;
			if (vIsLockXMove == false)
			{
				vMapMoveDelta.x = lDeltaMove.x;
			}
			if (vIsLockYMove == false)
			{
				vMapMoveDelta.y = lDeltaMove.y;
			}

			vMapMoveSignal.resetSignal();
			vMapMoveSignal.onStartSignal(90.0f, 90.0f, this.onEmpty);
		}
		if (2 == _value.touchCount)
		{
			TouchEvent lParent = _value.p_TouchEvent;
			TouchEvent.TouchInfo[] lTouchContain = lParent.getTouchOnList();
			if (2 == lTouchContain.Length)
			{
				Vector2 vTmp = lTouchContain[0].currentPosition - lTouchContain[1].currentPosition;

				// Positive when the fingers close, which enlarges orthographicSize. Going from 200
				// to 220 apart gives -20, and at 0.016 s per frame the size changes by -0.08.
				float vValue = vScaleDelta - vTmp.magnitude;
				vPreScaleDelta = vValue;
				vScaleDelta = vTmp.magnitude;
				
				this.onMoveScaleMap(vValue * Time.deltaTime * 0.25f);
			}
		}
	}

	public void onTouchOut(TouchEvent.TouchInfo _value)
	{
		// Lifting a single finger restarts the Signal with other arguments but keeps
		// vMapMoveDelta, so Update goes on applying the last drag step.
		if (1 == _value.touchCount)
		{
			vMapMoveSignal.resetSignal();
			vMapMoveSignal.onStartSignal(90.0f, 180.0f, this.onEmpty);
		}
	}

	/// <summary>
	/// Empty callback handed to the Signal.
	/// </summary>
	void onEmpty() { }
}
