// Stand-in for the Windows Task Scheduler service, compiled in where the OS is not Windows
// (see src/EventWatcher.csproj). It is not the service: it keeps the tasks in memory, in one
// store shared by every CTaskScheduler of the process, and runs nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TaskEnumeration;
using TaskTriggerCollectionsExtended;

namespace TaskSchedulerInterop
{
	/// <summary>
	/// Stand-in for the scheduler class. Each slot does what the service's slot in that position
	/// does.
	/// </summary>
	internal class CTaskScheduler : ITaskScheduler
	{
		private const int ErrorFileExists = unchecked((int)0x80070050);

		/// <summary>
		/// The saved tasks by name. Task names are file names, so case does not count.
		/// </summary>
		private static readonly Dictionary<string, StandInTask> store = new Dictionary<string, StandInTask>(StringComparer.OrdinalIgnoreCase);

		public void SetTargetComputer(string pwszComputer) { throw new NotSupportedException(); }

		public void GetTargetComputer(ref IntPtr ppwszComputer) { throw new NotSupportedException(); }

		/// <summary>
		/// Enumerates the saved tasks' names, each ending in ".job".
		/// </summary>
		public void EnumWorkItems(ref ITaskEnumerator ppEnumWorkItems)
		{
			lock (store)
			{
				ppEnumWorkItems = new StandInEnumerator(store.Keys.Select(name => name + ".job").ToList());
			}
		}

		/// <summary>
		/// Opens a saved task. The caller gets a copy, so its changes count only once it saves.
		/// </summary>
		public void Activate(string pwszName, ref Guid riid, ref object ppUnk)
		{
			lock (store)
			{
				StandInTask task;
				if (!store.TryGetValue(pwszName, out task))
				{
					throw new FileNotFoundException("The task does not exist.", pwszName);
				}
				ppUnk = task.Copy();
			}
		}

		/// <summary>
		/// Deletes a saved task.
		/// </summary>
		public void RemoveTask(string pwszName)
		{
			lock (store)
			{
				if (!store.Remove(pwszName))
				{
					throw new FileNotFoundException("The task does not exist.", pwszName);
				}
			}
		}

		/// <summary>
		/// Creates a new task, which is not saved yet. A name in use is refused.
		/// </summary>
		public void NewWorkItem(string pwszTaskName, ref Guid rclsid, ref Guid riid, ref object ppUnk)
		{
			lock (store)
			{
				if (store.ContainsKey(pwszTaskName))
				{
					throw new COMException("The file exists.", ErrorFileExists);
				}
			}
			ppUnk = new StandInTask(pwszTaskName);
		}

		public void AddWorkItem(string pwszTaskName, ITaskTriggerCollectionEx pWorkItem) { throw new NotSupportedException(); }

		public void IsOfType(string pwszName, ref Guid riid) { throw new NotSupportedException(); }

		/// <summary>
		/// Writes a copy of the task to the store, replacing any task of that name.
		/// </summary>
		internal static void Save(string name, StandInTask task)
		{
			lock (store)
			{
				store[name] = task.Copy();
			}
		}
	}

	/// <summary>
	/// Stand-in for the service's work item enumerator: hands out the names as CoTaskMem strings
	/// in a CoTaskMem array, which the caller frees.
	/// </summary>
	internal class StandInEnumerator : ITaskEnumerator
	{
		private readonly List<string> names;
		private int position;

		internal StandInEnumerator(List<string> names)
		{
			this.names = names;
		}

		/// <summary>
		/// Returns 0 when it fetched celt names and 1 when fewer were left.
		/// </summary>
		public int Next(uint celt, ref IntPtr rgpwszNames, ref uint pceltFetched)
		{
			int count = (int)Math.Min(celt, (uint)(names.Count - position));
			rgpwszNames = count == 0 ? IntPtr.Zero : Marshal.AllocCoTaskMem(count * IntPtr.Size);
			for (int i = 0; i < count; i++)
			{
				Marshal.WriteIntPtr(rgpwszNames, i * IntPtr.Size, Marshal.StringToCoTaskMemUni(names[position++]));
			}
			pceltFetched = (uint)count;
			return count == celt ? 0 : 1;
		}

		public void Skip(uint celt) { throw new NotSupportedException(); }

		public void Reset() { throw new NotSupportedException(); }

		public void Clone(ref ITaskEnumerator ppEnumWorkItems) { throw new NotSupportedException(); }
	}
}
