#region Using Block
using System;
using System.IO;
using TA.Common;
using System.Collections.Generic;
#endregion

namespace TELLAVEL.EventWatcher.Schedules
{
    /// <summary>
    /// Creates, reads, updates and deletes the product's scheduled tasks. The three account and
    /// comment fields below are read by every Add method and by the three-argument
    /// UpdateTaskFileInSchedules, so set them before calling those.
    /// </summary>
    public class Schedule
    {
        internal const string ForceSwitch = "/f";
        internal const string ScheduleSwitch = "/ssch/e";
        internal const string ShowPropertiesSwitch = "/spsh/e";
        internal const string QueryScheduleSwitch = " /sch";
        internal const string ShowUiSwitch = "/smui/g/e";

        /// <summary>
        /// UserName that is to be used to create schedule.
        /// </summary>
        public string UserName = string.Empty;
        
        /// <summary>
        /// Password of the user to create schedel.
        /// </summary>
        public string Password = string.Empty;
        
        /// <summary>
        /// This is the comment that would be added with the schedule.
        /// </summary>
        public string Description = string.Empty;

        /// <summary>
        /// Used to add Daily type of out of box schedule. 
        /// </summary>
        /// <param name="dailyTaskName">The name of the schedule.</param>
        /// <param name="dailyTaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="dailyStartHour">The start hour for the schedule to activate.</param>
        /// <param name="dailyStartMinute">The start minute for the schedule to activate.</param>
        /// <param name="dailyDaysInterval">The days on which the scheduler would activate the task.</param>
        /// <param name="dailyBeginDate">The date from which the schedule is to be activated.</param>
        /// <param name="dailyHasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="dailyEndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="dailyDurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <param name="dailyIntervalMinutes">Interval between two activations</param>
        /// <returns>Returns empty string if data is added to schedule successfully. otherwise would return exception message.</returns>
        public string AddDailySchedule(string dailyTaskName, string dailyTaskFilePath, Int16 dailyStartHour, Int16 dailyStartMinute, Int16 dailyDaysInterval, DateTime dailyBeginDate, Boolean dailyHasEndDate, DateTime dailyEndDate, int dailyDurationMinutes, int dailyIntervalMinutes)
        {
            // A failing ArgumentException gets exactly one more attempt. The flag stops a second
            // ArgumentException from looping forever.
            Boolean blnRetry = false;
            while (true)
            {
                // A new service is created on every pass, so a retry starts from a fresh object
                // rather than from the one that failed.
                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;

                try
                {
                    // If CreateTask returns null, nothing is saved. The loop breaks and the method
                    // returns ForceSwitch, not an empty string.
                    t = taskScheduler.CreateTask(dailyTaskName);

                    if (t != null)
                    {
                        // For program and script files the scheduled program is the launcher from
                        // GetExecutorPath, and the file itself travels in the parameters. These
                        // two calls must use the same path so they agree on the extension.
                        t.SetApplicationName(GetExecutorPath(dailyTaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(dailyTaskFilePath));
                        // Every Add method uses a fixed 5-minute idle wait except
                        // AddSystemIdleSchedule, which takes the value from its caller.
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        // Empty UserName and Password are passed through as they are. Callers that
                        // need a specific account must fill the fields first.
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        // The product title is recorded as the creator on every task these methods
                        // make.
                        t.SetCreator(Routines.GetProductTitle());

                        DailyTrigger trigger = new DailyTrigger(dailyStartHour, dailyStartMinute, dailyDaysInterval);
                        trigger.BeginDate = dailyBeginDate;
                        if (dailyHasEndDate)
                        {
                            trigger.EndDate = dailyEndDate;
                        }
                        // The interval is brought below the duration only when it is larger. For
                        // example, interval 60 and duration 30 saves an interval of 29. Equal
                        // values are kept.
                        if (dailyIntervalMinutes > dailyDurationMinutes)
                        {
                            dailyIntervalMinutes = dailyDurationMinutes - 1;
                        }
                        // The duration is assigned before the interval, so the interval is always
                        // set against the final duration.
                        trigger.DurationMinutes = dailyDurationMinutes;
                        trigger.IntervalMinutes = dailyIntervalMinutes;
                        t.Triggers.Add(trigger);

                        // Nothing reaches the system schedule until Save. An exception before this
                        // line leaves only whatever CreateTask registered, and the
                        // ArgumentException handler deletes that by name.
                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    // Removes a partly created task with this name so the retry can create it
                    // again from the start.
                    taskScheduler.DeleteTask(dailyTaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    // Writes the failure to the event log under the name of the method found from
                    // the current stack frame, as well as to the module log.
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }

                break;

            }
            // Reached only after a second ArgumentException or when CreateTask returned null. The
            // caller receives this switch text rather than an empty string or an error message.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add Weekly type of out of box schedule. 
        /// </summary>
        /// <param name="weeklyTaskName">The name of the schedule.</param>
        /// <param name="weeklyTaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="weeklyStartHour">The start hour for the schedule to activate.</param>
        /// <param name="weeklyStartMinute">The start minute for the schedule to activate.</param>
        /// <param name="weeklyDaysOfTheWeek1">The week days on which the scheduler would activate the task.</param>
        /// <param name="weeklyWeeksInterval">The weeks on which the scheduler would activate the task.</param>
        /// <param name="weeklyBeginDate">The date from which the schedule is to be activated.</param>
        /// <param name="weeklyEndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="weeklyHasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="weeklyIntervalMinutes">Interval between two activations</param>
        /// <param name="weeklyDurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <returns>Returns empty string if data is added to schedule successfully. otherwise would return exception message.</returns>
        public string AddWeeklySchedule(string weeklyTaskName, string weeklyTaskFilePath, Int16 weeklyStartHour, Int16 weeklyStartMinute, DaysOfTheWeek weeklyDaysOfTheWeek1, Int16 weeklyWeeksInterval, DateTime weeklyBeginDate, DateTime weeklyEndDate, Boolean weeklyHasEndDate, int weeklyIntervalMinutes, int weeklyDurationMinutes)
        {
            // A failing ArgumentException gets one retry, following the same pattern as
            // AddDailySchedule.
            Boolean blnRetry = false;
            while (true)
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;

                try
                {
                    t = taskScheduler.CreateTask(weeklyTaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(weeklyTaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(weeklyTaskFilePath));
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);

                        t.SetCreator(Routines.GetProductTitle());

                        // The weekday flags and the week interval go straight to the trigger. This
                        // method does not check their ranges.
                        WeeklyTrigger trigger = new WeeklyTrigger(weeklyStartHour, weeklyStartMinute, weeklyDaysOfTheWeek1, weeklyWeeksInterval);
                        trigger.BeginDate = weeklyBeginDate;
                        if (weeklyHasEndDate)
                        {
                            trigger.EndDate = weeklyEndDate;
                        }
                        // Keeps the repeat interval below the duration. For example, interval 45
                        // and duration 40 saves 39.
                        if (weeklyIntervalMinutes > weeklyDurationMinutes)
                        {
                            weeklyIntervalMinutes = weeklyDurationMinutes - 1;
                        }
                        trigger.DurationMinutes = weeklyDurationMinutes;
                        trigger.IntervalMinutes = weeklyIntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    // Deletes the half-made task so the single retry can recreate it under the
                    // same name.
                    taskScheduler.DeleteTask(weeklyTaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }

                break;

            }
            // Reached only after a repeated ArgumentException or a null task. The caller gets the
            // switch text, not an empty string.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add Monthly type of out of box schedule. 
        /// </summary>
        /// <param name="monthlyTaskName">The name of the schedule.</param>
        /// <param name="monthlyTaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="monthlyStartHour">The start hour for the schedule to activate.</param>
        /// <param name="monthlyStartMinute">The start minute for the schedule to activate.</param>
        /// <param name="monthlyDaysOfMonth">The day of the month on which the scheduler would activate the task.</param>
        /// <param name="monthlyMonths">The months on which the scheduler would activate the task.</param>
        /// <param name="monthlyBeginDate">The date from which the schedule is to be activated.</param>
        /// <param name="monthlyEndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="monthlyHasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="monthlyIntervalMinutes">Interval between two activations.</param>
        /// <param name="monthlyDurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <returns>Returns empty string if data is added to schedule successfully. otherwise would return exception message.</returns>

        public string AddMonthlySchedule(string monthlyTaskName, string monthlyTaskFilePath, Int16 monthlyStartHour, Int16 monthlyStartMinute, int monthlyDaysOfMonth, MonthsOfTheYear monthlyMonths, DateTime monthlyBeginDate, DateTime monthlyEndDate, Boolean monthlyHasEndDate, int monthlyIntervalMinutes, int monthlyDurationMinutes)
        {
            // Same single-retry pattern as the other Add methods.
            Boolean blnRetry = false;
            while (true)
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;

                try
                {
                    t = taskScheduler.CreateTask(monthlyTaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(monthlyTaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(monthlyTaskFilePath));
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        t.SetCreator(Routines.GetProductTitle());

                        // The trigger takes an array of days, but this method always schedules
                        // exactly one day of the month.
                        int[] lint = { monthlyDaysOfMonth };
                        MonthlyTrigger trigger = new MonthlyTrigger(monthlyStartHour, monthlyStartMinute, lint, monthlyMonths);
                        trigger.BeginDate = monthlyBeginDate;
                        if (monthlyHasEndDate)
                        {
                            trigger.EndDate = monthlyEndDate;
                        }
                        // Keeps the repeat interval below the duration. For example, interval 120
                        // and duration 60 saves 59.
                        if (monthlyIntervalMinutes > monthlyDurationMinutes)
                        {
                            monthlyIntervalMinutes = monthlyDurationMinutes - 1;
                        }
                        trigger.DurationMinutes = monthlyDurationMinutes;
                        trigger.IntervalMinutes = monthlyIntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    // Removes the task left by the failed attempt before retrying.
                    taskScheduler.DeleteTask(monthlyTaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }

                break;

            }
            // Reached only after a repeated ArgumentException or a null task.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add Monthly day of week type of out of box schedule. 
        /// </summary>
        /// <param name="monthlyTaskName">The name of the schedule.</param>
        /// <param name="monthlyTaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="monthlyStartHour">The start hour for the schedule to activate.</param>
        /// <param name="monthlyStartMinute">The start minute for the schedule to activate.</param>
        /// <param name="monthlyDaysOfTheWeek1">The week day on which the scheduler would activate the task.</param>
        /// <param name="monthlyWhichWeek">The week of the month in which the scheduler would activate the task.</param>
        /// <param name="monthlyMonths">The months on which the scheduler would activate the task.</param>
        /// <param name="monthlyBeginDate">The date from which the schedule is to be activated.</param>
        /// <param name="monthlyEndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="monthlyHasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="monthlyIntervalMinutes">Interval between two activations</param>
        /// <param name="monthlyDurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <returns>Returns empty string if data is added to schedule successfully. otherwise would return exception message.</returns>

        public string AddMonthlyDOWSchedule(string monthlyTaskName, string monthlyTaskFilePath, Int16 monthlyStartHour, Int16 monthlyStartMinute, DaysOfTheWeek monthlyDaysOfTheWeek1, WhichWeek monthlyWhichWeek, MonthsOfTheYear monthlyMonths, DateTime monthlyBeginDate, DateTime monthlyEndDate, Boolean monthlyHasEndDate, int monthlyIntervalMinutes, int monthlyDurationMinutes)
        {
            // Same single-retry pattern as the other Add methods.
            Boolean blnRetry = false;
            while (true)
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;

                try
                {
                    t = taskScheduler.CreateTask(monthlyTaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(monthlyTaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(monthlyTaskFilePath));
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        t.SetCreator(Routines.GetProductTitle());

                        // The weekday, the week of the month and the month flags together choose
                        // the run days, for example one weekday in a chosen week of each selected
                        // month.
                        MonthlyDOWTrigger trigger = new MonthlyDOWTrigger(monthlyStartHour, monthlyStartMinute, monthlyDaysOfTheWeek1, monthlyWhichWeek, monthlyMonths);
                        trigger.BeginDate = monthlyBeginDate;
                        if (monthlyHasEndDate)
                        {
                            trigger.EndDate = monthlyEndDate;
                        }
                        // Keeps the repeat interval below the duration, as in the other Add
                        // methods.
                        if (monthlyIntervalMinutes > monthlyDurationMinutes)
                        {
                            monthlyIntervalMinutes = monthlyDurationMinutes - 1;
                        }
                        trigger.DurationMinutes = monthlyDurationMinutes;
                        trigger.IntervalMinutes = monthlyIntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    taskScheduler.DeleteTask(monthlyTaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }

                break;

            }
            // Reached only after a repeated ArgumentException or a null task.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add RunOnce type of out of box schedule. 
        /// </summary>
        /// <param name="runonceTaskName">The name of the schedule.</param>
        /// <param name="runonceTaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="runonceBeginDate">The date from which the schedule is to be activated.</param>
        /// <param name="runonceEndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="runonceHasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="runonceIntervalMinutes">Interval between two activations</param>
        /// <param name="runonceDurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <param name="runonceStartHour">Task start hours.</param>
        /// <param name="runonceStartMinutes">Task started minutes.</param>
        /// <returns></returns>
        public string AddRunOnceSchedule(string runonceTaskName, string runonceTaskFilePath, DateTime runonceBeginDate, DateTime runonceEndDate, Boolean runonceHasEndDate, int runonceIntervalMinutes, int runonceDurationMinutes, short runonceStartHour, short runonceStartMinutes)
        {
            // Same single-retry pattern as the other Add methods.
            Boolean blnRetry = false;
            while (true)
            {

                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;

                try
                {
                    t = taskScheduler.CreateTask(runonceTaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(runonceTaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(runonceTaskFilePath));
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        t.SetCreator(Routines.GetProductTitle());

                        // The begin date passed to the constructor sets the run day. The start
                        // hour and minute below set the time of day, separately from that date.
                        RunOnceTrigger trigger = new RunOnceTrigger(runonceBeginDate);

                        trigger.StartHour = runonceStartHour;
                        trigger.StartMinute = runonceStartMinutes;

                        if (runonceHasEndDate)
                        {
                            trigger.EndDate = runonceEndDate;
                        }


                        // Keeps the repeat interval below the duration. For example, interval 10
                        // and duration 5 saves 4.
                        if (runonceIntervalMinutes > runonceDurationMinutes)
                        {
                            runonceIntervalMinutes = runonceDurationMinutes - 1;
                        }
                        trigger.DurationMinutes = runonceDurationMinutes;
                        trigger.IntervalMinutes = runonceIntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();
                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    taskScheduler.DeleteTask(runonceTaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }

                break;

            }
            // Reached only after a repeated ArgumentException or a null task.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add System Idle type of out of box schedule. 
        /// </summary>
        /// <param name="idleTaskName">The name of the schedule.</param>
        /// <param name="idleTaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="idleEndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="idleHasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="idleTime">The idle time for the system after which the schedule is to be activated.</param>
        /// <param name="idleIntervalMinutes">Interval between two activations</param>
        /// <param name="idleDurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <returns></returns>
        public string AddSystemIdleSchedule(string idleTaskName, string idleTaskFilePath, DateTime idleEndDate, Boolean idleHasEndDate, int idleTime, int idleIntervalMinutes, int idleDurationMinutes)
        {
            // Same single-retry pattern as the other Add methods.
            Boolean blnRetry = false;
            while (true)
            {

                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;

                try
                {
                    t = taskScheduler.CreateTask(idleTaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(idleTaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(idleTaskFilePath));

                        // The idle wait comes from the caller here instead of the fixed 5 used
                        // elsewhere. The cast to short keeps only the low 16 bits of values
                        // outside the short range.
                        t.SetIdleWaitMinutes((short)idleTime);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        t.SetCreator(Routines.GetProductTitle());

                        // An idle trigger is given no begin date. Only the optional end date, the
                        // duration and the interval are set.
                        OnIdleTrigger trigger = new OnIdleTrigger();

                        if (idleHasEndDate)
                        {
                            trigger.EndDate = idleEndDate;
                        }

                        // Keeps the repeat interval below the duration, as in the other Add
                        // methods.
                        if (idleIntervalMinutes > idleDurationMinutes)
                        {
                            idleIntervalMinutes = idleDurationMinutes - 1;
                        }
                        trigger.DurationMinutes = idleDurationMinutes;
                        trigger.IntervalMinutes = idleIntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    taskScheduler.DeleteTask(idleTaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }

                break;

            }
            // Reached only after a repeated ArgumentException or a null task.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add System LogOn type of out of box schedule. 
        /// </summary>
        /// <param name="TaskName">The name of the schedule.</param>
        /// <param name="TaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="EndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="HasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="IntervalMinutes">Interval between two activations</param>
        /// <param name="DurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <returns></returns>
        public string AddSystemLogOnSchedule(string TaskName, string TaskFilePath, DateTime EndDate, Boolean HasEndDate, int IntervalMinutes, int DurationMinutes)
        {
            // Same single-retry pattern as the other Add methods.
            Boolean blnRetry = false;
            while (true)
            {

                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;
                try
                {
                    t = taskScheduler.CreateTask(TaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(TaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(TaskFilePath));
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        t.SetCreator(Routines.GetProductTitle());

                        // A logon trigger is given no begin date or start time. Only the optional
                        // end date, the duration and the interval are set.
                        OnLogonTrigger trigger = new OnLogonTrigger();

                        if (HasEndDate)
                        {
                            trigger.EndDate = EndDate;
                        }

                        // Keeps the repeat interval below the duration, as in the other Add
                        // methods.
                        if (IntervalMinutes > DurationMinutes)
                        {
                            IntervalMinutes = DurationMinutes - 1;
                        }
                        trigger.DurationMinutes = DurationMinutes;
                        trigger.IntervalMinutes = IntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    taskScheduler.DeleteTask(TaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }
                break;
            }

            // Reached only after a repeated ArgumentException or a null task.
            return ForceSwitch;
        }

        /// <summary>
        /// Used to add System Startup type of out of box schedule. 
        /// </summary>
        /// <param name="TaskName">The name of the schedule.</param>
        /// <param name="TaskFilePath">The path of the task that is to be scheduled.</param>
        /// <param name="EndDate">The date after which the schedule is not to be activated.</param>
        /// <param name="HasEndDate">This is the check to find out if there exists the end date for the schedule.</param>
        /// <param name="IntervalMinutes">Interval between two activations</param>
        /// <param name="DurationMinutes">The activation of schedle can be taken place between two minute duration.</param>
        /// <returns></returns>
        public string AddSystemStartSchedule(string TaskName, string TaskFilePath, DateTime EndDate, Boolean HasEndDate, int IntervalMinutes, int DurationMinutes)
        {
            // Same single-retry pattern as the other Add methods.
            Boolean blnRetry = false;
            while (true)
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();

                ScheduledTask t = null;
                try
                {
                    t = taskScheduler.CreateTask(TaskName);

                    if (t != null)
                    {
                        t.SetApplicationName(GetExecutorPath(TaskFilePath));
                        t.SetParameters(GetParameterFromTaskPath(TaskFilePath));
                        t.SetIdleWaitMinutes(5);

                        t.SetFlags(TaskFlags.SystemRequired);
                        t.SetPriority(System.Diagnostics.ProcessPriorityClass.Normal);
                        t.SetAccountInformation(UserName, Password);

                        t.SetComment(Description);
                        t.SetCreator(Routines.GetProductTitle());

                        OnSystemStartTrigger trigger = new OnSystemStartTrigger();

                        if (HasEndDate)
                        {
                            trigger.EndDate = EndDate;
                        }

                        // Unlike the other Add methods, this one does not adjust the interval. The
                        // duration and interval are stored exactly as given.
                        trigger.DurationMinutes = DurationMinutes;
                        trigger.IntervalMinutes = IntervalMinutes;
                        t.Triggers.Add(trigger);

                        t.Save();

                        return string.Empty;
                    }
                }
                catch (System.ArgumentException aex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, aex);
                    taskScheduler.DeleteTask(TaskName);

                    if (!blnRetry)
                    {
                        blnRetry = true;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                    return ex.Message;
                }
                break;
            }

            // Reached only after a repeated ArgumentException or a null task.
            return ForceSwitch;
        }

        /// <summary>
        /// Imidiate deletes the schedule from the system.
        /// </summary>
        /// <param name="strScheduleTaskName">Task Name of the Task.</param>
        /// <returns>Empty String or exception message.</returns>
        public string DeleteScheduleByName(string strScheduleTaskName)
        {
            // When the system is not able to run jobs, the method returns a fixed message and
            // touches nothing.
            if (!GlobalMembers.jobCapable)
            {
                return "OS not Supported";
            }

            try
            {

                // A null or empty name returns a message in the same text format as an
                // ArgumentNullException message, instead of calling the service.
                if (!string.IsNullOrEmpty(strScheduleTaskName))
                {

                    TaskSchedulerService taskScheduler = new TaskSchedulerService();

                    taskScheduler.DeleteTask(strScheduleTaskName);

                    return string.Empty;
                }
                else
                    return "Value cannot be null\r\nParameter name: task";

            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return ex.Message;
            }

        }

        /// <summary>
        /// Deleted schedule found with the task name.
        /// </summary>
        /// <param name="strTaskPath">Path of the task.</param>
        /// <returns>Returns empty string if the task was successfully deleted or exception message.</returns>
        public string DeleteScheduleByTask(string strTaskPath)
        {
            // When the system is not able to run jobs, the method returns a fixed message and
            // touches nothing.
            if (!GlobalMembers.jobCapable)
            {
                return "OS not Supported";
            }

            try
            {
                // The input is first stripped back to a bare task path, so both quoted parameter
                // strings and plain paths can be passed in.
                strTaskPath = GetTaskPathFromParameter(strTaskPath);
                if (!string.IsNullOrEmpty(strTaskPath))
                {
                    TaskSchedulerService taskScheduler = new TaskSchedulerService();
                    // Every schedule whose parameters match the path is deleted. A null list means
                    // nothing matched, and the method still returns an empty string for that case.
                    string[] scheduleNames = GetScheduleListByTask(strTaskPath);
                    int index = 0;
                    if (scheduleNames != null)
                    {
                        for (index = 0; index < scheduleNames.Length; index++)
                        {
                            taskScheduler.DeleteTask(scheduleNames[index]);
                        }
                    }

                    return string.Empty;
                }
                else
                    return "Value cannot be null\r\nParameter name: task";

            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns the list of schedule jobs.
        /// </summary>
        /// <returns></returns>
        public string[] GetScheduleList()
        {
            // Returns every task name known to the service, not only this product's tasks.
            TaskSchedulerService taskScheduler = new TaskSchedulerService();

            return taskScheduler.GetTaskNames();
        }

        /// <summary>
        /// Returns the schedule list assiciated with the task path.
        /// </summary>
        /// <param name="lTaskFilePath">File path of the task.</param>
        /// <returns>String array of schedule names.</returns>
        public string[] GetScheduleListByTask(string lTaskFilePath)
        {
            try
            {
                // A null name list gives null. A list with no matches also gives null, because the
                // result array is only created when the first match is found.
                string[] scheduleNames = GetScheduleList();
                if (scheduleNames == null)
                    return null;

                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                int i = 0;
                string[] strRetArr = null;
                int indexRet = 0;
                // Matching uses the parameter form of the path, which is quoted and
                // switch-prefixed exactly as the Add methods store it. A path with an unlisted
                // extension still comes back quoted and is compared as parameters.
                string taskParameters = GetParameterFromTaskPath(lTaskFilePath);
                Boolean isMatch = false;

                for (i = 0; i <= scheduleNames.Length - 1; i++)
                {
                    isMatch = false;
                    // Tasks that cannot be opened or that have no parameters are skipped.
                    if (taskScheduler.GetTasks().GetTask(scheduleNames[i]) != null)
                    {
                        if (taskScheduler.GetTasks().GetTask(scheduleNames[i]).GetParameters() != null)
                        {
                            isMatch = true;
                        }
                    }

                    if (isMatch)
                    {
                        isMatch = false;

                        // When the path yields no parameter form, the task's program name is
                        // compared instead. Both comparisons ignore case by upper-casing both
                        // sides.
                        if (string.IsNullOrEmpty(taskParameters))
                            isMatch = taskScheduler.GetTasks().GetTask(scheduleNames[i]).GetApplicationName().ToUpper() == lTaskFilePath.ToUpper();
                        else
                            isMatch = taskScheduler.GetTasks().GetTask(scheduleNames[i]).GetParameters().ToUpper() == taskParameters.ToUpper();

                        if (isMatch)
                        {
                            // The result grows by one element per match. Array.Resize creates the
                            // array when it is still null.
                            Array.Resize<string>(ref strRetArr, indexRet + 1);
                            strRetArr[indexRet] = taskScheduler.GetTasks().GetTask(scheduleNames[i]).GetName();
                            indexRet++;
                        }
                    }
                }
                return strRetArr;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                // Any failure is logged and gives null, the same result as finding no matches.
                return null;
            }
        }

        /// <summary>
        /// Returns the type name of the first trigger. An unknown name or a task with no triggers
        /// throws, because nothing here catches the error.
        /// </summary>
        public string GetScheduleType(string lTaskName)
        {
            ScheduleCatalog taskScheduler = new ScheduleCatalog();
            return taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0].GetType().ToString();
        }

        /// <summary>
        /// Returns the text that needs to be concatinated with schedule text.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetScheduleData(string lTaskName)
        {
            // The result is sections joined by blank lines: last run, next run, first trigger
            // summary, program, parameters, then end date, duration and interval. Callers that
            // split on "\n\n" rely on this order.
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                // An unknown task name gives an empty string.
                if (taskScheduler.GetTasks().GetTask(lTaskName) == null)
                    return lTaskData;

                //CalCulcating days
                lTaskData = taskScheduler.GetTasks().GetTask(lTaskName).GetMostRecentRunTime() + "\n\n" + taskScheduler.GetTasks().GetTask(lTaskName).GetNextRunTime();

                // Both trigger sections are left out when the task has no triggers, which shifts
                // the positions of the program and parameters sections.
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers != null && taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    Trigger trigger = taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    // The hour and minute are not zero-padded. For example, 9 and 5 give "9:5".
                    lTaskData = lTaskData + "\n\n" + trigger.BeginDate + " at: " + trigger.taskTrigger.StartHour + ":" + trigger.taskTrigger.StartMinute + trigger.ToString();

                }
                // Extracting Task Path

                lTaskData = lTaskData + "\n\n" + taskScheduler.GetTasks().GetTask(lTaskName).GetApplicationName();
                //Extracting task path
                lTaskData = lTaskData + "\n\n" + taskScheduler.GetTasks().GetTask(lTaskName).GetParameters();

                //Calculating Dates 

                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers != null && taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    Trigger trigger = taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];
                    // HasEndDate prints as True or False. The end date is printed in short form
                    // even when HasEndDate is false.
                    lTaskData = lTaskData + "\n\n" + trigger.HasEndDate + " on: " + trigger.EndDate.ToShortDateString() + "\n\nDuration: " + trigger.DurationMinutes + " MIN\n\nInterval: " + trigger.IntervalMinutes;
                }
                return lTaskData;

            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }


        /// <summary>
        /// Returns the schedule assosciated. Would return multiple schedules if group suplied.
        /// </summary>
        /// <param name="description">The description for which schedules to be found.</param>
        /// <param name="taskPaths"></param>
        /// <param name="taskNames"></param>
        /// <returns></returns>
        public Trigger[] GetSchedulesByDescription(string description, out List<string> taskPaths, out List<string> taskNames)
        {
            // The output lists are created before the try, so they are never null, even when the
            // method returns a null array.
            taskPaths = new List<string>();
            taskNames = new List<string>();
            Trigger[] triggers;
            try
            {
                List<Trigger> triggerList = new List<Trigger>();

                ScheduleCatalog taskScheduler = new ScheduleCatalog();

                foreach (ScheduledTask task in taskScheduler.GetTasks())
                {
                    // Descriptions match without regard to case. A task with no comment, or a null
                    // description, throws, and the whole call then returns null.
                    if (task.GetComment().ToLower().Equals(description.ToLower()))
                    {
                        // Only tasks with at least one trigger are reported, and only their first
                        // trigger. Index i in the array matches index i in both lists.
                        if (task.Triggers.Count > 0)
                        {
                            triggerList.Add(task.Triggers[0]);
                            taskPaths.Add(task.GetParameters());
                            taskNames.Add(task.GetName());
                        }
                    }
                }
                triggers = triggerList.ToArray();
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                triggers = null;
            }
            return triggers;
        }

        /// <summary>
        /// Returns Daily Schedule Data.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetDailyScheduleData(string lTaskName)
        {
            // Returns "BeginDate;DaysInterval;StartHour;StartMinute". An unknown name, or a first
            // trigger that is not daily, logs the error and returns "".
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    DailyTrigger trigger = (DailyTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate + ";" + trigger.DaysInterval + ";" + trigger.StartHour + ";" + trigger.StartMinute;
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns Weekly Schedule Data.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetWeeklyScheduleData(string lTaskName)
        {
            // Returns "BeginDate;WeekDays;WeeksInterval;StartHour;StartMinute". Any failure,
            // including the wrong trigger type, gives "".
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    WeeklyTrigger trigger = (WeeklyTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate + ";" + trigger.WeekDays + ";" + trigger.WeeksInterval + ";" + trigger.StartHour + ";" + trigger.StartMinute;
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns Monthly Schedule Data
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetMonthlyScheduleData(string lTaskName)
        {
            // The number of fields depends on the stored day value, so callers must handle both
            // layouts.
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    MonthlyTrigger trigger = (MonthlyTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    // When the day value is positive there are five fields,
                    // "BeginDate;Days;Months;Hour;Minute". Otherwise there are four, with no days
                    // field.
                    if (trigger.taskTrigger.Data.monthlyDate.Days > 0)
                    {
                        lTaskData = trigger.BeginDate + ";" + trigger.taskTrigger.Data.monthlyDate.Days + ";" + trigger.Months + ";" + trigger.StartHour + ";" + trigger.StartMinute;
                    }
                    else
                    {
                        lTaskData = trigger.BeginDate + ";" + trigger.Months + ";" + trigger.StartHour + ";" + trigger.StartMinute;
                    }
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns Monthly DOW Schedule Data.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetMonthlyDowScheduleData(string lTaskName)
        {
            // Returns "BeginDate;WeekDays;WhichWeeks;Months;StartHour;StartMinute". Any failure
            // gives "".
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    MonthlyDOWTrigger trigger = (MonthlyDOWTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate + ";" + trigger.WeekDays + ";" + trigger.WhichWeeks + ";" + trigger.Months + ";" + trigger.StartHour + ";" + trigger.StartMinute;
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns Run Once Schedule Data.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetRunOnceScheduleData(string lTaskName)
        {
            // Returns "BeginDate;StartHour;StartMinute". Any failure gives "".
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    RunOnceTrigger trigger = (RunOnceTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate + ";" + trigger.StartHour + ";" + trigger.StartMinute;
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns System Start Up Data in case of Shedule.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetSystemStartUpScheduleData(string lTaskName)
        {
            // Returns only the begin date as text. Any failure gives "".
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    OnSystemStartTrigger trigger = (OnSystemStartTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate.ToString();
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns Login Schedule Data in .
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetLogonScheduleData(string lTaskName)
        {
            // Returns only the begin date as text. Any failure gives "".
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    OnLogonTrigger trigger = (OnLogonTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate.ToString();
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns IdleScheduleData in cont of Idle Schedule.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <returns></returns>
        public string GetIdleScheduleData(string lTaskName)
        {
            // Returns "BeginDate;IdleWaitMinutes". The idle wait is read from the task itself, not
            // from the trigger.
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                string lTaskData = "";
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    OnIdleTrigger trigger = (OnIdleTrigger)taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];

                    lTaskData = trigger.BeginDate + ";" + taskScheduler.GetTasks().GetTask(lTaskName).GetIdleWaitMinutes().ToString();
                }
                return lTaskData;
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return "";
            }
        }


        /// <summary>
        /// Retruns the schedule data based on the schedule name.
        /// </summary>
        /// <param name="lScheduleName">Name of the schedule.</param>
        /// <returns>Returns an object of trigger.</returns>
        public Trigger getScheduleDataByName(string lScheduleName)
        {
            try
            {
                // Returns null when the system cannot run jobs, when the name is unknown, or when
                // the task has no trigger, because that failure is caught.
                if (!GlobalMembers.jobCapable)
                {
                    return null;
                }

                ScheduleCatalog taskScheduler = new ScheduleCatalog();

                ScheduledTask task = taskScheduler.GetTasks().GetTask(lScheduleName);

                if (task != null)
                {
                    task.GetName();
                    task.GetParameters();
                    return task.Triggers[0];
                }
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Checks whether name exists in the schedule list or not.
        /// </summary>
        /// <param name="lTaskName">name of the schedule.</param>
        /// <returns></returns>
        public Boolean IsScheduleNameExists(string lTaskName)
        {
            // Reports true only when the service can open a task with exactly this name.
            ScheduleCatalog ts = new ScheduleCatalog();
            if (ts.GetTasks().GetTask(lTaskName) == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns the schedule trigger as text.
        /// </summary>
        /// <param name="lTaskName"></param>
        public string GetScheduleTriggerText(string lTaskName)
        {
            // Returns "" for an unknown name, for a task with no triggers, or on any failure.
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                if (taskScheduler.GetTasks().GetTask(lTaskName).Triggers.Count > 0)
                {
                    Trigger trigger = taskScheduler.GetTasks().GetTask(lTaskName).Triggers[0];
                    return trigger.ToString();
                }
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
            }

            return "";
        }

        /// <summary>
        /// Repoints the parameters of every task whose comment is exactly "schtasks" from oldPath
        /// to newPath. A task that fails is logged and skipped, so the others are still processed.
        /// </summary>
        public string UpdateTaskFilesInSchedules(string oldPath, string newPath, string UserName = "", string Password = "")
        {
            try
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();
                ScheduledTask t = null;
                string scheduleName = "";

                string[] taskName = taskScheduler.GetTaskNames();
                foreach (string strTaskName in taskName)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(strTaskName))
                            continue;

                        scheduleName = strTaskName;
                        t = taskScheduler.OpenTask(scheduleName);

                        if (t == null)
                            continue;

                        if (t.GetComment().Equals("schtasks"))
                        {
                            // A match needs oldPath followed by a closing quote. Replace then
                            // changes every occurrence of oldPath in the parameters, not only that
                            // one.
                            if (t.GetParameters().Contains(oldPath + "\""))
                            {
                                // The account is changed only when a non-blank user name is given.
                                // These optional parameters hide the instance fields of the same
                                // name.
                                if (UserName.Trim().Length > 0)
                                {
                                    t.SetAccountInformation(UserName, Password);
                                }
                                t.SetParameters(t.GetParameters().Replace(oldPath, newPath));

                                t.Save();
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                    }

                }
                return "";
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Updates the task file in schedules. 
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <param name="newPath"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public string UpdateTaskFileInSchedules(string lTaskName, string newPath, string UserName = "", string Password = "")
        {
            // Replaces the whole parameter string with newPath. A name that cannot be opened
            // throws, and the message is returned.
            try
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();
                ScheduledTask t = taskScheduler.OpenTask(lTaskName);

                // The account is changed only when a non-blank user name is given. Otherwise the
                // saved account stays as it is.
                if (UserName.Trim().Length > 0)
                {
                    t.SetAccountInformation(UserName, Password);
                }
                t.SetParameters(newPath);

                t.Save();

                return "";
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry(new System.Diagnostics.StackFrame().GetMethod().Name, ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Updates the task file in schedules.
        /// </summary>
        /// <param name="lTaskName"></param>
        /// <param name="newPath"></param>
        /// <param name="newExePath"></param>
        /// <returns></returns>
        public string UpdateTaskFileInSchedules(string lTaskName, string newPath, string newExePath)
        {
            // Always applies the account from the instance fields, even when they are empty, and
            // replaces both the program and the parameters.
            try
            {
                TaskSchedulerService taskScheduler = new TaskSchedulerService();
                ScheduledTask t = taskScheduler.OpenTask(lTaskName);
                t.SetAccountInformation(UserName, Password);
                t.SetParameters(newPath);

                t.SetApplicationName(newExePath);
                // An empty Description keeps the task's existing comment.
                if (!string.IsNullOrEmpty(Description))
                {
                    t.SetComment(Description);
                }
                t.Save();

                return "";
            }
            catch (System.Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                GlobalMembers.writeEventLogEntry("TaskWrapper:UpdateTaskFile", ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Removes the joined application prefix from the second string, then keeps everything from
        /// the first backslash onward. A string with no backslash makes Substring throw, and the
        /// method then returns "".
        /// </summary>
        public string getApplicationPath(string vstrApplicationpath, string vstrtempStr)
        {
            try
            {
                string appendVar = "";
                int i = 0;
                appendVar = vstrApplicationpath + @"\" + "Live_Applictaion";
                vstrtempStr = vstrtempStr.Replace(appendVar, "");
                i = vstrtempStr.IndexOf("\\");
                vstrtempStr = vstrtempStr.Substring(i);
                return vstrtempStr;
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
                return "";
            }
        }

        /// <summary>
        /// This method removes the " and .exe and the parameters at the end from the task path.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public string GetTaskPathFromParameter(string parameter)
        {
            // Reverses GetParameterFromTaskPath only as far as the literal markers below.
            // Upper-case markers are matched exactly, with case taken into account.
            string taskPath = parameter;
            if (string.IsNullOrEmpty(taskPath))
            {
                return string.Empty;
            }

            try
            {
                // Quotes are removed first so that the later EndsWith checks see the bare path.
                if (taskPath.Contains("\""))
                {
                    taskPath = taskPath.Replace("\"", string.Empty);
                }

                // Replace removes every "EXE" in the string, not only the leading one.
                if (taskPath.StartsWith("EXE"))
                {
                    taskPath = taskPath.Replace("EXE", string.Empty);
                }

                // Every ".EXE" is removed, not only the final one.
                if (taskPath.EndsWith(".EXE"))
                {
                    taskPath = taskPath.Replace(".EXE", string.Empty);
                }

                // These three checks cut off a fixed trailing file name along with its backslash,
                // leaving the folder.
                if (taskPath.EndsWith("\\PQHA.EXED"))
                {
                    taskPath = taskPath.Substring(0, taskPath.LastIndexOf("\\PQHA.EXED"));
                }

                if (taskPath.EndsWith("\\TOUCHIDKM.EXED"))
                {
                    taskPath = taskPath.Substring(0, taskPath.LastIndexOf("\\TOUCHIDKM.EXED"));
                }

                if (taskPath.EndsWith("\\TAActivate.EXED"))
                {
                    taskPath = taskPath.Substring(0, taskPath.LastIndexOf("\\TAActivate.EXED"));
                }
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Schedule, Log.LogTypes.Error, "", string.Empty, ex);
            }
            // On failure the string is returned as far as it was processed.
            return taskPath;
        }

        /// <summary>
        /// This method will be used to wrap the task path with start and end wtich ".
        /// </summary>
        /// <param name="taskPath"></param>
        /// <returns></returns>
        public string GetParameterFromTaskPath(string taskPath)
        {
            try
            {
                if (string.IsNullOrEmpty(taskPath))
                {
                    return string.Empty;
                }

                // The extension match takes case into account, so ".EXE" falls to the default
                // branch and is only quoted.
                switch (System.IO.Path.GetExtension(taskPath))
                {
                    case ".exe":
                    case ".com":
                    case ".pif":
                    case ".lnk":
                    case ".bat":
                    case ".cmd":
                        // An "uninstall" description takes priority over the extension. Any listed
                        // extension then gets the /uninstall prefix.
                        if (Description != null && Description.ToLower().Equals("uninstall"))
                        {
                            // For example, C:\a\b.exe becomes a quote, then /uninstallC:\a\b.exe,
                            // then two quotes. There is no space between the switch and the path.
                            return '"' + "/uninstall" + taskPath + "\"" + '"';
                        }
                        else if (System.IO.Path.GetExtension(taskPath).Equals(".exe"))
                        {
                            // Only .exe gets /activate. The other program types listed above get
                            // /execute.
                            return '"' + "/activate" + taskPath + "\"" + '"';
                        }
                        else
                        {
                            return '"' + "/execute" + taskPath + "\"" + '"';
                        }
                    case ".url":
                        // A .url path is quoted and followed by " RunTask" as a separate argument.
                        return '"' + taskPath + '"' + " RunTask";
                    default:
                        return '"' + taskPath + '"';
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Chooses the program the task runs. It must follow the same extension rules as
        /// GetParameterFromTaskPath, so that the launcher and its parameters match.
        /// </summary>
        public string GetExecutorPath(string taskPath)
        {
            try
            {
                if (string.IsNullOrEmpty(taskPath))
                {
                    return string.Empty;
                }

                switch (System.IO.Path.GetExtension(taskPath))
                {
                    case ".exe":
                    case ".com":
                    case ".pif":
                    case ".lnk":
                    case ".bat":
                    case ".cmd":
                        // Program and script files run through the launcher path held in
                        // GlobalMembers, and the target file is passed in the parameters.
                        return '"' + GlobalMembers.schtasks + '"';
                    case ".url":
                        return '"' + GlobalMembers.rundll32 + '"';
                    default:
                        // Any other extension is run directly, with its path quoted.
                        return '"' + taskPath + '"';
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty string for an unknown name or on any failure.
        /// </summary>
        public string GetDescriptionByScheduleName(string scheduleName)
        {
            try
            {
                ScheduleCatalog taskScheduler = new ScheduleCatalog();
                return taskScheduler.GetTasks().GetTask(scheduleName).GetComment();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
