/*
 * Lists the three service kinds with fixed numbers: HotKey 0, Trigger 1, Schedule 2.
 */
namespace TELLAVEL.EventWatcher
{
	public enum ServiceType
	{
		HotKey=0,
		Trigger=1,
		Schedule=2
	}
}
