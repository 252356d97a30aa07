using System.Collections.Generic;

namespace PiSoLib.Setup.ViewModels
{
	/// <summary>
	/// The result of a prerequisite check.
	/// </summary>
	public enum PrerequisiteCheckStatus
	{
		/// <summary>The prerequisite is met</summary>
		Pass,
		/// <summary>The prerequisite is not met: the setup does not install</summary>
		Fail
	}

	/// <summary>
	/// A prerequisite: what it requires, and the result of its check.
	/// </summary>
	public sealed class PrerequisiteItem
	{
		/// <summary>Gets or sets the name the check handler tells it by</summary>
		public string Id { get; set; }

		/// <summary>Gets or sets the text of what is required</summary>
		public string Rule { get; set; }

		/// <summary>Gets or sets the check's result</summary>
		public PrerequisiteCheckStatus Status { get; set; }

		/// <summary>Gets or sets the check's text</summary>
		public string Message { get; set; }
	}

	/// <summary>
	/// The prerequisites of a product.
	/// </summary>
	public sealed class PrerequisiteItems : List<PrerequisiteItem>
	{
	}
}
