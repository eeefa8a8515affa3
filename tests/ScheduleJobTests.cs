/*
 * Tests each public job of Schedule against the shared task store. Each test adds tasks through
 * one or more Schedule instances, then reads them back through the typed data getters, the trigger
 * type and text, the name and path look-ups and GetScheduleData. Expected strings are built from
 * the same DateTime values that were passed in, so the checks follow the current culture's date
 * format. Tasks added by other tests stay in the store, so list checks use subsets or filter by a
 * path that only one test uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TA.Common;
using TELLAVEL.EventWatcher.Schedules;
using Xunit;

namespace EventWatcher.Tests
{
	/// <summary>
	/// One test for each job of Schedule. Every test uses its own task names and paths, since the
	/// scheduler's store is one per process.
	/// </summary>
	[Collection("Task Scheduler")]
	public class ScheduleJobTests
	{
		/// <summary>
		/// Read once, so every test in the class passes and expects the same midnight value even if
		/// a run crosses midnight.
		/// </summary>
		private static readonly DateTime Today = DateTime.Today;

		/// <summary>
		/// The Add methods return an empty string on success, which each test checks before reading
		/// back.
		/// </summary>
		[Fact]
		public void AddDailySchedule_SavesADailyTask()
		{
			Schedule schedule = new Schedule();
			// Arguments are hour 9, minute 5, every 2 days, start Today, no end date, then
			// duration 60 and interval 15, as the trigger text below confirms.
			Assert.Equal("", schedule.AddDailySchedule("Job daily", @"C:\jobs\daily.exe", 9, 5, 2, Today, false, Today, 60, 15));
			// The daily read-back joins start date, day interval, hour and minute with semicolons:
			// Today;2;9;5.
			Assert.Equal(Today + ";2;9;5", schedule.GetDailyScheduleData("Job daily"));
			Assert.Equal(typeof(DailyTrigger).FullName, schedule.GetScheduleType("Job daily"));
			Assert.StartsWith("At 9:05 every 2 day(s), every 15 minute(s) for 60 minute(s)", schedule.GetScheduleTriggerText("Job daily"));
		}

		[Fact]
		public void AddWeeklySchedule_SavesAWeeklyTask()
		{
			Schedule schedule = new Schedule();
			Assert.Equal("", schedule.AddWeeklySchedule("Job weekly", @"C:\jobs\weekly.exe", 18, 30, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 1, Today, Today, false, 0, 0));
			// The flags value Monday | Friday appears in the read-back as its enum text "Monday,
			// Friday", followed by the week interval 1, then 18 and 30.
			Assert.Equal(Today + ";Monday, Friday;1;18;30", schedule.GetWeeklyScheduleData("Job weekly"));
			Assert.Equal(typeof(WeeklyTrigger).FullName, schedule.GetScheduleType("Job weekly"));
			Assert.StartsWith("At 18:30 every 1 week(s) on Monday, Friday", schedule.GetScheduleTriggerText("Job weekly"));
		}

		[Fact]
		public void AddMonthlySchedule_SavesAMonthlyTask()
		{
			Schedule schedule = new Schedule();
			Assert.Equal("", schedule.AddMonthlySchedule("Job monthly", @"C:\jobs\monthly.bat", 23, 0, 15, MonthsOfTheYear.January | MonthsOfTheYear.July, Today, Today, false, 0, 0));
			// The read-back has the start date, a days value, the months as enum text, then hour
			// and minute.
			Assert.Equal(Today + ";16384;January, July;23;0", schedule.GetMonthlyScheduleData("Job monthly"));
			Assert.Equal(typeof(MonthlyTrigger).FullName, schedule.GetScheduleType("Job monthly"));
			Assert.StartsWith("At 23:00 on day(s) 15 of January, July", schedule.GetScheduleTriggerText("Job monthly"));
		}

		[Fact]
		public void AddMonthlyDOWSchedule_SavesAMonthlyDayOfWeekTask()
		{
			Schedule schedule = new Schedule();
			Assert.Equal("", schedule.AddMonthlyDOWSchedule("Job monthly DOW", @"C:\jobs\dow.cmd", 7, 45, DaysOfTheWeek.Tuesday, WhichWeek.LastWeek, MonthsOfTheYear.March, Today, Today, false, 0, 0));
			// The read-back keeps day, week and month as enum names (Tuesday, LastWeek, March),
			// then 7 and 45.
			Assert.Equal(Today + ";Tuesday;LastWeek;March;7;45", schedule.GetMonthlyDowScheduleData("Job monthly DOW"));
			Assert.Equal(typeof(MonthlyDOWTrigger).FullName, schedule.GetScheduleType("Job monthly DOW"));
			Assert.StartsWith("At 7:45 on the last Tuesday of March", schedule.GetScheduleTriggerText("Job monthly DOW"));
		}

		[Fact]
		public void AddRunOnceSchedule_SavesARunOnceTask()
		{
			Schedule schedule = new Schedule();
			DateTime day = new DateTime(2030, 5, 4);
			// A fixed future date is used so the start time 10:20 cannot already be past; the last
			// two arguments are hour and minute.
			Assert.Equal("", schedule.AddRunOnceSchedule("Job run once", @"C:\jobs\once.exe", day, day, false, 0, 0, 10, 20));
			Assert.Equal(day + ";10;20", schedule.GetRunOnceScheduleData("Job run once"));
			Assert.Equal(typeof(RunOnceTrigger).FullName, schedule.GetScheduleType("Job run once"));
			Assert.StartsWith("At 10:20 once, starting " + day.ToShortDateString(), schedule.GetScheduleTriggerText("Job run once"));
		}

		[Fact]
		public void AddSystemIdleSchedule_SavesAnIdleTaskWithTheCallersIdleWait()
		{
			Schedule schedule = new Schedule();
			// 12 is the idle wait. The read-back ends with it, which shows the caller's value is
			// stored rather than a default.
			Assert.Equal("", schedule.AddSystemIdleSchedule("Job idle", @"C:\jobs\idle.exe", Today, false, 12, 0, 0));
			Assert.Equal(Today + ";12", schedule.GetIdleScheduleData("Job idle"));
			Assert.Equal(typeof(OnIdleTrigger).FullName, schedule.GetScheduleType("Job idle"));
			Assert.StartsWith("When the computer is idle", schedule.GetScheduleTriggerText("Job idle"));
		}

		[Fact]
		public void AddSystemLogOnSchedule_SavesALogonTask()
		{
			Schedule schedule = new Schedule();
			Assert.Equal("", schedule.AddSystemLogOnSchedule("Job logon", @"C:\jobs\logon.exe", Today, false, 0, 0));
			// The logon and start-up read-backs hold only the start date, with no separators.
			Assert.Equal(Today.ToString(), schedule.GetLogonScheduleData("Job logon"));
			Assert.Equal(typeof(OnLogonTrigger).FullName, schedule.GetScheduleType("Job logon"));
			Assert.StartsWith("At logon", schedule.GetScheduleTriggerText("Job logon"));
		}

		[Fact]
		public void AddSystemStartSchedule_SavesAStartUpTask()
		{
			Schedule schedule = new Schedule();
			Assert.Equal("", schedule.AddSystemStartSchedule("Job start-up", @"C:\jobs\start.exe", Today, false, 0, 0));
			Assert.Equal(Today.ToString(), schedule.GetSystemStartUpScheduleData("Job start-up"));
			Assert.Equal(typeof(OnSystemStartTrigger).FullName, schedule.GetScheduleType("Job start-up"));
			Assert.StartsWith("At system start-up", schedule.GetScheduleTriggerText("Job start-up"));
		}

		[Fact]
		public void DeleteScheduleByName_RemovesTheTask()
		{
			Schedule schedule = new Schedule();
			schedule.AddSystemStartSchedule("Job delete by name", @"C:\delete-by-name\a.exe", Today, false, 0, 0);
			Assert.Equal("", schedule.DeleteScheduleByName("Job delete by name"));
			Assert.False(schedule.IsScheduleNameExists("Job delete by name"));
			Assert.DoesNotContain("Job delete by name", schedule.GetScheduleList());
		}

		[Fact]
		public void DeleteScheduleByTask_RemovesEveryScheduleOfThatPathOnly()
		{
			Schedule schedule = new Schedule();
			schedule.AddSystemStartSchedule("Job delete by task 1", @"C:\delete-by-task\a.exe", Today, false, 0, 0);
			schedule.AddSystemLogOnSchedule("Job delete by task 2", @"C:\delete-by-task\a.exe", Today, false, 0, 0);
			schedule.AddSystemLogOnSchedule("Job delete by task kept", @"C:\delete-by-task\b.exe", Today, false, 0, 0);
			Assert.Equal("", schedule.DeleteScheduleByTask(@"C:\delete-by-task\a.exe"));
			// When no task has the path, the look-up gives null rather than an empty list.
			Assert.Null(schedule.GetScheduleListByTask(@"C:\delete-by-task\a.exe"));
			Assert.True(schedule.IsScheduleNameExists("Job delete by task kept"));
		}

		[Fact]
		public void GetScheduleList_ListsAllTasks_AndGetScheduleListByTaskThoseOfOnePath()
		{
			Schedule schedule = new Schedule();
			schedule.AddSystemLogOnSchedule("Job list 1", @"C:\list\a.url", Today, false, 0, 0);
			schedule.AddSystemStartSchedule("Job list 2", @"C:\list\a.url", Today, false, 0, 0);
			schedule.AddSystemStartSchedule("Job list other", @"C:\list\b.url", Today, false, 0, 0);
			// Subset is used because the store also holds every other test's tasks.
			Assert.Subset(new HashSet<string>(schedule.GetScheduleList()), new HashSet<string> { "Job list 1", "Job list 2", "Job list other" });
			// Sorted first, because the look-up's order is not relied on.
			Assert.Equal(new[] { "Job list 1", "Job list 2" }, schedule.GetScheduleListByTask(@"C:\list\a.url").OrderBy(name => name));
		}

		[Fact]
		public void GetScheduleType_ThrowsForAnUnknownName()
		{
			// Unlike the other look-ups, which give an empty string or null for an unknown name,
			// this one throws NullReferenceException.
			Assert.Throws<NullReferenceException>(() => new Schedule().GetScheduleType("Job no such type"));
		}

		[Fact]
		public void GetScheduleData_JoinsRunTimesTriggerProgramParametersAndDates()
		{
			Schedule schedule = new Schedule();
			DateTime day = new DateTime(2030, 5, 4);
			schedule.AddRunOnceSchedule("Job data", @"C:\data\a.url", day, day.AddDays(7), true, 10, 30, 10, 20);
			// GetScheduleData joins its sections with blank lines, so splitting on "\n\n" gives
			// one entry per section.
			string[] sections = schedule.GetScheduleData("Job data").Split(new[] { "\n\n" }, StringSplitOptions.None);
			// Sections in order: a MinValue time, the start day at 10:20, start day with " at:
			// 10:20" glued to the trigger text, the quoted executor for a .url, its parameters,
			// the end-date flag with date, duration and interval.
			Assert.Equal(new[]
			{
				DateTime.MinValue.ToString(),
				day.AddHours(10).AddMinutes(20).ToString(),
				day + " at: 10:20At 10:20 once, every 10 minute(s) for 30 minute(s), starting " + day.ToShortDateString() + ", ending " + day.AddDays(7).ToShortDateString(),
				"\"" + GlobalMembers.rundll32 + "\"",
				"\"C:\\data\\a.url\" RunTask",
				"True on: " + day.AddDays(7).ToShortDateString(),
				"Duration: 30 MIN",
				"Interval: 10"
			}, sections);
		}

		[Fact]
		public void GetSchedulesByDescription_ReturnsTheFirstTriggerOfEachMatchingTask()
		{
			// The Description set here is given to every task this instance adds afterwards.
			Schedule schedule = new Schedule { Description = "Nightly Backups" };
			schedule.AddDailySchedule("Job backup daily", @"C:\backup\a.bat", 1, 0, 1, Today, false, Today, 0, 0);
			schedule.AddWeeklySchedule("Job backup weekly", @"C:\backup\b.bat", 2, 0, DaysOfTheWeek.Sunday, 1, Today, Today, false, 0, 0);
			// A second instance writes to the same store with another description, so the search
			// must exclude it.
			new Schedule { Description = "Other" }.AddDailySchedule("Job not a backup", @"C:\backup\c.bat", 1, 0, 1, Today, false, Today, 0, 0);

			List<string> paths, names;
			// The search text is lower case while the stored description is not, so matching
			// ignores case. The three results are parallel: one trigger, path and name per task at
			// the same index.
			Trigger[] triggers = schedule.GetSchedulesByDescription("nightly backups", out paths, out names);

			Assert.Equal(new[] { "Job backup daily", "Job backup weekly" }, names.OrderBy(name => name));
			// The position in names is used to index the other two results, because their order is
			// not fixed.
			int weekly = names.IndexOf("Job backup weekly");
			Assert.IsType<WeeklyTrigger>(triggers[weekly]);
			// The path result is the parameter string built for the .bat file, not the bare file
			// path.
			Assert.Equal("\"/executeC:\\backup\\b.bat\"\"", paths[weekly]);
		}

		[Fact]
		public void ReadBacks_GiveAnEmptyStringForAnotherKindOfSchedule()
		{
			// Each typed getter gives an empty string for a task whose trigger is of another kind;
			// only the weekly getter returns data here.
			Schedule schedule = new Schedule();
			schedule.AddWeeklySchedule("Job read-back", @"C:\read-back\a.exe", 6, 0, DaysOfTheWeek.Sunday, 1, Today, Today, false, 0, 0);
			Assert.NotEqual("", schedule.GetWeeklyScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetDailyScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetMonthlyScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetMonthlyDowScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetRunOnceScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetSystemStartUpScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetLogonScheduleData("Job read-back"));
			Assert.Equal("", schedule.GetIdleScheduleData("Job read-back"));
		}

		[Fact]
		public void LookUpsByName_FindTheTriggerDescriptionAndText()
		{
			Schedule schedule = new Schedule { Description = "Look-up" };
			schedule.AddWeeklySchedule("Job look-up", @"C:\look-up\a.exe", 6, 0, DaysOfTheWeek.Sunday, 3, Today, Today, false, 0, 0);
			// The look-up returns the stored trigger object itself, so its weekly fields can be
			// checked directly.
			WeeklyTrigger trigger = Assert.IsType<WeeklyTrigger>(schedule.getScheduleDataByName("Job look-up"));
			Assert.Equal(DaysOfTheWeek.Sunday, trigger.WeekDays);
			Assert.Equal(3, trigger.WeeksInterval);
			Assert.True(schedule.IsScheduleNameExists("Job look-up"));
			Assert.Equal("Look-up", schedule.GetDescriptionByScheduleName("Job look-up"));
			// The trigger text by name is the trigger's own ToString.
			Assert.Equal(trigger.ToString(), schedule.GetScheduleTriggerText("Job look-up"));
			Assert.StartsWith("At 6:00 every 3 week(s) on Sunday", trigger.ToString());
		}

		[Fact]
		public void UpdateTaskFilesInSchedules_RepointsOnlySchtasksTasksOfTheOldPath()
		{
			// Only tasks whose description is "schtasks" are repointed; the two instances differ
			// only in that.
			Schedule tagged = new Schedule { Description = "schtasks" };
			tagged.AddSystemStartSchedule("Job update files moved", @"C:\update-files\old.exe", Today, false, 0, 0);
			tagged.AddSystemStartSchedule("Job update files other", @"C:\update-files\other.exe", Today, false, 0, 0);
			// Same old path, but another description, so this task must keep the old path.
			new Schedule { Description = "mine" }.AddSystemStartSchedule("Job update files untagged", @"C:\update-files\old.exe", Today, false, 0, 0);

			Assert.Equal("", tagged.UpdateTaskFilesInSchedules(@"C:\update-files\old.exe", @"C:\update-files\new.exe"));

			// Look-ups by path after the update show one task moved, one untagged task left on the
			// old path and one other path untouched.
			Assert.Equal(new[] { "Job update files moved" }, tagged.GetScheduleListByTask(@"C:\update-files\new.exe"));
			Assert.Equal(new[] { "Job update files untagged" }, tagged.GetScheduleListByTask(@"C:\update-files\old.exe"));
			Assert.Equal(new[] { "Job update files other" }, tagged.GetScheduleListByTask(@"C:\update-files\other.exe"));
		}

		[Fact]
		public void UpdateTaskFileInSchedules_ReplacesTheParameters_OrTheProgramParametersAndComment()
		{
			Schedule schedule = new Schedule { Description = "Before" };
			schedule.AddSystemStartSchedule("Job update file", @"C:\update-file\a.exe", Today, false, 0, 0);

			// The two-argument form replaces only the parameters. Building them with
			// GetParameterFromTaskPath makes the task show up under the new path in the look-up
			// below.
			Assert.Equal("", schedule.UpdateTaskFileInSchedules("Job update file", schedule.GetParameterFromTaskPath(@"C:\update-file\b.exe")));
			Assert.Equal(new[] { "Job update file" }, schedule.GetScheduleListByTask(@"C:\update-file\b.exe"));

			// Changed before the three-argument call, because that form also writes the current
			// Description as the task's comment.
			schedule.Description = "After";
			Assert.Equal("", schedule.UpdateTaskFileInSchedules("Job update file", "\"C:\\update-file\\c.txt\"", "\"C:\\update-file\\run.exe\""));
			string[] sections = schedule.GetScheduleData("Job update file").Split(new[] { "\n\n" }, StringSplitOptions.None);
			// Sections 3 and 4 of GetScheduleData are the program and its parameters.
			Assert.Equal("\"C:\\update-file\\run.exe\"", sections[3]);
			Assert.Equal("\"C:\\update-file\\c.txt\"", sections[4]);
			Assert.Equal("After", schedule.GetDescriptionByScheduleName("Job update file"));
		}

		[Fact]
		public void PathRules_TurnAFilePathIntoTheProgramAndParametersAndBack()
		{
			Schedule schedule = new Schedule();
			// With no description set, a lower-case .exe maps to the quoted schtasks program and
			// the /activate parameter form.
			Assert.Equal("\"" + GlobalMembers.schtasks + "\"", schedule.GetExecutorPath(@"C:\p\a.exe"));
			Assert.Equal("\"/activateC:\\p\\a.exe\"\"", schedule.GetParameterFromTaskPath(@"C:\p\a.exe"));
			// Surrounding quotes and the upper-case ".EXE" are removed from the parameter.
			Assert.Equal(@"C:\p\a", schedule.GetTaskPathFromParameter("\"C:\\p\\a.EXE\""));
			// The result is the part of the full path after the root plus the Live_Applictaion
			// folder.
			Assert.Equal(@"\jobs\a.exe", schedule.getApplicationPath(@"C:\App", @"C:\App\Live_Applictaion\jobs\a.exe"));
		}
	}
}
