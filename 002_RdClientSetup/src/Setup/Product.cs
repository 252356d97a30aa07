using System;
using PiSoLib.Setup.ViewModels;

namespace PiSoLib.Data
{
	/// <summary>
	/// What the setup installs: its expiry, its minimum update version and its prerequisites.
	/// </summary>
	public sealed class Product
	{
		/// <summary>Gets or sets the lowest version this setup updates (stored; App does not read it)</summary>
		public Version UpdateMinVersion { get; set; }

		/// <summary>Gets or sets the day from which the setup refuses to install</summary>
		public DateTime ExpireDate { get; set; }

		/// <summary>Gets or sets the prerequisites checked before installing</summary>
		public PrerequisiteItems Prerequisites { get; set; } = new PrerequisiteItems();
	}
}
