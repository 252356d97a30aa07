using System.Windows.Controls;

namespace RdClient.Setup.Controls
{
	/// <summary>
	/// The finish choices: start the program now, start it with Windows, restart Windows now.
	/// </summary>
	public partial class FinishSteps : UserControl
	{
		/// <summary>Makes the choices: start now and autostart checked, restart not</summary>
		public FinishSteps()
		{
			InitializeComponent();
		}

		/// <summary>Gets whether Windows is to restart now</summary>
		public bool IsRebootNow
		{
			get { return RebootNowBox.IsChecked == true; }
		}

		/// <summary>Gets whether the program is to start now</summary>
		public bool IsStartNow
		{
			get { return StartNowBox.IsChecked == true; }
		}

		/// <summary>Gets whether the program is to start with Windows</summary>
		public bool IsAutoStart
		{
			get { return AutoStartBox.IsChecked == true; }
		}
	}
}
