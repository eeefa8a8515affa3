using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TaskTriggerCollectionsExtended;
using TimeInterop;

namespace TELLAVEL.EventWatcher.Schedules
{
	/// <summary>
	/// A task of the Task Scheduler. Changes reach the schedule only on Save.
	/// </summary>
	internal class ScheduledTask
	{
		private readonly string name;
		private readonly ITaskTriggerCollectionEx iTask;

		internal ScheduledTask(string name, ITaskTriggerCollectionEx iTask)
		{
			this.name = name;
			this.iTask = iTask;
			Triggers = new TriggerList(iTask);
		}

		public TriggerList Triggers { get; private set; }

		public string GetName()
		{
			return name;
		}

		public void SetApplicationName(string applicationName)
		{
			iTask.SetApplicationName(applicationName);
		}

		public string GetApplicationName()
		{
			IntPtr text = IntPtr.Zero;
			iTask.GetApplicationName(ref text);
			return ReadString(text);
		}

		public void SetParameters(string parameters)
		{
			iTask.SetParameters(parameters);
		}

		public string GetParameters()
		{
			IntPtr text = IntPtr.Zero;
			iTask.GetParameters(ref text);
			return ReadString(text);
		}

		/// <summary>
		/// Sets the minutes the system must be idle, keeping the deadline already set.
		/// </summary>
		public void SetIdleWaitMinutes(short idleMinutes)
		{
			ushort idle = 0, deadline = 0;
			iTask.GetIdleWait(ref idle, ref deadline);
			iTask.SetIdleWait((ushort)idleMinutes, deadline);
		}

		public short GetIdleWaitMinutes()
		{
			ushort idle = 0, deadline = 0;
			iTask.GetIdleWait(ref idle, ref deadline);
			return (short)idle;
		}

		public void SetFlags(TaskFlags flags)
		{
			iTask.SetFlags((uint)flags);
		}

		public void SetPriority(ProcessPriorityClass priority)
		{
			iTask.SetPriority((uint)priority);
		}

		/// <summary>
		/// An empty account name is the system account, which takes no password.
		/// </summary>
		public void SetAccountInformation(string accountName, string password)
		{
			IntPtr nativePassword = string.IsNullOrEmpty(accountName) ? IntPtr.Zero : Marshal.StringToCoTaskMemUni(password);
			try
			{
				iTask.SetAccount(accountName, nativePassword);
			}
			finally
			{
				Marshal.FreeCoTaskMem(nativePassword);
			}
		}

		public void SetComment(string comment)
		{
			iTask.SetComment(comment);
		}

		public string GetComment()
		{
			IntPtr text = IntPtr.Zero;
			iTask.GetComment(ref text);
			return ReadString(text);
		}

		public void SetCreator(string creator)
		{
			iTask.SetCreator(creator);
		}

		/// <summary>
		/// DateTime.MinValue when the task has never run.
		/// </summary>
		public DateTime GetMostRecentRunTime()
		{
			SystemTime time = new SystemTime();
			iTask.GetMostRecentRunTime(ref time);
			return ToDateTime(time);
		}

		/// <summary>
		/// DateTime.MinValue when no trigger gives a next run.
		/// </summary>
		public DateTime GetNextRunTime()
		{
			SystemTime time = new SystemTime();
			iTask.GetNextRunTime(ref time);
			return ToDateTime(time);
		}

		/// <summary>
		/// Writes the task to the schedule.
		/// </summary>
		public void Save()
		{
			((IPersistFile)iTask).Save(null, true);
		}

		/// <summary>
		/// Reads a string that the scheduler handed back and frees it.
		/// </summary>
		internal static string ReadString(IntPtr text)
		{
			string value = Marshal.PtrToStringUni(text);
			Marshal.FreeCoTaskMem(text);
			return value;
		}

		private static DateTime ToDateTime(SystemTime time)
		{
			return time.Year == 0 ? DateTime.MinValue : new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Milliseconds);
		}
	}

	/// <summary>
	/// The triggers of a task, each read back as the trigger class of its type.
	/// </summary>
	internal class TriggerList
	{
		private readonly ITaskTriggerCollectionEx iTask;

		internal TriggerList(ITaskTriggerCollectionEx iTask)
		{
			this.iTask = iTask;
		}

		public int Count
		{
			get
			{
				ushort count = 0;
				iTask.GetTriggerCount(ref count);
				return count;
			}
		}

		public Trigger this[int index]
		{
			get
			{
				ITaskTrigger iTrigger = null;
				iTask.GetTrigger((ushort)index, ref iTrigger);
				return Trigger.Read(iTrigger);
			}
		}

		/// <summary>
		/// Creates a trigger in the task and writes the given trigger to it.
		/// </summary>
		public void Add(Trigger trigger)
		{
			ushort index = 0;
			ITaskTrigger iTrigger = null;
			iTask.AddTrigger(ref index, ref iTrigger);
			trigger.Bind(iTrigger);
		}
	}
}
