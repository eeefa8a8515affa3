using System;
using System.IO;

namespace TA.Common
{
	/// <summary>
	/// Appends one line per entry to a plain text log file in the temporary folder.
	/// </summary>
	public static class Log
	{
		public enum Modules { Schedule }
		public enum LogTypes { Error }

		private static readonly string filePath = Path.Combine(Path.GetTempPath(), "EventWatcher.log");

		private static readonly object fileLock = new object();

		/// <summary>
		/// Writes the time, module, type, both texts and the exception's type and message as one
		/// tab-separated line.
		/// </summary>
		public static void Write(Modules module, LogTypes logType, string message, string details, Exception ex)
		{
			string line = string.Join("\t", DateTime.Now.ToString("s"), module, logType, message, details, ex.GetType().FullName + ": " + ex.Message);
			lock (fileLock)
			{
				File.AppendAllText(filePath, line.Replace(Environment.NewLine, " ") + Environment.NewLine);
			}
		}
	}
}
