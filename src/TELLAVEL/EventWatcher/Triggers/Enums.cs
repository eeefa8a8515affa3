/*
 * Names the Attribs keys and the trigger kinds. Values follow declaration order, so
 * default(TriggerType) is File and None is 8.
 */
using System;

using System.Security.AccessControl;
using System.Security.Principal;

using System.Windows.Forms;
using System.Diagnostics;

namespace TELLAVEL.EventWatcher.Triggers
{
	internal enum Attribs { TaskPath,FilePath,Action,Enabled,Title,FolderName,IsSubFolder,DriveName,Value,Category,ServiceName,ProcessName,HostName,Port,PollMins,UserName,Password,UseSSL,Protocol,Key,ExePath,DisplayName}

	public enum TriggerType { File,Folder,Process,Service,Email,Performance,Window,HotKey,None}
}
