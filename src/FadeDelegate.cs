/*
 * Draws a full-screen tint in every GUI pass by stretching a lazily built 1x1 white texture over
 * the screen in fade_color, which starts black and is set by ApplyFadeColor; the last instance to
 * Awake becomes Instance.
 */
using UnityEngine;

//	フェードパネルへのカラーとか持たせる用で。


public class FadeDelegate : MonoBehaviour {
	
	public static FadeDelegate Instance
	{
		get{ return _instance;}
	}
	
	
	private static FadeDelegate _instance;

	private Color fade_color = Color.black;

	private Texture2D _whiteTexture;

	void Awake( ){
		_instance	= this;
	}

	public void ApplyFadeColor(Color c)
	{
		fade_color = c;
	}

	void OnGUI( )
	        {
		Color temp = GUI.color;
		GUI.color = fade_color; //色を変更
		GUI.DrawTexture( new Rect(0,0,Screen.width,Screen.height), whiteTexture );
		GUI.color= temp;
	        }
	
	Texture2D whiteTexture{
		get{
			if( _whiteTexture == null ){
				Texture2D texture = new Texture2D(1 ,1);
				texture.SetPixel( 0 ,0, Color.white );
				texture.Apply();
				_whiteTexture = texture;
			}
			return _whiteTexture;
		}
	}

}
