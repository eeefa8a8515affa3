/*
 * Plain value structs that each carry one kind of schedule or trigger setting: system, daily,
 * weekly, one-time, monthly by date and monthly by weekday. Each holds a start time or date range,
 * duration and interval minutes, and a target path. They hold no logic, and a default instance has
 * zero numbers, false flags, DateTime.MinValue dates and null strings and arrays.
 */
using System;

namespace TELLAVEL.EventWatcher
{
	public struct SystemTriggerData
	{
		public string TaskName;
		public DateTime EndDate;
		public bool HasEndDate;
		public int DurationMinutes;
		public int IntervalMinutes;
		public string TaskFilePath;
		public int IdleTime;
	}


	public struct DailyScheduleData
	{
		public short StartHour;
		public short StartMinute;
		public DateTime BeginDate;
		public bool HasEndDate;
		public DateTime EndDate;
		public int DurationMinutes;
		public int IntervalMinutes;
		public string TaskFilePath;
		public short DaysInterval;
	}

	public struct WeeklyScheduleData
	{
		public string TaskName;
		public short StartHour;
		public short StartMinute;
		public DateTime BeginDate;
		public DateTime EndDate;
		public bool HasEndDate;
		public int DurationMinutes;
		public int IntervalMinutes;
		public Schedules.DaysOfTheWeek DaysOfTheWeek1;
		public short WeeksInterval;
		public string TaskFilePath;
	}

	public struct RunOnceData
	{
		public string TaskName;
		public short StartHour;
		public short StartMinute;
		public DateTime BeginDate;
		public DateTime EndDate;
		public bool HasEndDate;
		public int DurationMinutes;
		public int IntervalMinutes;
		public string TaskFilePath;
	}

	public struct MonthlyScheduleData
	{
		public string TaskName;
		public short StartHour;
		public short StartMinute;
		public DateTime BeginDate;
		public DateTime EndDate;
		public bool HasEndDate;
		public int DurationMinutes;
		public int IntervalMinutes;
		/// <summary>
		/// A default instance leaves this array null rather than empty.
		/// </summary>
		public int[] DaysOfMonth;
		public Schedules.MonthsOfTheYear Months;
		public string TaskFilePath;
	}

	public struct MonthlyDOWScheduleData
	{
		public string TaskName;
		public short StartHour;
		public short StartMinute;
		public DateTime BeginDate;
		public DateTime EndDate;
		public bool HasEndDate;
		public int DurationMinutes;
		public int IntervalMinutes;
		public Schedules.DaysOfTheWeek DaysOfTheWeek1;
		public Schedules.MonthsOfTheYear Months;
		/// <summary>
		/// The default value 0 matches no named WhichWeek member, since those start at FirstWeek =
		/// 1; likewise the default day and month masks have no bits set.
		/// </summary>
		public Schedules.WhichWeek WhichWeek;
		public string TaskFilePath;
	}

}
