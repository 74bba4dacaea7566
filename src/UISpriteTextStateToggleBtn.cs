/*
 * Toggle button that also recolors its child SpriteTexts by state. Start sorts the children into
 * groups by name, and each SetToggleState paints every group with the color at that state's index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpriteTextStateToggleBtn : UIStateToggleBtn
{
	public enum eStateIndex { On, Off }

	[System.Serializable]
	public class SpriteTextColorParam
	{
		public string NameContains;
		public Color[] Colors;

		[System.NonSerialized]
		protected List<SpriteText> _Sprites = new List<SpriteText>();

		public List<SpriteText> sprites {
			get { return _Sprites; }
		}

		public void AddSprite( SpriteText s ) { sprites.Add(s); }

        public void SetToggleState( int s ) {
			// A state without a matching color leaves that group's color unchanged.
			if( s >= Colors.Length )
				return;
			
			Color c = Colors[s];
			foreach( SpriteText Text in sprites )
				Text.SetColor( c );
		}
	}

	public SpriteTextColorParam[] _params;

	protected override void Start()
	{
		base.Start();

		if( _params != null )
		{
            SpriteText[] SpriteTexts = GetComponentsInChildren<SpriteText>();
			foreach( SpriteText Text in SpriteTexts )
			{
				foreach( SpriteTextColorParam Param in _params )
				{
					// A text joins only the first group whose NameContains appears in its name.
					if( Text.name.Contains( Param.NameContains ) )
					{
						Param.AddSprite( Text );
						break;
					}
				}
			}
		}
	}
	
	public override void SetToggleState( int s )
	{
		base.SetToggleState( s );

		if( _params != null )
		{
			foreach( SpriteTextColorParam Param in _params )
				Param.SetToggleState( s );
		}
	}
}
