/*
 * Declares two data shapes: a plain record that carries one schedule's settings entirely as
 * strings, and a COM interface imported by its GUID. The interface's methods read and change a
 * scheduled item's triggers, run state, idle wait, retry settings, comment, creator, item data,
 * flags and account. Nothing here holds state or runs logic, because each call goes straight
 * through the runtime's COM marshaller to the native object.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Security;
using TimeInterop;

namespace TELLAVEL.EventWatcher
{
	#region Structs
	
	/// <summary>
	/// Every field is a string, so dates, times, yes/no settings, counts and units are all held as
	/// text and nothing here checks their format; a default instance has every field null.
	/// </summary>
	public struct SchedulerData
	{
		public string ID;
		public string TaskName;
		public string TaskFilePath;
		public string TriggerType;
		public string Start_date;
		public string End_date;
		public string Start_time;
		public string is_end_date;
		public string is_repeat_time;
		public string Repeat_every;
		public string Repeat_every_unit;
		public string Repeat_until_time;
		public string Repeat_for_time_duration;
		public string Day_type;
		public string After_days;
		public string After_every_week;
		public string Selected_days;
		public string Month_type;
		public string FixedDay;
		public string Pattern_week_no;
		public string Pattern_day_name;
		public string Selected_months;
	}
	#endregion
}

namespace TaskTriggerCollections
{
	/// <summary>
	/// The interface derives from IUnknown only, so calls bind by position in the native method
	/// table; the methods must keep this exact order and count, and inserting or moving one sends
	/// calls to the wrong native method.
	/// </summary>
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("a6b952f0-a4b1-11d0-997d-00aa006887ec")]
	internal interface ITaskTriggerCollection
	{
		#region ITaskTriggerCollection Members
		void AddTrigger(ref ushort plNewTrigger, ref TELLAVEL.EventWatcher.Schedules.ITaskTrigger ppTrigger);
		void RemoveTrigger(ushort iTrigger);
		void GetTriggerCount(ref ushort plCount);
		void GetTrigger(ushort iTrigger, ref TELLAVEL.EventWatcher.Schedules.ITaskTrigger ppTrigger);
		/// <summary>
		/// Strings and arrays come back as raw pointers to native memory that the marshaller does
		/// not free, so a caller must copy the data out and release the pointer itself.
		/// </summary>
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
		/// <summary>
		/// The native side learns the array length only through cData, so it must equal
		/// rgData.Length.
		/// </summary>
		void SetWorkItemData(ushort cData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] rgData);
		void GetWorkItemData(ref ushort pcData, ref IntPtr prgData);
		void SetErrorRetryCount(ushort wRetryCount);
		void GetErrorRetryCount(ref ushort pwRetryCount);
		void SetErrorRetryInterval(ushort wRetryInterval);
		void GetErrorRetryInterval(ref ushort pwRetryInterval);
		void SetFlags(uint dwFlags);
		void GetFlags(ref uint dwFlags);
		void SetAccount(string pwszAccountName, string pwszPassword);
		void GetAccount(ref IntPtr ppwszAccountName);
		#endregion
	}
}
