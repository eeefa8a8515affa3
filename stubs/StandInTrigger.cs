// Stand-in for a trigger of the Windows Task Scheduler service, compiled in where the OS is not
// Windows (see src/EventWatcher.csproj). It holds the TaskTrigger it is given, describes it in
// plain words and works out its next run from it.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using TELLAVEL.EventWatcher.Schedules;

namespace TaskSchedulerInterop
{
	/// <summary>
	/// Stand-in for a trigger object of a task.
	/// </summary>
	internal class StandInTrigger : ITaskTrigger
	{
		private const uint HasEndDateFlag = 0x1;
		private const int DaysLookedAhead = 3660;
		private static readonly string[] weekNames = { "first", "second", "third", "fourth", "last" };

		internal TaskTrigger Data;

		public void SetTrigger(ref TaskTrigger Trigger)
		{
			Data = Trigger;
		}

		public void GetTrigger(ref TaskTrigger Trigger)
		{
			Trigger = Data;
		}

		public void GetTriggerString(ref IntPtr TriggerString)
		{
			TriggerString = Marshal.StringToCoTaskMemUni(Describe());
		}

		private DateTime BeginDate
		{
			get { return new DateTime(Data.BeginYear, Data.BeginMonth, Data.BeginDay); }
		}

		private bool HasEndDate
		{
			get { return (Data.Flags & HasEndDateFlag) != 0; }
		}

		private DateTime EndDate
		{
			get { return new DateTime(Data.EndYear, Data.EndMonth, Data.EndDay); }
		}

		/// <summary>
		/// The trigger in plain words: type, time, interval, days or months, repetition, begin and
		/// end date.
		/// </summary>
		private string Describe()
		{
			string at = string.Format("At {0}:{1:00}", Data.StartHour, Data.StartMinute);
			string text;
			switch (Data.Type)
			{
				case TaskTriggerType.Once:
					text = at + " once";
					break;
				case TaskTriggerType.Daily:
					text = at + " every " + Data.Data.daily.DaysInterval + " day(s)";
					break;
				case TaskTriggerType.Weekly:
					text = at + " every " + Data.Data.weekly.WeeksInterval + " week(s) on " + (DaysOfTheWeek)Data.Data.weekly.DaysOfTheWeek;
					break;
				case TaskTriggerType.MonthlyDate:
					text = at + " on day(s) " + string.Join(", ", Enumerable.Range(1, 31).Where(day => HasBit(Data.Data.monthlyDate.Days, day - 1))) + " of " + (MonthsOfTheYear)Data.Data.monthlyDate.Months;
					break;
				case TaskTriggerType.MonthlyDOW:
					text = at + " on the " + weekNames[Data.Data.monthlyDOW.WhichWeek - 1] + " " + (DaysOfTheWeek)Data.Data.monthlyDOW.DaysOfTheWeek + " of " + (MonthsOfTheYear)Data.Data.monthlyDOW.Months;
					break;
				case TaskTriggerType.OnIdle:
					text = "When the computer is idle";
					break;
				case TaskTriggerType.AtSystemStart:
					text = "At system start-up";
					break;
				default:
					text = "At logon";
					break;
			}
			if (Data.MinutesInterval > 0)
			{
				text += ", every " + Data.MinutesInterval + " minute(s) for " + Data.MinutesDuration + " minute(s)";
			}
			text += ", starting " + BeginDate.ToShortDateString();
			if (HasEndDate)
			{
				text += ", ending " + EndDate.ToShortDateString();
			}
			return text;
		}

		/// <summary>
		/// The first start time on or after now, or DateTime.MinValue when there is none: idle,
		/// start-up and logon triggers have no time, and a trigger may have ended.
		/// </summary>
		internal DateTime NextRun(DateTime now)
		{
			if (Data.Type >= TaskTriggerType.OnIdle)
			{
				return DateTime.MinValue;
			}
			DateTime first = BeginDate > now.Date ? BeginDate : now.Date;
			for (DateTime day = first; day < first.AddDays(DaysLookedAhead) && !(HasEndDate && day > EndDate); day = day.AddDays(1))
			{
				DateTime run = day.AddHours(Data.StartHour).AddMinutes(Data.StartMinute);
				if (run >= now && FiresOn(day))
				{
					return run;
				}
			}
			return DateTime.MinValue;
		}

		private bool FiresOn(DateTime day)
		{
			int daysFromBegin = (day - BeginDate).Days;
			switch (Data.Type)
			{
				case TaskTriggerType.Once:
					return daysFromBegin == 0;
				case TaskTriggerType.Daily:
					return daysFromBegin % Data.Data.daily.DaysInterval == 0;
				case TaskTriggerType.Weekly:
					return daysFromBegin / 7 % Data.Data.weekly.WeeksInterval == 0 && HasBit(Data.Data.weekly.DaysOfTheWeek, (int)day.DayOfWeek);
				case TaskTriggerType.MonthlyDate:
					return HasBit(Data.Data.monthlyDate.Months, day.Month - 1) && HasBit(Data.Data.monthlyDate.Days, day.Day - 1);
				default:
					bool inWeek = Data.Data.monthlyDOW.WhichWeek == (ushort)WhichWeek.LastWeek ? day.AddDays(7).Month != day.Month : (day.Day - 1) / 7 + 1 == Data.Data.monthlyDOW.WhichWeek;
					return inWeek && HasBit(Data.Data.monthlyDOW.Months, day.Month - 1) && HasBit(Data.Data.monthlyDOW.DaysOfTheWeek, (int)day.DayOfWeek);
			}
		}

		private static bool HasBit(uint bits, int bit)
		{
			return (bits & (1u << bit)) != 0;
		}
	}
}
