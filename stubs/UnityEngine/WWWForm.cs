// Stand-in for Unity's WWWForm: keeps a form's text fields and files for the service that posts it.
using System.Collections.Generic;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string fieldName, byte[] contents, string fileName)> files = new List<(string, byte[], string)>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) {
			files.Add((fieldName, contents, fileName));
		}
	}
}
