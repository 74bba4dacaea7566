/*
 * Renders a child camera once into a temporary texture and saves the frame to TextureUtil's
 * temporary cache file. It then dresses GameManager's enemy athlete with that image and opens the
 * boxer name panel. Save starts the render, OnPostRender captures it, and the following Update
 * cleans up.
 */
using UnityEngine;

	public class CustomFaceCamera : MonoBehaviour {
	protected string _filename;
	protected Camera _camera;
	protected bool _saved;
	public int size = 256;
	
	public void Save(string filename)
	{
		gameObject.SetActiveRecursively(true);
		
		_filename = filename;
		
		if( (bool)_camera )
		{
			_camera.enabled = true;
			// A 256 by 256 temporary texture with a 32-bit depth buffer, released in Update once
			// the capture is saved.
			_camera.targetTexture = RenderTexture.GetTemporary(256, 256, 32);
			_camera.Render();
			
			_saved = false;
		}
		else
		{
			Debug.Log("No Camera, Fuck!");
		}
	}
	
	private void Awake ()
	{
		if( null == gameObject )
		{
			return;
		}
		
		_camera = gameObject.GetComponentInChildren<Camera>();
		
		if( null == _camera )
		{
			return;
		}
		
		// Kept disabled so that it renders only when Save asks.
		_camera.enabled = false;
	}
	
	private void Update()
	{
		if( !_saved )
		{
			return;
		}
		
		_camera.enabled = false;
		
		RenderTexture.ReleaseTemporary(_camera.targetTexture);
		
		gameObject.SetActiveRecursively(false);
	}
	
	private void OnPostRender()
	{
		if( _saved )
		{
			return;
		}
		
		if( null == _camera )
		{
			Debug.Log("CustomFaceCamera : We don't have the camera");
			return;
		}
		
		RenderTexture renderTexture = _camera.targetTexture;
		
		if( null == renderTexture )
		{
			Debug.Log("CustomFaceCamera : No Target Texture");
			return;
		}
		
		Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
		
		// ReadPixels copies from the active render target, which here is the camera's target
		// texture right after it has rendered.
		texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
		texture.Apply();
		
		TextureUtil.Save(texture, TextureUtil.tempCacheFilePath);
		
		Destroy(texture);
		
		_saved = true;
		
		OnSaveSuccess();
	}
	
	private void OnSaveSuccess()
	{
		Athlete player = GameManager.instance.enemy;
		
		ResourceManager.UnloadTexture(TextureUtil.tempCacheFilePath);
		ShopData.instance.DressUp(player, ShopData.instance.currentWearings, TextureUtil.tempCacheFilePath);
		GUIEventHandler.instance.BringInBoxerNamePanel();
	}
}
