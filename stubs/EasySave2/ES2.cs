// Stand-in for Easy Save 2's ES2: asks whether a save file, or a tag in it ("file?tag=name"), exists.
// A save file is a text file under Application.persistentDataPath (relative names are relative to
// it) holding one "tag<TAB>value" line per tag, values in the invariant culture.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ES2 {
	public static bool Exists(string identifier) {
		int query = identifier.IndexOf("?tag=");
		if (query < 0)
			return File.Exists(PathOf(identifier));
		string file = identifier.Substring(0, query);
		return File.Exists(PathOf(file)) && ReadTags(file).ContainsKey(identifier.Substring(query + 5));
	}

	internal static string PathOf(string file) {
		return Path.Combine(Application.persistentDataPath, file);
	}

	// The file's tags and their values in file order; none when there is no file.
	internal static Dictionary<string, string> ReadTags(string file) {
		Dictionary<string, string> tags = new Dictionary<string, string>();
		if (!File.Exists(PathOf(file)))
			return tags;
		foreach (string line in File.ReadAllLines(PathOf(file))) {
			int tab = line.IndexOf('\t');
			if (tab >= 0)
				tags[line.Substring(0, tab)] = line.Substring(tab + 1);
		}
		return tags;
	}
}
