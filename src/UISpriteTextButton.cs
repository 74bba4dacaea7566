using UnityEngine;

public class UISpriteTextButton : UIButton {
	

	protected SpriteText[] sprites;

	protected override void	Start()
	{
		base.Start();
		
		// Children are only collected in play mode, so in edit mode sprites stays null and Hide
		// skips them.
		if (Application.isPlaying)
			sprites = GetComponentsInChildren<SpriteText>();
	}
	
	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (sprites == null && Application.isPlaying)
			sprites = GetComponentsInChildren<SpriteText>();
		if (sprites == null)
			return;
		foreach (SpriteText textMesh in sprites) {
			textMesh.Hide(tf);
		}
	}
}
