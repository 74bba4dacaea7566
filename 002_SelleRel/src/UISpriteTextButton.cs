using UnityEngine;

public class UISpriteTextButton : UIButton {
	

	protected SpriteText[] sprites;

	protected override void	Start()
	{
		base.Start();
		
		// Children are only collected in play mode, so in edit mode sprites stays null and Hide
		// would throw on it.
		if (Application.isPlaying)
			sprites = GetComponentsInChildren<SpriteText>();
	}
	
	public override void Hide(bool tf)
	{
		base.Hide(tf);
		foreach (SpriteText textMesh in sprites) {
			textMesh.Hide(tf);
		}
	}
}
