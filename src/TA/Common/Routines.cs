using System.Reflection;

namespace TA.Common
{
	/// <summary>
	/// General helpers shared by the product's libraries.
	/// </summary>
	public static class Routines
	{
		/// <summary>
		/// Returns the product title that AssemblyInfo.cs gives this assembly.
		/// </summary>
		public static string GetProductTitle()
		{
			return ((AssemblyTitleAttribute)typeof(Routines).Assembly.GetCustomAttribute(typeof(AssemblyTitleAttribute))).Title;
		}
	}
}
