using System;
using System.Runtime.InteropServices;

namespace TELLAVEL.EventWatcher.Schedules
{
	/// <summary>
	/// The native trigger structure. The field order and widths follow the native layout, because
	/// ITaskTrigger passes it by reference; do not reorder or widen the fields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct TaskTrigger
	{
		public ushort TriggerSize;
		public ushort Reserved1;
		public ushort BeginYear;
		public ushort BeginMonth;
		public ushort BeginDay;
		public ushort EndYear;
		public ushort EndMonth;
		public ushort EndDay;
		public ushort StartHour;
		public ushort StartMinute;
		public uint MinutesDuration;
		public uint MinutesInterval;
		/// <summary>
		/// Bit 1 (HasEndDate) makes the end date count.
		/// </summary>
		public uint Flags;
		public TaskTriggerType Type;
		public TriggerTypeData Data;
		public ushort Reserved2;
		public ushort RandomMinutesInterval;
	}

	/// <summary>
	/// The native trigger types, which also tell which member of TriggerTypeData is used.
	/// </summary>
	public enum TaskTriggerType
	{
		Once=0,
		Daily=1,
		Weekly=2,
		MonthlyDate=3,
		MonthlyDOW=4,
		OnIdle=5,
		AtSystemStart=6,
		AtLogon=7
	}

	[Flags]
	public enum DaysOfTheWeek : ushort
	{
		Sunday=0x1,
		Monday=0x2,
		Tuesday=0x4,
		Wednesday=0x8,
		Thursday=0x10,
		Friday=0x20,
		Saturday=0x40
	}

	[Flags]
	public enum MonthsOfTheYear : ushort
	{
		January=0x1,
		February=0x2,
		March=0x4,
		April=0x8,
		May=0x10,
		June=0x20,
		July=0x40,
		August=0x80,
		September=0x100,
		October=0x200,
		November=0x400,
		December=0x800
	}

	/// <summary>
	/// Task flags as the native task stores them.
	/// </summary>
	[Flags]
	public enum TaskFlags : uint
	{
		SystemRequired=0x1000
	}

	public struct Daily
	{
		public ushort DaysInterval;
	}
	
	/// <summary>
	/// All four members start at offset zero, so this struct is a union: only the member matching
	/// the trigger's type holds meaningful data, and writing one overwrites the others.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct TriggerTypeData
	{
		[FieldOffset(0)]
		public Daily daily;
		[FieldOffset(0)]
		public Weekly weekly;
		[FieldOffset(0)]
		public MonthlyDate monthlyDate;
		[FieldOffset(0)]
		public MonthlyDOW monthlyDOW;
	}
	
	public struct Weekly
	{
		public ushort WeeksInterval;
		/// <summary>
		/// Bit mask of days rather than a single day, so one weekly trigger can fire on several
		/// days.
		/// </summary>
		public ushort DaysOfTheWeek;
	}
	
	public struct MonthlyDate
	{
		/// <summary>
		/// Bit mask of days of the month, which is why it needs 32 bits where the other fields use
		/// 16.
		/// </summary>
		public uint Days;
		public ushort Months;
	}

	public struct MonthlyDOW
	{
		public ushort WhichWeek;
		public ushort DaysOfTheWeek;
		public ushort Months;
	}									
	
	[ComImportAttribute()]
	[GuidAttribute("148BD52B-A2AB-11CE-B11F-00AA00530503")]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	/// <summary>
	/// The ITaskTrigger interface is the base scheduling interface. It is implemented by all trigger objects.
	/// </summary>
	public interface ITaskTrigger
	{
		/// <summary>
		/// The same struct is passed by reference both ways; GetTrigger fills it, so the caller's
		/// layout must match the native one exactly.
		/// </summary>
		void SetTrigger([MarshalAs (UnmanagedType.Struct)]ref TaskTrigger Trigger);
		void GetTrigger([MarshalAs (UnmanagedType.Struct)]ref TaskTrigger Trigger);
		/// <summary>
		/// Receives a pointer to a native string, not a managed string; the caller has to read it
		/// from the IntPtr.
		/// </summary>
		void GetTriggerString(ref IntPtr TriggerString);
	}

	/// <summary>
	/// Values start at 1, so zero is not a valid week; LastWeek comes right after FourthWeek.
	/// </summary>
	public enum WhichWeek:short
	{
		FirstWeek=1,
		SecondWeek=2,
		ThirdWeek=3,
		FourthWeek=4,
		LastWeek=5
	}

	[Flags]
	enum PropSheetFlags : uint {
		PSH_DEFAULT     = 0x00000000,
		PSH_PROPTITLE       = 0x00000001,
		PSH_USEHICON       = 0x00000002,
		PSH_USEICONID       = 0x00000004,
		PSH_PROPSHEETPAGE     = 0x00000008,
		PSH_WIZARDHASFINISH    = 0x00000010,
		PSH_WIZARD      = 0x00000020,
		PSH_USEPSTARTPAGE    = 0x00000040,
		PSH_NOAPPLYNOW      = 0x00000080,
		PSH_USECALLBACK     = 0x00000100,
		PSH_HASHELP       = 0x00000200,
		PSH_MODELESS      = 0x00000400,
		PSH_RTLREADING     = 0x00000800,
		PSH_WIZARDCONTEXTHELP   = 0x00001000,
		PSH_WIZARD97      = 0x01000000,
		PSH_WATERMARK      = 0x00008000,
		PSH_USEHBMWATERMARK    = 0x00010000,  
		PSH_USEHPLWATERMARK    = 0x00020000,  
		PSH_STRETCHWATERMARK   = 0x00040000,
		PSH_HEADER      = 0x00080000,
		PSH_USEHBMHEADER    = 0x00100000,
		PSH_USEPAGELANG     = 0x00200000
	}

	/// <summary>
	/// These are HRESULT-style status codes, not small ordinals, so comparisons must use the exact
	/// values listed.
	/// </summary>
	public enum TaskStatus
	{
		/// <summary>
		/// The task is ready to run at its next scheduled time
		/// </summary>
		Ready=0x00041300,
		Running=0x00041301,
		NotScheduled=0x00041305,
		NeverRun=0x00041303,
		Disabled=0x00041302,
		NoMoreRuns=0x00041304,
		Terminated=0x00041306,
		NoTriggers=0x00041307,
		NoTriggerTime=0x00041308
	}

}
