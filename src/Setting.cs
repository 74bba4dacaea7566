using System.Xml;

using UnityEngine;

/// <summary>
/// Build and server settings from Resources/setting.xml (root &lt;setting&gt;), read by XPath such as
/// "/setting/game/money". The file is loaded on first use. A missing key reads as the type's
/// default: "", 0 or false.
/// </summary>
public class Setting
{
	protected static Setting _instance = null;
	public static Setting instance
	{
		get
		{
			if( null == _instance )
				_instance = new Setting();
			return _instance;
		}
	}

	protected XmlDocument _doc = new XmlDocument();

	public Setting()
	{
		TextAsset asset = Resources.Load("setting") as TextAsset;
		if( null != asset )
			_doc.LoadXml( asset.text );
	}

	public string GetStringValue( string path )
	{
		XmlNode node = _doc.SelectSingleNode( path );
		return null == node ? string.Empty : node.InnerText.Trim();
	}

	/// <summary>
	/// "true" and "false" read as 1 and 0, so a flag can be read either way.
	/// </summary>
	public int GetIntValue( string path )
	{
		string value = GetStringValue( path ).ToLower();
		if( "true" == value ) return 1;
		if( "false" == value ) return 0;

		int result = 0;
		int.TryParse( value, out result );
		return result;
	}

	public bool GetBoolValue( string path )
	{
		string value = GetStringValue( path ).ToLower();
		return "true" == value || "1" == value;
	}
}
