// Replaces Leguar.HiddenVars.HiddenVars (obfuscated value store) with a plain dictionary by key.
using System.Collections.Generic;

namespace Leguar.HiddenVars {

	/// <summary>
	/// Getters give a default for missing keys or other types; ints and floats read as each other.
	/// </summary>
	public class HiddenVars {

		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public int this[string key] {
			get { return GetInt(key); }
			set { SetInt(key, value); }
		}

		public void SetInt(string key, int value) {
			values[key] = value;
		}

		public int GetInt(string key) {
			return GetInt(key, 0);
		}

		public int GetInt(string key, int defaultValue) {
			object value;
			if (values.TryGetValue(key, out value) && (value is int || value is float)) {
				return System.Convert.ToInt32(value);
			}
			return defaultValue;
		}

		public void SetFloat(string key, float value) {
			values[key] = value;
		}

		public float GetFloat(string key) {
			object value;
			if (values.TryGetValue(key, out value) && (value is float || value is int)) {
				return System.Convert.ToSingle(value);
			}
			return 0f;
		}

		public void SetBool(string key, bool value) {
			values[key] = value;
		}

		public bool GetBool(string key) {
			object value;
			if (values.TryGetValue(key, out value) && value is bool) {
				return (bool)value;
			}
			return false;
		}
	}
}
