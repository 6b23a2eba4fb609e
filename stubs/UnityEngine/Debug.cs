// Stand-in for the Unity engine (UnityEngine): Debug, one line per message through EngineHost.LogHandler.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string line)
		{
			System.Action<string> handler = EngineHost.LogHandler;
			if (handler != null)
			{
				handler(line);
			}
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Write(Text(message));
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Write("Error: " + Text(message));
		}

		/// <summary>"Exception: Type: message (at Class.Method)", the place where it was thrown.</summary>
		public static void LogException(System.Exception exception)
		{
			string place = "";
			StackFrame frame = new StackTrace(exception).GetFrame(0);
			if (frame != null && frame.GetMethod() != null)
			{
				place = " (at " + frame.GetMethod().DeclaringType + "." + frame.GetMethod().Name + ")";
			}
			Write("Exception: " + exception.GetType().Name + ": " + exception.Message + place);
		}
	}
}
