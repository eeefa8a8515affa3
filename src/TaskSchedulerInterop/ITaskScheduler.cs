using System;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Runtime.InteropServices;
using TaskEnumeration;
using TaskTriggerCollectionsExtended;

namespace TaskSchedulerInterop
{
	/// <summary>
	/// Slot order matters here as well: COM binds these methods by position and ignores their
	/// names.
	/// </summary>
	[ComImport()]
	[Guid("148BD527-A2AB-11CE-B11F-00AA00530503")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskScheduler
	{
		void SetApplicationName([MarshalAs(UnmanagedType.LPWStr)] string pwszComputer);

		void GetTaskHandle(ref IntPtr ppwszComputer);

		void SetEnumerator([MarshalAs(UnmanagedType.Interface)] ref ITaskEnumerator ppEnumWorkItems);

		/// <summary>
		/// ppUnk returns an untyped COM object, which must be cast to the interface named by riid
		/// before use.
		/// </summary>
		void AddTask([MarshalAs(UnmanagedType.LPWStr)] string pwszName, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] ref object ppUnk);

		void RemoveTask([MarshalAs(UnmanagedType.LPWStr)] string pwszName);

		void OpenTaskByName([MarshalAs(UnmanagedType.LPWStr)] string pwszTaskName, ref Guid rclsid, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] ref object ppUnk);

		void SetTaskDefinition([MarshalAs(UnmanagedType.LPWStr)] string pwszTaskName, [MarshalAs(UnmanagedType.Interface)] ITaskTriggerCollectionEx pWorkItem);

		void GetTaskId([MarshalAs(UnmanagedType.LPWStr)] string pwszName, ref Guid riid);
	}
}
