// Stand-in for the JSONObject asset-store plug-in: objects of numeric fields and arrays, printed as compact JSON.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class JSONObject
{
	public enum Type { NULL, NUMBER, OBJECT, ARRAY }

	public Type type;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	string nombre;

	public JSONObject(Type t) { type = t; }

	public int Count => list.Count;

	public void AddField(string name, int val) => AjouterChamp(name, val.ToString(CultureInfo.InvariantCulture));
	public void AddField(string name, float val) => AjouterChamp(name, val.ToString(CultureInfo.InvariantCulture));

	void AjouterChamp(string name, string valeur)
	{
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(new JSONObject(Type.NUMBER) { nombre = valeur });
	}

	public void Add(JSONObject obj)
	{
		type = Type.ARRAY;
		list.Add(obj);
	}

	public void Clear()
	{
		list.Clear();
		keys.Clear();
	}

	/// <summary>
	/// The pretty flag is ignored here, so output is always compact; the plug-in's Print(true) adds
	/// line breaks and indentation.
	/// </summary>
	public string Print(bool pretty)
	{
		switch (type)
		{
			case Type.NUMBER:
				return nombre;
			case Type.OBJECT:
				return "{" + string.Join(",", keys.Select((k, i) => "\"" + k + "\":" + list[i].Print(pretty))) + "}";
			case Type.ARRAY:
				return "[" + string.Join(",", list.Select(o => o.Print(pretty))) + "]";
			default:
				return "null";
		}
	}
}
