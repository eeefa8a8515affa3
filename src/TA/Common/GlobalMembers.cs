using System;
using System.Diagnostics;
using System.IO;

namespace TA.Common
{
	/// <summary>
	/// Values and helpers that the whole product shares.
	/// </summary>
	public static class GlobalMembers
	{
		/// <summary>
		/// True where the Task Scheduler can be created, so scheduled jobs can be managed.
		/// </summary>
		public static readonly bool jobCapable = CanCreateTaskScheduler();

		/// <summary>
		/// Path of schtasks.exe in the system folder.
		/// </summary>
		public static readonly string schtasks = Path.Combine(Environment.SystemDirectory, "schtasks.exe");

		/// <summary>
		/// Path of rundll32.exe in the system folder.
		/// </summary>
		public static readonly string rundll32 = Path.Combine(Environment.SystemDirectory, "rundll32.exe");

		/// <summary>
		/// Writes an error entry to the system event log under the given source. It never throws,
		/// since it is called from catch blocks.
		/// </summary>
		public static void writeEventLogEntry(string source, string message)
		{
			try
			{
				EventLog.WriteEntry(source, message, EventLogEntryType.Error);
			}
			catch
			{
			}
		}

		private static bool CanCreateTaskScheduler()
		{
			try
			{
				return new TaskSchedulerInterop.CTaskScheduler() is TaskSchedulerInterop.ITaskScheduler;
			}
			catch
			{
				return false;
			}
		}
	}
}
