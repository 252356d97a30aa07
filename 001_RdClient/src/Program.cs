using System;
using System.Windows.Forms;

#region Class Program

/// <summary>
/// The program's start. The about box serves as the splash screen: the main window reports its
/// progress on it and closes it when it has loaded.
/// </summary>
internal static class Program
{
	[STAThread]
	private static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);

		AboutDialog splashForm = new AboutDialog();
		splashForm.Show();

		Application.Run(new MainForm(args, splashForm));
	}
}

#endregion
