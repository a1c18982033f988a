// Stand-in for UnityEngine.Debug (Unity engine): log lines written to standard error, safe from any thread.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Debug
	{
		private static readonly object s_Lock = new object();

		/// <summary>
		/// Unity also has overloads taking a context Object; this stub has none.
		/// </summary>
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }

		public static void LogException(Exception exception) { Write("exception: ", exception); }

		public static void LogFormat(string format, params object[] args) { Write("", Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("warning: ", Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("error: ", Format(format, args)); }

		private static string Format(string format, object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		private static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (s_Lock)
			{
				Console.Error.WriteLine(prefix + text);
			}
		}
	}
}
