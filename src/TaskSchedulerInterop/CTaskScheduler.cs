using System.Runtime.InteropServices;

namespace TaskSchedulerInterop
{
	/// <summary>
	/// The Task Scheduler's COM class. Creating it starts the service's scheduler object, which
	/// is reached through ITaskScheduler.
	/// </summary>
	[ComImport()]
	[Guid("148BD52A-A2AB-11CE-B11F-00AA00530503")]
	internal class CTaskScheduler
	{
	}
}
