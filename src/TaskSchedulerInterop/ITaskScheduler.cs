/*
 * Imports a scheduler COM interface by GUID. Through it a caller picks a target computer;
 * enumerates, opens, creates, adds and removes named work items; and checks an item's type.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Runtime.InteropServices;
using TaskEnumeration;
using TaskTriggerCollectionsExtended;

namespace TaskSchedulerInterop
{
	[ComImport()]
	[Guid("148BD527-A2AB-11CE-B11F-00AA00530503")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskScheduler
	{
		void SetTargetComputer([MarshalAs(UnmanagedType.LPWStr)] string pwszComputer);

		void GetTargetComputer(ref IntPtr ppwszComputer);

		void EnumWorkItems([MarshalAs(UnmanagedType.Interface)] ref ITaskEnumerator ppEnumWorkItems);

		/// <summary>
		/// Activate and NewWorkItem hand the object back as IUnknown through ppUnk, so callers cast
		/// it to the interface named by riid. Because the layout is IUnknown-only, the method order
		/// here must match the native table.
		/// </summary>
		void Activate([MarshalAs(UnmanagedType.LPWStr)] string pwszName, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] ref object ppUnk);

		void RemoveTask([MarshalAs(UnmanagedType.LPWStr)] string pwszName);

		void NewWorkItem([MarshalAs(UnmanagedType.LPWStr)] string pwszTaskName, ref Guid rclsid, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] ref object ppUnk);

		void AddWorkItem([MarshalAs(UnmanagedType.LPWStr)] string pwszTaskName, [MarshalAs(UnmanagedType.Interface)] ITaskTriggerCollectionEx pWorkItem);

		void IsOfType([MarshalAs(UnmanagedType.LPWStr)] string pwszName, ref Guid riid);
	}
}
