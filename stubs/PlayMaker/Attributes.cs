// Stand-in for PlayMaker's editor attributes and their enums (ActionCategory, Tooltip, UIHint): they only describe actions
// to the editor.
using System;

namespace HutongGames.PlayMaker
{
	public enum ActionCategory
	{
		Device
	}

	public enum UIHint
	{
		Variable
	}

	public class ActionCategoryAttribute : Attribute
	{
		public readonly ActionCategory Category;

		public ActionCategoryAttribute(ActionCategory category)
		{
			Category = category;
		}
	}

	public class TooltipAttribute : Attribute
	{
		public readonly string Text;

		public TooltipAttribute(string text)
		{
			Text = text;
		}
	}

	public class UIHintAttribute : Attribute
	{
		public readonly UIHint Hint;

		public UIHintAttribute(UIHint hint)
		{
			Hint = hint;
		}
	}
}
