/*
 * Tests the rules that Schedule's Add, delete, look-up and path methods follow: how interval and
 * duration are adjusted, how same-name tasks and end dates are handled, what unknown or empty
 * names return, and how a file path maps to executor and parameter strings and back. Like the job
 * tests, it shares the task store, so each test uses its own task names.
 */
using System;
using TA.Common;
using TELLAVEL.EventWatcher.Schedules;
using Xunit;

namespace EventWatcher.Tests
{
	/// <summary>
	/// The rules and error paths that Schedule's jobs rest on.
	/// </summary>
	[Collection("Task Scheduler")]
	public class ScheduleRuleTests
	{
		/// <summary>
		/// Read once, so all tests share one start date.
		/// </summary>
		private static readonly DateTime Today = DateTime.Today;

		[Fact]
		public void AddMethods_BringTheIntervalBelowALargerDuration_ExceptAddSystemStartSchedule()
		{
			Schedule schedule = new Schedule();
			// Duration 30 with interval 60 yields IntervalMinutes 29, one below the duration; an
			// equal pair (30, 30) is left at 30.
			schedule.AddDailySchedule("Rule interval daily", @"C:\rule-interval\a.exe", 9, 0, 1, Today, false, Today, 30, 60);
			schedule.AddDailySchedule("Rule interval equal", @"C:\rule-interval\a.exe", 9, 0, 1, Today, false, Today, 30, 30);
			// Here the two values pass through unchanged, so IntervalMinutes stays 60.
			schedule.AddSystemStartSchedule("Rule interval start-up", @"C:\rule-interval\a.exe", Today, false, 60, 30);
			Assert.Equal(29, schedule.getScheduleDataByName("Rule interval daily").IntervalMinutes);
			Assert.Equal(30, schedule.getScheduleDataByName("Rule interval equal").IntervalMinutes);
			Assert.Equal(60, schedule.getScheduleDataByName("Rule interval start-up").IntervalMinutes);
		}

		[Fact]
		public void AddMethods_ReplaceATaskOfTheSameName()
		{
			Schedule schedule = new Schedule();
			schedule.AddDailySchedule("Rule replace", @"C:\rule-replace\a.exe", 9, 0, 1, Today, false, Today, 0, 0);
			// A different kind of task under an existing name replaces the old one and succeeds;
			// afterwards the old path has no task.
			Assert.Equal("", schedule.AddSystemLogOnSchedule("Rule replace", @"C:\rule-replace\b.exe", Today, false, 0, 0));
			Assert.Equal(typeof(OnLogonTrigger).FullName, schedule.GetScheduleType("Rule replace"));
			Assert.Equal(new[] { "Rule replace" }, schedule.GetScheduleListByTask(@"C:\rule-replace\b.exe"));
			Assert.Null(schedule.GetScheduleListByTask(@"C:\rule-replace\a.exe"));
		}

		[Fact]
		public void AddMethods_KeepTheEndDateOnlyWhenHasEndDateIsTrue()
		{
			Schedule schedule = new Schedule();
			DateTime end = Today.AddDays(30);
			schedule.AddSystemIdleSchedule("Rule end date kept", @"C:\rule-end\a.exe", end, true, 5, 0, 0);
			// With hasEndDate false the end date passed in is dropped and EndDate reads back as
			// DateTime.MinValue.
			schedule.AddSystemIdleSchedule("Rule end date dropped", @"C:\rule-end\a.exe", end, false, 5, 0, 0);
			Trigger kept = schedule.getScheduleDataByName("Rule end date kept");
			Trigger dropped = schedule.getScheduleDataByName("Rule end date dropped");
			Assert.True(kept.HasEndDate);
			Assert.Equal(end, kept.EndDate);
			Assert.False(dropped.HasEndDate);
			Assert.Equal(DateTime.MinValue, dropped.EndDate);
		}

		[Fact]
		public void Deletes_OfAnEmptyNameReturnTheValueCannotBeNullMessage()
		{
			Schedule schedule = new Schedule();
			// An empty or null name gives this message as the return value instead of throwing.
			Assert.Equal("Value cannot be null\r\nParameter name: task", schedule.DeleteScheduleByName(""));
			Assert.Equal("Value cannot be null\r\nParameter name: task", schedule.DeleteScheduleByName(null));
			Assert.Equal("Value cannot be null\r\nParameter name: task", schedule.DeleteScheduleByTask(""));
		}

