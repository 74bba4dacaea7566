/*
 * Fades the screen in from white over fadeInTime seconds, then plays the child Animation and
 * AudioSource once. When the clip finishes, it starts loading SceneNameToLoad in the background.
 * Update advances currentTime and OnGUI draws the fade from it. A profile fetch or create failure
 * reported through the RalratiaiOSListener callback also starts the scene load.
 */
using UnityEngine;

using Ralratia;

public class CI : MonoBehaviour
{
	public AnimationCurve fadeInCurve;
	public float fadeInTime = 1;
	public string SceneNameToLoad;

	protected AudioSource audioSrc;
	protected Animation anim;
	protected AnimationState animState;
	
	protected Color colorStart = Color.white;
	protected Color colorEnd = new Color(1, 1, 1, 0);

	protected float currentTime;
	protected UnityEngine.Texture2D whiteTexture;
	protected AsyncOperation ao;

	protected bool started = false;
	protected bool profile = false;
	
	void Start() 
	{
		audioSrc = GetComponentInChildren<AudioSource>();
		anim = GetComponentInChildren<Animation>();

		// A 1x1 white texture that OnGUI stretches over the whole screen; its tint alpha does the
		// fading.
		whiteTexture = new UnityEngine.Texture2D(1, 1);
		whiteTexture.SetPixel(0,0,UnityEngine.Color.white);
		whiteTexture.Apply();

		RalratiaiOSListener.onStateChange = new RalratiaiOSListener.ProfileState(onProfileStateChange);
	}

	void Update() 
	{
		if(currentTime < fadeInTime)
		{
			currentTime += Time.deltaTime;
			
			// Runs once, because started stays true and currentTime stops growing after it reaches
			// fadeInTime.
			if(!started && currentTime >= fadeInTime)
			{
				if(null != anim && !anim.isPlaying)
				{
					anim.Play();
					// animState is set only when this component starts the animation, so with no
					// Animation child the load below never fires from here.
					animState = anim[anim.clip.name];
				}
				
				if(null != audioSrc && !audioSrc.isPlaying)
				{
					audioSrc.Play();
				}
				
				started = true;
			}
		}	
		
		// normalizedTime reaches 1 at the end of one pass of the clip; profile stops this path
		// from loading again on later frames.
		if(!profile && null != animState && (1f <= animState.normalizedTime))
		{
			profile = true;
			LoadGameScene();
		}
	}

	void OnGUI() 
	{
		if(currentTime > fadeInTime)
			return;
		
		UnityEngine.Color previousColor = UnityEngine.GUI.color;
		// Example: fadeInTime 1 and currentTime 0.5 give 0.5; if the curve maps that to 0.5, the
		// overlay is white at half alpha.
		float curveTime = fadeInCurve.Evaluate(UnityEngine.Mathf.Clamp01(currentTime / fadeInTime));
		UnityEngine.GUI.color = UnityEngine.Color.Lerp(colorStart, colorEnd, curveTime);
		UnityEngine.GUI.DrawTexture(new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), whiteTexture);
		UnityEngine.GUI.color = previousColor;
	}
	
	void LoadGameScene()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		// An empty SceneNameToLoad skips the load.
		if(SceneNameToLoad.Length > 0)
		{
			ao = Application.LoadLevelAsync(SceneNameToLoad);
		}
	}

	public void SendProfileData()
	{
		RalratiaHelper.sendProfileData();
	}
	
	public void onProfileStateChange (eProfileState state)
	{
		switch (state)
		{
		case eProfileState.fetch_fail:
		case eProfileState.create_fail:
			LoadGameScene();
			break;
		case eProfileState.fetch_done:
		default:
			break;
		}
	}	

}
