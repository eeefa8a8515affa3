/*
 * Declares the option sets for watched events and schedules. None of them sets explicit values, so
 * members are numbered 0, 1, 2 and so on in declaration order, and inserting one shifts every
 * later value; for example, Folder_Created is 4.
 */
using System.Security.Cryptography;

using System.Windows.Forms;

using Microsoft.Win32;
using TELLAVEL;
using TELLAVEL.EventWatcher;

using TELLAVEL.EventWatcher.Triggers;
using TELLAVEL.EventWatcher.Schedules;


namespace TELLAVEL.EventWatcher
{
	public enum ServiceActions {Started,Stopped,Resumed,Paused}
	public enum MonthTypes { fixed_day, pattern_days}

	public enum EmailActions { Arrives}
	public enum RepeatUnits { minutes, hours}
	public enum Actions{Open,Close}
	public enum DayTypes { every_day, week_day, after_days}

	public enum FileActions { Create, Delete, Modified, Renamed}
	public enum FolderActions { File_Created, File_Deleted, File_Renamed, File_Modified, Folder_Created, Folder_Deleted, Folder_Renamed, Folder_Modified}
	public enum PerformaceActions { IsAbove, IsBelow}
	public enum PerformanceCategories { CPU_Usage, Free_Disk_Space, Process_Count}
	public enum Protocol { POP3, IMAP}
}
