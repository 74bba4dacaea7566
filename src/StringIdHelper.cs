/*
 * Resolves the serialized id name to a StringTable.StringId on first read and caches it. Names not
 * defined in the enum become StringId.Null, and later edits to id are ignored.
 */
using System;
using UnityEngine;


[Serializable]
public class StringIdHelper 
{
	public string	id;
	
	protected StringTable.StringId? _strID;
	
	protected StringTable.StringId	strID
	{
		get{
			if (!_strID.HasValue)
			{
				if (Enum.IsDefined(typeof(StringTable.StringId), id))
				{
					_strID = (StringTable.StringId)(int)Enum.Parse(typeof(StringTable.StringId),id);
				}
				else
				{
					_strID = StringTable.StringId.Null;
				}
			}
			
			return _strID.Value;
		}
	}
	
	public string	Value
	{
		get{
			if (StringTable.instance == null)
				return string.Empty;
			return StringTable.instance.GetItem(strID);
		}
	}
}
