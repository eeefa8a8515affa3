using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using TaskEnumeration;
using TaskSchedulerInterop;
using TaskTriggerCollectionsExtended;

namespace TELLAVEL.EventWatcher.Schedules
{
	/// <summary>
	/// Opens, creates, deletes and lists the Task Scheduler's tasks.
	/// </summary>
	internal class TaskSchedulerService
	{
		private const string TaskClassId = "148BD520-A2AB-11CE-B11F-00AA00530503";
		private const string TaskInterfaceId = "148BD524-A2AB-11CE-B11F-00AA00530503";
		private const int ErrorFileExists = unchecked((int)0x80070050);
		private const uint NamesPerFetch = 16;

		private readonly ITaskScheduler scheduler = (ITaskScheduler)new CTaskScheduler();

		/// <summary>
		/// Creates a new, unsaved task. Throws ArgumentException when a task of that name exists,
		/// and returns null when the service refuses.
		/// </summary>
		public ScheduledTask CreateTask(string name)
		{
			Guid classId = new Guid(TaskClassId);
			Guid interfaceId = new Guid(TaskInterfaceId);
			object task = null;
			try
			{
				scheduler.NewWorkItem(name, ref classId, ref interfaceId, ref task);
			}
			catch (Exception ex) when (ex.HResult == ErrorFileExists)
			{
				throw new ArgumentException("A task named " + name + " already exists.", "name", ex);
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
			return new ScheduledTask(name, (ITaskTriggerCollectionEx)task);
		}

		/// <summary>
		/// Opens a saved task, or returns null when there is none of that name.
		/// </summary>
		public ScheduledTask OpenTask(string name)
		{
			Guid interfaceId = new Guid(TaskInterfaceId);
			object task = null;
			try
			{
				scheduler.Activate(name, ref interfaceId, ref task);
			}
			catch (FileNotFoundException)
			{
				return null;
			}
			return new ScheduledTask(name, (ITaskTriggerCollectionEx)task);
		}

		/// <summary>
		/// Deletes a task. A name that does not exist is ignored.
		/// </summary>
		public void DeleteTask(string name)
		{
			try
			{
				scheduler.RemoveTask(name);
			}
			catch (FileNotFoundException)
			{
			}
		}

		/// <summary>
		/// Returns the names of all tasks, without the ".job" that the service lists them with.
		/// </summary>
		public string[] GetTaskNames()
		{
			List<string> names = new List<string>();
			ITaskEnumerator enumerator = null;
			scheduler.EnumWorkItems(ref enumerator);
			int result;
			do
			{
				IntPtr array = IntPtr.Zero;
				uint fetched = 0;
				result = enumerator.Next(NamesPerFetch, ref array, ref fetched);
				for (int i = 0; i < fetched; i++)
				{
					string name = ScheduledTask.ReadString(Marshal.ReadIntPtr(array, i * IntPtr.Size));
					names.Add(name.EndsWith(".job", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name);
				}
				Marshal.FreeCoTaskMem(array);
			}
			while (result == 0);
			return names.ToArray();
		}
	}
}
