// Stands in for the GameSparks SDK core (GameSparks.Core): data, request and response bases.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameSparks.Core
{
	public class GSData
	{
		readonly Dictionary<string, object> data;

		public GSData() : this(new Dictionary<string, object>()) {}

		public GSData(Dictionary<string, object> data)
		{
			this.data = data;
		}

		internal void Set(string key, object value)
		{
			data[key] = value;
		}

		object Get(string key)
		{
			object value;
			return data.TryGetValue(key, out value) ? value : null;
		}

		public GSData GetGSData(string key)
		{
			return Get(key) as GSData;
		}

		public double? GetNumber(string key)
		{
			object value = Get(key);
			return value == null ? (double?)null : Convert.ToDouble(value);
		}

		public bool? GetBoolean(string key)
		{
			return Get(key) as bool?;
		}

		public string JSON
		{
			get { return JsonSerializer.Serialize(data); }
		}
	}

	public class GSTypedResponse
	{
		public GSData Errors { get; internal set; }
		public bool HasErrors { get { return Errors != null; } }
		public GSData BaseData { get; internal set; } = new GSData();
		public GSData ScriptData { get; internal set; }
	}

	/// <summary>
	/// Send answers before it returns. Every request but sign-in needs a signed-in player.
	/// </summary>
	public abstract class GSTypedRequest<TResponse> where TResponse : GSTypedResponse, new()
	{
		protected virtual bool needsPlayer { get { return true; } }

		/// <summary>Fills the response; returns an error text, or null on success.</summary>
		internal abstract string Answer(TResponse response);

		public void Send(Action<TResponse> callback)
		{
			TResponse response = new TResponse();
			string error = needsPlayer && GSServer.player == null ? "not signed in" : Answer(response);
			if (error != null) {
				response.Errors = new GSData(new Dictionary<string, object> { { "error", error } });
			}
			if (callback != null) {
				callback(response);
			}
		}
	}
}
