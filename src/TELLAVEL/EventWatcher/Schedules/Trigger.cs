using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace TELLAVEL.EventWatcher.Schedules
{
	/// <summary>
	/// A trigger of a scheduled task. It keeps the native TaskTrigger it describes and, once it
	/// belongs to a task, the ITaskTrigger it was written to or read from.
	/// </summary>
	public abstract class Trigger
	{
		private const uint HasEndDateFlag = 0x1;

		/// <summary>
		/// The trigger class for each TaskTriggerType, in the order of its values.
		/// </summary>
		private static readonly Type[] kinds = { typeof(RunOnceTrigger), typeof(DailyTrigger), typeof(WeeklyTrigger), typeof(MonthlyTrigger), typeof(MonthlyDOWTrigger), typeof(OnIdleTrigger), typeof(OnSystemStartTrigger), typeof(OnLogonTrigger) };

		internal TaskTrigger taskTrigger;
		private ITaskTrigger iTaskTrigger;

		/// <summary>
		/// A new trigger begins today.
		/// </summary>
		protected Trigger(TaskTriggerType type, short hourOfDay, short minutesOfHour)
		{
			taskTrigger.TriggerSize = (ushort)Marshal.SizeOf(typeof(TaskTrigger));
			taskTrigger.Type = type;
			BeginDate = DateTime.Today;
			StartHour = hourOfDay;
			StartMinute = minutesOfHour;
		}

		public DateTime BeginDate
		{
			get { return new DateTime(taskTrigger.BeginYear, taskTrigger.BeginMonth, taskTrigger.BeginDay); }
			set
			{
				taskTrigger.BeginYear = (ushort)value.Year;
				taskTrigger.BeginMonth = (ushort)value.Month;
				taskTrigger.BeginDay = (ushort)value.Day;
			}
		}

		/// <summary>
		/// DateTime.MinValue until an end date is set. Setting it also sets HasEndDate.
		/// </summary>
		public DateTime EndDate
		{
			get { return taskTrigger.EndYear == 0 ? DateTime.MinValue : new DateTime(taskTrigger.EndYear, taskTrigger.EndMonth, taskTrigger.EndDay); }
			set
			{
				taskTrigger.EndYear = (ushort)value.Year;
				taskTrigger.EndMonth = (ushort)value.Month;
				taskTrigger.EndDay = (ushort)value.Day;
				taskTrigger.Flags |= HasEndDateFlag;
			}
		}

		public bool HasEndDate
		{
			get { return (taskTrigger.Flags & HasEndDateFlag) != 0; }
		}

		public int DurationMinutes
		{
			get { return (int)taskTrigger.MinutesDuration; }
			set { taskTrigger.MinutesDuration = (uint)value; }
		}

		public int IntervalMinutes
		{
			get { return (int)taskTrigger.MinutesInterval; }
			set { taskTrigger.MinutesInterval = (uint)value; }
		}

		public short StartHour
		{
			get { return (short)taskTrigger.StartHour; }
			set { taskTrigger.StartHour = (ushort)value; }
		}

		public short StartMinute
		{
			get { return (short)taskTrigger.StartMinute; }
			set { taskTrigger.StartMinute = (ushort)value; }
		}

		/// <summary>
		/// The scheduler's own description of the trigger, once it belongs to a task.
		/// </summary>
		public override string ToString()
		{
			if (iTaskTrigger == null)
			{
				return base.ToString();
			}
			IntPtr text = IntPtr.Zero;
			iTaskTrigger.GetTriggerString(ref text);
			return ScheduledTask.ReadString(text);
		}

		/// <summary>
		/// Writes the trigger to a task's new ITaskTrigger and keeps it.
		/// </summary>
		internal void Bind(ITaskTrigger newTrigger)
		{
			newTrigger.SetTrigger(ref taskTrigger);
			iTaskTrigger = newTrigger;
		}

		/// <summary>
		/// Reads a task's trigger into the trigger class of its type. All of a trigger's state is
		/// its TaskTrigger, so no constructor is needed.
		/// </summary>
		internal static Trigger Read(ITaskTrigger existingTrigger)
		{
			TaskTrigger data = new TaskTrigger();
			existingTrigger.GetTrigger(ref data);
			Trigger trigger = (Trigger)FormatterServices.GetUninitializedObject(kinds[(int)data.Type]);
			trigger.taskTrigger = data;
			trigger.iTaskTrigger = existingTrigger;
			return trigger;
		}
	}

	public class DailyTrigger : Trigger
	{
		public DailyTrigger(short hourOfDay, short minutesOfHour, short daysInterval) : base(TaskTriggerType.Daily, hourOfDay, minutesOfHour)
		{
			DaysInterval = daysInterval;
		}

		public short DaysInterval
		{
			get { return (short)taskTrigger.Data.daily.DaysInterval; }
			set { taskTrigger.Data.daily.DaysInterval = (ushort)value; }
		}
	}

	public class WeeklyTrigger : Trigger
	{
		public WeeklyTrigger(short hourOfDay, short minutesOfHour, DaysOfTheWeek daysOfTheWeek, short weeksInterval) : base(TaskTriggerType.Weekly, hourOfDay, minutesOfHour)
		{
			WeekDays = daysOfTheWeek;
			WeeksInterval = weeksInterval;
		}

		public DaysOfTheWeek WeekDays
		{
			get { return (DaysOfTheWeek)taskTrigger.Data.weekly.DaysOfTheWeek; }
			set { taskTrigger.Data.weekly.DaysOfTheWeek = (ushort)value; }
		}

		public short WeeksInterval
		{
			get { return (short)taskTrigger.Data.weekly.WeeksInterval; }
			set { taskTrigger.Data.weekly.WeeksInterval = (ushort)value; }
		}
	}

	public class MonthlyTrigger : Trigger
	{
		/// <param name="daysOfMonth">Days of the month, from 1 to 31.</param>
		public MonthlyTrigger(short hourOfDay, short minutesOfHour, int[] daysOfMonth, MonthsOfTheYear months) : base(TaskTriggerType.MonthlyDate, hourOfDay, minutesOfHour)
		{
			foreach (int day in daysOfMonth)
			{
				taskTrigger.Data.monthlyDate.Days |= 1u << (day - 1);
			}
			Months = months;
		}

		public MonthsOfTheYear Months
		{
			get { return (MonthsOfTheYear)taskTrigger.Data.monthlyDate.Months; }
			set { taskTrigger.Data.monthlyDate.Months = (ushort)value; }
		}
	}

	public class MonthlyDOWTrigger : Trigger
	{
		public MonthlyDOWTrigger(short hourOfDay, short minutesOfHour, DaysOfTheWeek daysOfTheWeek, WhichWeek whichWeeks, MonthsOfTheYear months) : base(TaskTriggerType.MonthlyDOW, hourOfDay, minutesOfHour)
		{
			WeekDays = daysOfTheWeek;
			WhichWeeks = whichWeeks;
			Months = months;
		}

		public DaysOfTheWeek WeekDays
		{
			get { return (DaysOfTheWeek)taskTrigger.Data.monthlyDOW.DaysOfTheWeek; }
			set { taskTrigger.Data.monthlyDOW.DaysOfTheWeek = (ushort)value; }
		}

		public WhichWeek WhichWeeks
		{
			get { return (WhichWeek)taskTrigger.Data.monthlyDOW.WhichWeek; }
			set { taskTrigger.Data.monthlyDOW.WhichWeek = (ushort)value; }
		}

		public MonthsOfTheYear Months
		{
			get { return (MonthsOfTheYear)taskTrigger.Data.monthlyDOW.Months; }
			set { taskTrigger.Data.monthlyDOW.Months = (ushort)value; }
		}
	}

	public class RunOnceTrigger : Trigger
	{
		/// <summary>
		/// Runs once, on the day and at the time of runDateTime.
		/// </summary>
		public RunOnceTrigger(DateTime runDateTime) : base(TaskTriggerType.Once, (short)runDateTime.Hour, (short)runDateTime.Minute)
		{
			BeginDate = runDateTime;
		}
	}

	public class OnIdleTrigger : Trigger
	{
		public OnIdleTrigger() : base(TaskTriggerType.OnIdle, 0, 0)
		{
		}
	}

	public class OnLogonTrigger : Trigger
	{
		public OnLogonTrigger() : base(TaskTriggerType.AtLogon, 0, 0)
		{
		}
	}

	public class OnSystemStartTrigger : Trigger
	{
		public OnSystemStartTrigger() : base(TaskTriggerType.AtSystemStart, 0, 0)
		{
		}
	}
}