		[Fact]
		public void UnknownNames_GiveEmptyNullOrFalse()
		{
			Schedule schedule = new Schedule();
			// Deleting a name that does not exist still returns the empty success string.
			Assert.Equal("", schedule.DeleteScheduleByName("Rule no such task"));
			Assert.Null(schedule.getScheduleDataByName("Rule no such task"));
			Assert.False(schedule.IsScheduleNameExists("Rule no such task"));
			Assert.Equal("", schedule.GetDescriptionByScheduleName("Rule no such task"));
			Assert.Equal("", schedule.GetScheduleTriggerText("Rule no such task"));
			Assert.Equal("", schedule.GetScheduleData("Rule no such task"));
			Assert.Equal("", schedule.GetDailyScheduleData("Rule no such task"));
			Assert.Null(schedule.GetScheduleListByTask(@"C:\rule-unknown\a.exe"));
			// Only the update reports an unknown name, with a non-empty message.
			Assert.NotEqual("", schedule.UpdateTaskFileInSchedules("Rule no such task", "x"));
		}

		[Fact]
		public void GetParameterFromTaskPath_FollowsDescriptionAndExtension()
		{
			Schedule schedule = new Schedule();
			// The parameter form depends on the extension: .bat gets /execute, .url gets a RunTask
			// suffix, and .txt and upper-case .EXE are only quoted; an empty path gives an empty
			// string.
			Assert.Equal("\"/executeC:\\p\\a.bat\"\"", schedule.GetParameterFromTaskPath(@"C:\p\a.bat"));
			Assert.Equal("\"C:\\p\\a.url\" RunTask", schedule.GetParameterFromTaskPath(@"C:\p\a.url"));
			Assert.Equal("\"C:\\p\\a.txt\"", schedule.GetParameterFromTaskPath(@"C:\p\a.txt"));
			Assert.Equal("\"C:\\p\\a.EXE\"", schedule.GetParameterFromTaskPath(@"C:\p\a.EXE"));
			Assert.Equal("", schedule.GetParameterFromTaskPath(""));
			// Setting Description to "UnInstall" switches a lower-case .exe from the /activate
			// form to /uninstall.
			schedule.Description = "UnInstall";
			Assert.Equal("\"/uninstallC:\\p\\a.exe\"\"", schedule.GetParameterFromTaskPath(@"C:\p\a.exe"));
		}

		[Fact]
		public void GetExecutorPath_FollowsTheExtension()
		{
			Schedule schedule = new Schedule();
			// .cmd, like .bat and lower-case .exe, runs through schtasks, .url through rundll32,
			// and anything else runs itself, quoted.
			Assert.Equal("\"" + GlobalMembers.schtasks + "\"", schedule.GetExecutorPath(@"C:\p\a.cmd"));
			Assert.Equal("\"" + GlobalMembers.rundll32 + "\"", schedule.GetExecutorPath(@"C:\p\a.url"));
			Assert.Equal("\"C:\\p\\a.txt\"", schedule.GetExecutorPath(@"C:\p\a.txt"));
			Assert.Equal("\"C:\\p\\a.EXE\"", schedule.GetExecutorPath(@"C:\p\a.EXE"));
			Assert.Equal("", schedule.GetExecutorPath(null));
		}

		[Fact]
		public void GetTaskPathFromParameter_RemovesItsMarkers()
		{
			Schedule schedule = new Schedule();
			// A leading "EXE" is removed, and each of these names with ".EXED" after it is
			// removed, leaving the folder. A lower-case path without markers comes back as it is,
			// and null gives an empty string.
			Assert.Equal(@"C:\p\a", schedule.GetTaskPathFromParameter("EXEC:\\p\\a"));
			Assert.Equal(@"C:\p", schedule.GetTaskPathFromParameter(@"C:\p\PQHA.EXED"));
			Assert.Equal(@"C:\p", schedule.GetTaskPathFromParameter(@"C:\p\TOUCHIDKM.EXED"));
			Assert.Equal(@"C:\p", schedule.GetTaskPathFromParameter(@"C:\p\TAActivate.EXED"));
			Assert.Equal(@"C:\p\a.exe", schedule.GetTaskPathFromParameter(@"C:\p\a.exe"));
			Assert.Equal("", schedule.GetTaskPathFromParameter(null));
		}

		[Fact]
		public void GetApplicationPath_GivesEmptyWithoutABackslash()
		{
			// A path with no backslash gives an empty string.
			Assert.Equal("", new Schedule().getApplicationPath(@"C:\App", "a.exe"));
		}
	}
}
