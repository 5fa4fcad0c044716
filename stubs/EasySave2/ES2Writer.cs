// Stand-in for Easy Save 2's ES2Writer: collects tagged values for a save file; Save() writes them
// into the file, keeping the tags already there that were not written again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class ES2Writer : IDisposable {
	string file;
	Dictionary<string, string> written = new Dictionary<string, string>();

	public static ES2Writer Create(string file) {
		ES2Writer writer = new ES2Writer();
		writer.file = file;
		return writer;
	}

	// A null string is stored as an empty one.
	public void Write<T>(T value, string tag) {
		written[tag] = Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public void Save() {
		Dictionary<string, string> tags = ES2.ReadTags(file);
		foreach (KeyValuePair<string, string> pair in written)
			tags[pair.Key] = pair.Value;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in tags)
			lines.Add(pair.Key + "\t" + pair.Value);
		string path = ES2.PathOf(file);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllLines(path, lines);
		written.Clear();
	}

	// Values written but not saved are dropped.
	public void Dispose() {
		written.Clear();
	}
}
