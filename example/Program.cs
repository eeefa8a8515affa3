/*
 * Calls Schedule's public methods in order: three adds whose results are printed as they come,
 * then GetScheduleList feeding a loop that prints each name's trigger text and data, then
 * DeleteScheduleByTask with the report path and a second listing that shows which names are left.
 */
using System;
using TELLAVEL.EventWatcher.Schedules;

namespace Example
{
	/// <summary>
	/// Adds three schedules for two files, shows them, then deletes the first file's schedules.
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			const string report = @"C:\Reports\report.exe";
			const string backup = @"C:\Backup\backup.bat";
			DateTime today = DateTime.Today;

			Schedule schedule = new Schedule();
			schedule.Description = "Example";
			Console.WriteLine("Add daily:   '{0}'", schedule.AddDailySchedule("Report daily", report, 9, 5, 2, today, false, today, 60, 15));
			Console.WriteLine("Add weekly:  '{0}'", schedule.AddWeeklySchedule("Report weekly", report, 18, 30, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 1, today, today.AddMonths(6), true, 0, 0));
			Console.WriteLine("Add monthly: '{0}'", schedule.AddMonthlySchedule("Backup monthly", backup, 23, 0, 15, MonthsOfTheYear.January | MonthsOfTheYear.July, today, today, false, 0, 0));

			Console.WriteLine("Schedules: " + string.Join(", ", schedule.GetScheduleList()));
			foreach (string name in schedule.GetScheduleList())
			{
				Console.WriteLine();
				Console.WriteLine("== " + name + ": " + schedule.GetScheduleTriggerText(name));
				// Each pair of line breaks in a row becomes one, so single blank lines in the data
				// text drop out.
				Console.WriteLine(schedule.GetScheduleData(name).Replace("\n\n", "\n"));
			}

			Console.WriteLine();
			// The report path was given to both the daily and the weekly add, so the second
			// listing is where the delete's effect shows.
			Console.WriteLine("Delete the schedules of {0}: '{1}'", report, schedule.DeleteScheduleByTask(report));
			Console.WriteLine("Schedules: " + string.Join(", ", schedule.GetScheduleList()));
		}
	}
}
