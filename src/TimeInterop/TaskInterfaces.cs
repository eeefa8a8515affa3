/*
 * Declares the native time record, an enumerator over work-item names, an extended work-item
 * interface and a raw information block. The extended interface has the same methods as
 * ITaskTriggerCollection in the same order, except that SetAccount takes the password as a
 * pointer. After those it adds application, parameter, working-directory, priority, task-flag and
 * maximum-run-time calls. As with the other IUnknown-only imports, calls bind by slot position, so
 * member order must not change.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TimeInterop;

namespace TimeInterop
{
	/// <summary>
	/// The fields follow the Win32 SYSTEMTIME order of eight 16-bit values, laid out sequentially
	/// by default, because GetRunTimes and the run-time getters fill this struct by reference.
	/// </summary>
	internal struct SystemTime
	{
		public ushort Year;
		public ushort Month;
		public ushort DayOfWeek;
		public ushort Day;
		public ushort Hour;
		public ushort Minute;
		public ushort Second;
		public ushort Milliseconds;
	}
}

namespace TaskEnumeration
{
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("148BD528-A2AB-11CE-B11F-00AA00530503")]
	internal interface ITaskEnumerator
	{
		/// <summary>
		/// PreserveSig makes this return the HRESULT as an int instead of throwing, so a caller
		/// must check it. Names arrive in native memory behind rgpwszNames, and the count arrives
		/// in pceltFetched.
		/// </summary>
		[PreserveSig]
		int Next(uint celt, ref IntPtr rgpwszNames, ref uint pceltFetched);
		void Skip(uint celt);
		void Reset();
		void Clone([MarshalAs(UnmanagedType.Interface)] ref ITaskEnumerator ppEnumWorkItems);
	}
}

namespace TaskTriggerCollectionsExtended
{
	[ComImport()]
	[Guid("148BD524-A2AB-11CE-B11F-00AA00530503")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskTriggerCollectionEx
	{
		void AddTrigger(ref ushort plNewTrigger, ref TELLAVEL.EventWatcher.Schedules.ITaskTrigger ppTrigger);
		void RemoveTrigger(ushort iTrigger);
		void GetTriggerCount(ref ushort plCount);
		void GetTrigger(ushort iTrigger, ref TELLAVEL.EventWatcher.Schedules.ITaskTrigger ppTrigger);
		void GetTriggerString(ushort iTrigger, ref IntPtr ppwszTrigger);
		void GetRunTimes(ref SystemTime pstBegin, ref SystemTime pstEnd, ref ushort pCount, ref IntPtr rgstTaskTimes);
		void GetNextRunTime(ref SystemTime pstNextRun);
		void SetIdleWait(ushort wIdleMinutes, ushort wDeadlineMinutes);
		void GetIdleWait(ref ushort pwIdleMinutes, ref ushort pwDeadlineMinutes);
		void RunNow();
		void StopRun();
		void EditWorkItem(uint hParent, uint dwReserved);
		void GetMostRecentRunTime(ref SystemTime pstLastRun);
		void GetStatus(ref int phrStatus);
		void GetExitCode(ref uint pdwExitCode);
		void SetComment(string pwszComment);
		void GetComment(ref IntPtr ppwszComment);
		void SetCreator(string pwszCreator);
		void GetCreator(ref IntPtr ppwszCreator);
		void SetWorkItemData(ushort cData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] rgData);
		void GetWorkItemData(ref ushort pcData, ref IntPtr prgData);
		void SetErrorRetryCount(ushort wRetryCount);
		void GetErrorRetryCount(ref ushort pwRetryCount);
		void SetErrorRetryInterval(ushort wRetryInterval);
		void GetErrorRetryInterval(ref ushort pwRetryInterval);
		void SetFlags(uint dwFlags);
		void GetFlags(ref uint dwFlags);
		/// <summary>
		/// Unlike the base interface, this passes the password as a raw pointer, so the caller
		/// allocates that native string, keeps it alive for the call and frees it afterwards.
		/// </summary>
		void SetAccount(string pwszAccountName, IntPtr pwszPassword);
		void GetAccount(ref IntPtr ppwszAccountName);
		void SetApplicationName(string pwszApplicationName);
		void GetApplicationName(ref IntPtr ppwszApplicationName);
		void SetParameters(string pwszParameters);
		void GetParameters(ref IntPtr ppwszParameters);
		void SetWorkingDirectory(string pwszWorkingDirectory);
		void GetWorkingDirectory(ref IntPtr ppwszWorkingDirectory);
		void SetPriority(uint dwPriority);
		void GetPriority(ref uint pdwPriority);
		void SetTaskFlags(uint dwFlags);
		void GetTaskFlags(ref uint pdwFlags);
		void SetMaxRunTime(uint dwMaxRunTime);
		void GetMaxRunTime(ref uint pdwMaxRunTime);
	}
}

namespace TaskInfo
{
	/// <summary>
	/// The pointer fields change width between 32-bit and 64-bit processes, so the block's size
	/// depends on the process.
	/// </summary>
	internal struct TaskInfoBlock
	{
		public uint Flags;
		public uint Version;
		public IntPtr Context;
		public IntPtr Callback;
		public IntPtr UserData;
		public string Name;
		public uint Count;
		public uint Length;
		public IntPtr Cookie;
		public IntPtr Reserve;
		public IntPtr Owner;
		public IntPtr Buffer;
		public IntPtr Tag;
	}
}
