using System;

namespace PiSoLib.Windows
{
	/// <summary>
	/// Small helpers shared by the programs.
	/// </summary>
	public static class Utilities
	{
		#region Public Methods

		/// <summary>Gets the version of the assembly that declares a type</summary>
		/// <param name="type">A type of the assembly</param>
		/// <param name="isShort">True for major.minor.build, false for all four parts</param>
		/// <returns>The version text</returns>
		public static string GetVersion(Type type, bool isShort)
		{
			Version version = type.Assembly.GetName().Version;
			return version.ToString(isShort ? 3 : 4);
		}

		#endregion
	}
}
