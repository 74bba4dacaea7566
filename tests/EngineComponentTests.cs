/*
 * Each test adds components to a fresh game object and moves time forward with Engine.Frame and
 * Engine.RunSeconds, then reads the scale, texture offset, text or enabled flag that the
 * components set. The constructor calls Engine.Reset, and xUnit builds a new instance for every
 * test, so no objects or time carry over from one test into the next frame loop. Assertions that
 * follow a RunSeconds call use a precision argument where the frame step can land on either side
 * of the exact value.
 */
using UnityEngine;
using Xunit;

// The small components Effect, FramesPerSecond, TextEffect and TextureAnimation, driven through the engine stand-in's frame loop.
public class EngineComponentTests
{
	public EngineComponentTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void EffectIsDestroyedOnlyAfterItsTime()
	{
		GameObject go = new GameObject("effect");
		go.AddComponent<Effect>().destroyTime = 0.5f;
		Engine.RunSeconds(0.4f);
		// A destroyed object compares equal to null even though the reference is still held, so
		// these checks need the overloaded equality. At 0.4 s the 0.5 s timer has not run out yet.
		Assert.True(go != null);
		Engine.RunSeconds(0.2f);
		Assert.True(go == null);
	}

	[Fact]
	public void FramesPerSecondShowsTheAveragedRate()
	{
		GameObject go = new GameObject("fps");
		GUIText text = go.AddComponent<GUIText>();
		go.AddComponent<FramesPerSecond>().updateInterval = 0.1f;
		Engine.RunSeconds(0.2f);
		Assert.Equal("50.00", text.text);
	}

	[Fact]
	public void FramesPerSecondWithoutGUITextDisablesItself()
	{
		FramesPerSecond fps = new GameObject("fps").AddComponent<FramesPerSecond>();
		Engine.Frame();
		Assert.False(fps.enabled);
	}

	[Fact]
	public void TextEffectGrowsLinearlyAndRestarts()
	{
		GameObject go = new GameObject("text");
		TextMesh mesh = go.AddComponent<TextMesh>();
		TextEffect effect = go.AddComponent<TextEffect>();
		effect.scaleAnimTime = 0.5f;
		Engine.RunSeconds(0.25f);
		// Halfway through the 0.5 s animation the scale is about 0.5. The check is to one decimal
		// place because the frame step need not land on 0.25 s exactly.
		Assert.Equal(0.5f, go.transform.localScale.x, 1);
		Engine.RunSeconds(0.5f);
		// Well past scaleAnimTime the scale is held at exactly 1, so this check takes no
		// precision.
		Assert.Equal(1f, go.transform.localScale.x);
		effect.StartEffect();
		Engine.Frame();
		// StartEffect sets the scale back near zero, and a single frame later it is still below
		// 0.1.
		Assert.True(go.transform.localScale.x < 0.1f);
		effect.SetText("KO");
		Assert.Equal("KO", mesh.text);
		effect.ShowHide(false);
		Assert.False(go.active);
	}

	[Fact]
	public void TextureAnimationStepsLoopsOrStops()
	{
		foreach (bool loop in new[] { true, false })
		{
			GameObject go = new GameObject("anim");
			go.AddComponent<MeshRenderer>().material = new Material();
			TextureAnimation anim = go.AddComponent<TextureAnimation>();
			anim.frameSize = new Vector2(0.25f, 0.25f);
			anim.fps = 10;
			anim.loop = loop;
			Engine.Frame();
			// The first frame shows the first tile. With 0.25 frames its x offset is 0 and its y
			// offset is 1 - 0.25 = 0.75.
			Assert.Equal(new Vector2(0f, 0.75f), go.renderer.material.GetTextureOffset("_MainTex"));
			Engine.RunSeconds(0.4f);
			// At 10 fps, 0.4 s later x has reached 3 × 0.25 = 0.75. Precision 2 allows for the
			// frame step.
			Assert.Equal(0.75f, go.renderer.material.GetTextureOffset("_MainTex").x, 2);
			Engine.RunSeconds(0.12f);
			// After another 0.12 s a looping animation is back at x 0, while a non-looping one
			// stays on 0.75.
			Assert.Equal(loop ? 0f : 0.75f, go.renderer.material.GetTextureOffset("_MainTex").x, 2);
		}
	}
}
