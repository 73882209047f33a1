// Stand-in for the Flurry analytics SDK: only the members the game calls. The session and its
// events stay in memory for tests to read; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
	public enum LogLevel
	{
		None,
		All
	}

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iosApiKey, string androidApiKey);
		void LogEvent(string eventName, Dictionary<string, string> parameters);
	}

	public class Flurry : MonoSingleton<Flurry>, IAnalytics
	{
		LogLevel logLevel = LogLevel.None;

		// The API key of the open session, null before StartSession.
		public string SessionKey { get; private set; }

		// The events logged in the session, each with a copy of its parameters.
		public List<(string name, Dictionary<string, string> parameters)> Events { get; } = new List<(string name, Dictionary<string, string> parameters)>();

		public void SetLogLevel(LogLevel level)
		{
			logLevel = level;
		}

		public void StartSession(string iosApiKey, string androidApiKey)
		{
			if (SessionKey != null)
			{
				return;
			}

			SessionKey = Application.platform == RuntimePlatform.IPhonePlayer ? iosApiKey : androidApiKey;

			if (logLevel != LogLevel.None)
			{
				Debug.Log("Flurry: session started with key " + SessionKey);
			}
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			if (SessionKey == null)
			{
				Debug.LogWarning("Flurry: no session, event " + eventName + " dropped");
				return;
			}

			Events.Add((eventName, parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>()));

			if (logLevel != LogLevel.None)
			{
				Debug.Log("Flurry: event " + eventName);
			}
		}
	}
}
