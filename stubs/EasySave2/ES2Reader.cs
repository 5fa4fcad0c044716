// Stand-in for Easy Save 2's ES2Reader: reads the tags of a save file as it was when the reader was
// created, converting each value to the type asked for.
using System;
using System.Collections.Generic;
using System.Globalization;

public class ES2Reader : IDisposable {
	Dictionary<string, string> tags;

	public static ES2Reader Create(string file) {
		ES2Reader reader = new ES2Reader();
		reader.tags = ES2.ReadTags(file);
		return reader;
	}

	public T Read<T>(string tag) {
		return (T)Convert.ChangeType(tags[tag], typeof(T), CultureInfo.InvariantCulture);
	}

	public void Dispose() {
		tags = null;
	}
}
