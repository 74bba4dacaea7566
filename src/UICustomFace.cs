/*
 * Lets the user load a photo onto a textured mesh and frame it. Panning and zooming change the
 * material's texture offset and scale, and Rotate turns the object about its local Z axis. While
 * pressed, Update pans by mouse delta on desktop or by single-touch movement on iOS and Android.
 * On Android, OnPickPhoto opens an image picker through CocoaBinding. The chosen path comes back
 * to onSelectedImage or didFinishPickingMediaWithInfo, which load the texture and reset the
 * framing. OnNext saves the result through faceCamera to TextureUtil's temp cache path.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Custom Face")]
public class UICustomFace : UIPanel
{
	#region Inspector Variables
	
	// Values used for restricting how large the face image can get and how small
	public float minScale;
	public float maxScale;
	
	public int borderSize = 0;
	public Color borderColor;
	
	public CustomFaceCamera faceCamera;
	
	#endregion
	
	protected bool _Pressed = false;
	public bool pressed {	get {	return _Pressed; }}
	
	protected Transform _TM;
	protected float _rotate = 0f;
	protected Vector3 _origin;
    protected int maxResolution = 2048;
	
	protected Vector3 _OldMousePos 	= Vector3.zero;
	
	protected string _FilePathName;
	
	protected override  void Init()
	{
		base.Init();
		
		if( Application.isPlaying ) {
			// collider 가 없으면 자동으로 collider 추가
			if (null == collider) {
				MeshFilter meshFilter = (MeshFilter)gameObject.GetComponent( typeof(MeshFilter) );
				MeshCollider collider = (MeshCollider)gameObject.AddComponent(typeof(MeshCollider));
				collider.sharedMesh = meshFilter ? meshFilter.mesh : null;
				collider.isTrigger = true;
			}
		}
	}

	public void Awake()
	{
		_TM = transform;
		// The starting euler angles are kept so OnEnable can rebuild the rotation as origin plus
		// the accumulated _rotate.
		_origin = transform.localRotation.eulerAngles;

	}
	
	void Update()
	{
		CheckTouches();
	}
	
	void OnEnable()
	{
		if (false == m_started) {
			return;
		}
		
		// Resetting to identity first keeps repeated enables from stacking _rotate on top of
		// itself.
		_TM.localRotation = Quaternion.identity;
		_TM.Rotate(_origin.x, _origin.y, _origin.z + _rotate);
	}
	
	public void Rotate(float angle)
	{
		_TM.Rotate(0f, 0f, angle);
		// _rotate accumulates every turn, so ResetRotation can undo them all in one call.
		_rotate += angle;
	}
	
	public void ResetRotation()
	{
		_TM.Rotate(0f, 0f, -_rotate);
		_rotate = 0f;
	}
	
	public void Scale(float scale)
	{
		// No Renderer
		if (null == renderer || null == renderer.material) {
			return ;
		}
		
		// The argument is a relative change: 0 keeps the size and 0.5 multiplies by 1.5. A value
		// in (-1, 0) shrinks directly, and a value below -1 uses the reciprocal, so -3 becomes -2
		// and then 0.5.
		scale = scale + 1;
		if (scale < 0f) {
			scale = 1f / -scale;
		}
		
		Vector2 oldScale = renderer.material.mainTextureScale;
		
		// Restrict the scale
		Vector2 newScale = AdjustScaleLimit(scale * oldScale);
		
		
		// There no change for scale
		if (oldScale == newScale) {
			return ;
		}
		
		
		// texture Offset
		Vector2 offbyHalf = (oldScale - newScale) * 0.5f;
		
		renderer.material.mainTextureOffset = renderer.material.mainTextureOffset + offbyHalf;
		
		
		renderer.material.mainTextureScale = newScale;
	}
	
	/// <summary>
	/// Rescales both components by the same factor, so the aspect ratio is kept. With minScale 0.5,
	/// (0.25, 0.5) is divided by 0.25 and multiplied by 0.5, giving (0.5, 1). Only one bound is
	/// applied, and the min bound wins when both are exceeded.
	/// </summary>
	Vector2 AdjustScaleLimit(Vector2 scale)
	{
		float min = Mathf.Min(scale.x, scale.y);
		float max = Mathf.Max(scale.x, scale.y);
		
		if ( min < minScale ) {
			scale /= min;
			scale *= minScale;
		}
		else if ( max > maxScale ) {
			scale /= max;
			scale *= maxScale;
		}
		
		return scale;
	}
	
	protected void Move(Vector2 delta)
	{
		// No Renderer or No Material
		if (null == renderer || null == renderer.material) {
			return ;
		}
		
		
		// Rotating (x, 0, y) about Y and reading x and z back is a 2D rotation of the drag by
		// _rotate degrees.
		Quaternion q = Quaternion.Euler(0f, _rotate, 0f);
		Vector3 v = q * new Vector3(delta.x, 0f, delta.y);
		
		renderer.material.mainTextureOffset = renderer.material.mainTextureOffset + new Vector2(v.x, v.z);
	}
	
	protected void MouseMove()
	{
		// Old minus new position, divided by screen width and height, so a full-width drag to the
		// right subtracts 1 from the x offset.
		Vector3 deltaPos 	= _OldMousePos - Input.mousePosition;
		deltaPos.x /= Screen.currentResolution.width;
		deltaPos.y /= Screen.currentResolution.height;
		
		Move(deltaPos);
		
		_OldMousePos 	= Input.mousePosition;
	}
	
	protected void CheckMouseInputs()
	{
		MouseMove();
	}
	
	protected void CheckTouches()
	{
		// Panning only happens between PRESS and RELEASE or TAP in OnInput.
		if (false == pressed) {
			return ;
		}
		// Platforms other than iPhone and Android use the mouse path and return.
		switch (Application.platform) {
			// iPhone and Android
		case RuntimePlatform.IPhonePlayer :
		case RuntimePlatform.Android :
			break;
		default :
			MouseMove();
			return ;
		}
		
		int count = Input.touchCount;
		
		// Only a moving single touch pans; two touches do nothing.
		switch (count) {
		case 1 :
			if (TouchPhase.Moved == Input.GetTouch(0).phase) {
				UpdateOffset();
			}
			break;
		case 2 :
			break;
		}
	}

	
	protected void UpdateOffset()
	{
		Touch t = Input.GetTouch(0);
		// The touch delta is divided by the shorter screen side and negated, so its direction
		// matches the mouse path's old-minus-new delta.
		float min = Mathf.Min(Screen.currentResolution.width, Screen.currentResolution.height);
		Vector2 delta = t.deltaPosition / min;
		Move(-delta);
	}
	
	protected void LoadTexture(string filename)
	{
		Texture2D texture = TextureUtil.Load(filename);
		if (null == texture) {
			Debug.Log("LoadTexture Failed : " + filename);
			return ;
		}
		
		// The scale makes the texture fill a square region. An 800x600 image gives max 800 and
		// scale (1, 1.333).
		float max = Mathf.Max(texture.width, texture.height);
		
		ResetRotation();
		
		if (null == renderer || null == renderer.material) {
			Debug.Log("No Renderer or Material");
		}
		else
		{
			renderer.material.mainTexture = texture;
			renderer.material.mainTextureOffset = new Vector2(0f, 0f);
			renderer.material.mainTextureScale = new Vector2(max / texture.width, max / texture.height);
		}
		
		// Repeat wrapping means panning past the edges tiles the image.
		texture.wrapMode = TextureWrapMode.Repeat;
		
		_FilePathName = filename;
	}

	public void OnPickPhoto()
	{
		switch (Application.platform) {
		// Passes this object's name and the callback name so the picker can report back to
		// onSelectedImage. Other platforms do nothing here.
		case RuntimePlatform.Android:
        {
            CocoaBinding.SelectImage(name, "onSelectedImage", maxResolution);
            break;
        }
		case RuntimePlatform.IPhonePlayer:
			break;
		default:
			break;
		}
	}


	public override void OnInput(POINTER_INFO ptr)
	{
		if( !m_controlIsEnabled ) {
			return ;
		}
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:
			_Pressed = true;
			// The mouse position is recorded only on a real button-down, so the first MouseMove
			// delta starts from the press point.
			if (Input.GetMouseButtonDown(0)) {
				_OldMousePos = Input.mousePosition;
			}
			break;
		// Release and tap both end panning.
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			_Pressed = false;
			break;
		}
	}
	
	void OnNext()
	{
		if( null == faceCamera ) {
			Debug.Log("No Face Camera");
			return ;
		}
		
		faceCamera.Save(TextureUtil.tempCacheFilePath);
	}
	
	void OnBack()
	{
		GUIEventHandler.instance.GotoMainMenu();
	}

	#region Cocoa Binding
	
	protected void onSelectedImage(string filename)
	{
		Debug.Log("Path : " + filename);
		LoadTexture(filename);
	}
	
	#endregion
	
	public void didFinishPickingMediaWithInfo(string filename)
	{
		Debug.Log("Path : " + filename);
		LoadTexture(filename);
	}
	
	/// <summary>
	/// Reports a rejected file through the message box if one exists.
	/// </summary>
	public void didNotPickingImage()
	{
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return ;
		}
		
		mb.Begin(string.Empty, "Unavailable File Type\nPlease Select A Image File");
	}
}
