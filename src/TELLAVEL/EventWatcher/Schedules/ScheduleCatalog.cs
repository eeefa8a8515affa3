using System.Collections;
using System.Collections.Generic;

namespace TELLAVEL.EventWatcher.Schedules
{
	/// <summary>
	/// The Task Scheduler seen as a catalogue of its tasks.
	/// </summary>
	internal class ScheduleCatalog
	{
		private readonly TaskSchedulerService service = new TaskSchedulerService();

		public ScheduledTaskList GetTasks()
		{
			return new ScheduledTaskList(service);
		}
	}

	/// <summary>
	/// The scheduler's saved tasks, opened as they are walked or asked for by name.
	/// </summary>
	internal class ScheduledTaskList : IEnumerable<ScheduledTask>
	{
		private readonly TaskSchedulerService service;

		internal ScheduledTaskList(TaskSchedulerService service)
		{
			this.service = service;
		}

		/// <summary>
		/// Returns the task of that name, or null when there is none.
		/// </summary>
		public ScheduledTask GetTask(string name)
		{
			return service.OpenTask(name);
		}

		public IEnumerator<ScheduledTask> GetEnumerator()
		{
			foreach (string name in service.GetTaskNames())
			{
				ScheduledTask task = service.OpenTask(name);
				if (task != null)
				{
					yield return task;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
