// Stand-in for a task of the Windows Task Scheduler service, compiled in where the OS is not
// Windows (see src/EventWatcher.csproj). It holds what the slots set and reaches the stand-in's
// store only through IPersistFile.Save.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TaskTriggerCollectionsExtended;
using TELLAVEL.EventWatcher.Schedules;
using TimeInterop;

namespace TaskSchedulerInterop
{
	/// <summary>
	/// Stand-in for a task. Each slot does what the service's slot in that position does.
	/// </summary>
	internal class StandInTask : ITaskTriggerCollectionEx, IPersistFile
	{
		private readonly string name;
		private List<StandInTrigger> triggers = new List<StandInTrigger>();
		private string application = string.Empty;
		private string parameters = string.Empty;
		private string comment = string.Empty;
		private string creator = string.Empty;
		private string accountName;
		private string password;
		private uint flags;
		private uint priority;
		private ushort idleMinutes;
		private ushort deadlineMinutes;

		internal StandInTask(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// A copy with copies of its triggers, so that the copy and the original change apart.
		/// </summary>
		internal StandInTask Copy()
		{
			StandInTask copy = (StandInTask)MemberwiseClone();
			copy.triggers = triggers.Select(trigger => new StandInTrigger { Data = trigger.Data }).ToList();
			return copy;
		}

		/// <summary>Create trigger.</summary>
		public void AddTrigger(ref ushort plNewTrigger, ref ITaskTrigger ppTrigger)
		{
			StandInTrigger trigger = new StandInTrigger();
			triggers.Add(trigger);
			plNewTrigger = (ushort)(triggers.Count - 1);
			ppTrigger = trigger;
		}

		/// <summary>
		/// Throws NotSupportedException, unlike the service's task, which removes the trigger at
		/// that index; every other member here that only throws also does real work in the service.
		/// </summary>
		public void RemoveTrigger(ushort iTrigger) { throw new NotSupportedException(); }

		public void GetTriggerCount(ref ushort plCount)
		{
			plCount = (ushort)triggers.Count;
		}

		public void GetTrigger(ushort iTrigger, ref ITaskTrigger ppTrigger)
		{
			ppTrigger = triggers[iTrigger];
		}

		public void GetTriggerString(ushort iTrigger, ref IntPtr ppwszTrigger) { throw new NotSupportedException(); }

		public void GetRunTimes(ref SystemTime pstBegin, ref SystemTime pstEnd, ref ushort pCount, ref IntPtr rgstTaskTimes) { throw new NotSupportedException(); }

		/// <summary>Get next run time: the earliest of the triggers' next runs, zero when none has one.</summary>
		public void GetNextRunTime(ref SystemTime pstNextRun)
		{
			DateTime now = DateTime.Now;
			DateTime[] runs = triggers.Select(trigger => trigger.NextRun(now)).Where(run => run != DateTime.MinValue).ToArray();
			pstNextRun = new SystemTime();
			if (runs.Length > 0)
			{
				DateTime next = runs.Min();
				pstNextRun.Year = (ushort)next.Year;
				pstNextRun.Month = (ushort)next.Month;
				pstNextRun.DayOfWeek = (ushort)next.DayOfWeek;
				pstNextRun.Day = (ushort)next.Day;
				pstNextRun.Hour = (ushort)next.Hour;
				pstNextRun.Minute = (ushort)next.Minute;
			}
		}

		public void SetIdleWait(ushort wIdleMinutes, ushort wDeadlineMinutes)
		{
			idleMinutes = wIdleMinutes;
			deadlineMinutes = wDeadlineMinutes;
		}

		public void GetIdleWait(ref ushort pwIdleMinutes, ref ushort pwDeadlineMinutes)
		{
			pwIdleMinutes = idleMinutes;
			pwDeadlineMinutes = deadlineMinutes;
		}

		public void RunNow() { throw new NotSupportedException(); }

		public void StopRun() { throw new NotSupportedException(); }

		public void EditWorkItem(uint hParent, uint dwReserved) { throw new NotSupportedException(); }

		/// <summary>Get most recent run time: zero, since the stand-in runs nothing.</summary>
		public void GetMostRecentRunTime(ref SystemTime pstLastRun)
		{
			pstLastRun = new SystemTime();
		}

		public void GetStatus(ref int phrStatus) { throw new NotSupportedException(); }

		public void GetExitCode(ref uint pdwExitCode) { throw new NotSupportedException(); }

		public void SetComment(string pwszComment)
		{
			comment = pwszComment;
		}

		public void GetComment(ref IntPtr ppwszComment)
		{
			ppwszComment = Marshal.StringToCoTaskMemUni(comment);
		}

		public void SetCreator(string pwszCreator)
		{
			creator = pwszCreator;
		}

		public void GetCreator(ref IntPtr ppwszCreator) { throw new NotSupportedException(); }

		public void SetWorkItemData(ushort cData, byte[] rgData) { throw new NotSupportedException(); }

		public void GetWorkItemData(ref ushort pcData, ref IntPtr prgData) { throw new NotSupportedException(); }

		public void SetErrorRetryCount(ushort wRetryCount) { throw new NotSupportedException(); }

		public void GetErrorRetryCount(ref ushort pwRetryCount) { throw new NotSupportedException(); }

		public void SetErrorRetryInterval(ushort wRetryInterval) { throw new NotSupportedException(); }

		public void GetErrorRetryInterval(ref ushort pwRetryInterval) { throw new NotSupportedException(); }

		public void SetFlags(uint dwFlags)
		{
			flags = dwFlags;
		}

		public void GetFlags(ref uint dwFlags) { throw new NotSupportedException(); }

		/// <summary>Set account information: an empty account name is the system account, with no password.</summary>
		public void SetAccount(string pwszAccountName, IntPtr pwszPassword)
		{
			accountName = pwszAccountName;
			password = Marshal.PtrToStringUni(pwszPassword);
		}

		public void GetAccount(ref IntPtr ppwszAccountName) { throw new NotSupportedException(); }

		public void SetApplicationName(string pwszApplicationName)
		{
			application = pwszApplicationName;
		}

		public void GetApplicationName(ref IntPtr ppwszApplicationName)
		{
			ppwszApplicationName = Marshal.StringToCoTaskMemUni(application);
		}

		public void SetParameters(string pwszParameters)
		{
			parameters = pwszParameters;
		}

		public void GetParameters(ref IntPtr ppwszParameters)
		{
			ppwszParameters = Marshal.StringToCoTaskMemUni(parameters);
		}

		public void SetWorkingDirectory(string pwszWorkingDirectory) { throw new NotSupportedException(); }

		public void GetWorkingDirectory(ref IntPtr ppwszWorkingDirectory) { throw new NotSupportedException(); }

		public void SetPriority(uint dwPriority)
		{
			priority = dwPriority;
		}

		public void GetPriority(ref uint pdwPriority) { throw new NotSupportedException(); }

		public void SetTaskFlags(uint dwFlags) { throw new NotSupportedException(); }

		public void GetTaskFlags(ref uint pdwFlags) { throw new NotSupportedException(); }

		public void SetMaxRunTime(uint dwMaxRunTime) { throw new NotSupportedException(); }

		public void GetMaxRunTime(ref uint pdwMaxRunTime) { throw new NotSupportedException(); }

		public void GetClassID(out Guid pClassID) { throw new NotSupportedException(); }

		public int IsDirty() { throw new NotSupportedException(); }

		public void Load(string pszFileName, int dwMode) { throw new NotSupportedException(); }

		/// <summary>Writes the task to the stand-in's store.</summary>
		public void Save(string pszFileName, bool fRemember)
		{
			// The file name and remember flag are ignored, so the task is always stored under its
			// own name. The service's IPersistFile.Save writes to the given file when one is
			// passed, and to the task's own file only on null, which is what ScheduledTask.Save
			// passes.
			CTaskScheduler.Save(name, this);
		}

		public void SaveCompleted(string pszFileName) { throw new NotSupportedException(); }

		public void GetCurFile(out string ppszFileName) { throw new NotSupportedException(); }
	}
}
