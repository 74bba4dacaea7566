// Stand-in for the maker's LitJson fork MaldivesUnity.LitJson: hands on to the NuGet package LitJson.
// The fork's JsonAttrib(Name = "...") maps a JSON key to a member of another name when ToObject<T>
// fills an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Lit = LitJson;

namespace MaldivesUnity.LitJson
{
	/// <summary>Gives the JSON key that fills the marked property or field.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class JsonAttribAttribute : Attribute
	{
		public string Name;
	}

	/// <summary>A JSON value (object, array, string, number, bool) over LitJson.JsonData.</summary>
	public class JsonData
	{
		readonly Lit.JsonData _data;

		public JsonData() : this(new Lit.JsonData()) { }

		JsonData(Lit.JsonData data) { _data = data; }

		internal static JsonData Wrap(Lit.JsonData data) { return data == null ? null : new JsonData(data); }

		public JsonData this[string prop_name]
		{
			get { return Wrap(_data[prop_name]); }
			set { _data[prop_name] = value == null ? null : value._data; }
		}

		public static implicit operator JsonData(int data) { return new JsonData(new Lit.JsonData(data)); }

		public static implicit operator JsonData(string data) { return new JsonData(new Lit.JsonData(data)); }

		public static explicit operator int(JsonData data) { return (int)data._data; }

		public static explicit operator long(JsonData data) { return (long)data._data; }

		public string ToJson() { return _data.ToJson(); }

		public override string ToString() { return _data.ToString(); }
	}

	public static class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			return JsonData.Wrap(Lit.JsonMapper.ToObject(json));
		}

		/// <summary>Fills a T from the JSON text; keys named by a JsonAttrib are first renamed to
		/// the member they fill, in nested objects and lists too.</summary>
		public static T ToObject<T>(string json)
		{
			Lit.JsonData data = Lit.JsonMapper.ToObject(json);
			return Lit.JsonMapper.ToObject<T>(Rename(data, typeof(T)).ToJson());
		}

		static Lit.JsonData Rename(Lit.JsonData data, Type type)
		{
			if (data == null)
				return null;
			if (data.IsArray)
			{
				Type element = ElementType(type);
				Lit.JsonData list = new Lit.JsonData();
				list.SetJsonType(Lit.JsonType.Array);
				for (int i = 0; i < data.Count; i++)
					list.Add(Rename(data[i], element));
				return list;
			}
			if (!data.IsObject)
				return data;

			Lit.JsonData result = new Lit.JsonData();
			result.SetJsonType(Lit.JsonType.Object);
			foreach (DictionaryEntry entry in (IDictionary)data)
			{
				string key = (string)entry.Key;
				Type memberType = MemberFor(type, ref key);
				result[key] = Rename((Lit.JsonData)entry.Value, memberType);
			}
			return result;
		}

		/// <summary>Finds the member that the JSON key fills: one whose JsonAttrib names the key
		/// (the key becomes the member name), else one of that name. Returns its type, or null.</summary>
		static Type MemberFor(Type type, ref string key)
		{
			if (type == null)
				return null;
			if (typeof(IDictionary).IsAssignableFrom(type) && type.IsGenericType)
				return type.GetGenericArguments()[1];
			Type byName = null;
			foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				Type memberType = member is PropertyInfo p ? p.PropertyType : member is FieldInfo f ? f.FieldType : null;
				if (memberType == null)
					continue;
				JsonAttribAttribute attrib = member.GetCustomAttribute<JsonAttribAttribute>();
				if (attrib != null && attrib.Name == key)
				{
					key = member.Name;
					return memberType;
				}
				if (member.Name == key)
					byName = memberType;
			}
			return byName;
		}

		static Type ElementType(Type type)
		{
			if (type == null)
				return null;
			if (type.IsArray)
				return type.GetElementType();
			foreach (Type i in type.GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
					return i.GetGenericArguments()[0];
			return null;
		}
	}
}
