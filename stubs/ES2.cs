// Stand-in for Easy Save 2 (ES2), the asset-store save plug-in: only the calls the game makes.
// A save is a text file in Application.persistentDataPath with one line per tag, "name=value"
// (int, float, bool or string, invariant culture), so a save can also be written by hand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class ES2
{
	/// <summary>
	/// Saves value under the tag of "file?tag=name": that tag's line is rewritten (or added), the
	/// others are kept.
	/// </summary>
	public static void Save<T>(T value, string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
		string line = tag + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
		int index = Find(lines, tag);
		if (index < 0)
		{
			lines.Add(line);
		}
		else
		{
			lines[index] = line;
		}
		string folder = Path.GetDirectoryName(file);
		if (folder != "")
		{
			Directory.CreateDirectory(folder);
		}
		File.WriteAllLines(file, lines);
	}

	/// <summary>
	/// Loads the value of the tag of "file?tag=name"; a missing file or tag throws, as in ES2.
	/// </summary>
	public static T Load<T>(string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		if (!File.Exists(file))
		{
			throw new FileNotFoundException("ES2: no save file " + file, file);
		}
		string[] lines = File.ReadAllLines(file);
		int index = Find(lines, tag);
		if (index < 0)
		{
			throw new KeyNotFoundException("ES2: no tag " + tag + " in " + file);
		}
		string value = lines[index].Substring(lines[index].IndexOf('=') + 1);
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "file": whether the save file exists; "file?tag=name": whether it also holds that tag.
	/// </summary>
	public static bool Exists(string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		return File.Exists(file) && (tag == null || Find(File.ReadAllLines(file), tag) >= 0);
	}

	static void Split(string identifier, out string file, out string tag)
	{
		int q = identifier.IndexOf("?tag=", StringComparison.Ordinal);
		file = Path.Combine(Application.persistentDataPath, q < 0 ? identifier : identifier.Substring(0, q));
		tag = q < 0 ? null : identifier.Substring(q + 5);
	}

	static int Find(IList<string> lines, string tag)
	{
		for (int i = 0; i < lines.Count; i++)
		{
			int eq = lines[i].IndexOf('=');
			if (eq > 0 && lines[i].Substring(0, eq).Trim() == tag)
			{
				return i;
			}
		}
		return -1;
	}
}
