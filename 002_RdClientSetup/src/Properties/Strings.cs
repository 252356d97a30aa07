using System.Globalization;
using System.Resources;

namespace RdClient.Setup.Properties
{
	/// <summary>
	/// The setup's texts (Strings.resx).
	/// </summary>
	public static class Strings
	{
		private static readonly ResourceManager resourceManager = new ResourceManager("RdClient.Setup.Properties.Strings", typeof(Strings).Assembly);

		/// <summary>Gets "Windows version"</summary>
		public static string PrerequisiteCheckStep_WinVersion
		{
			get { return resourceManager.GetString("PrerequisiteCheckStep_WinVersion", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "This Windows version is supported."</summary>
		public static string PrerequisiteCheckStep_WinVersionPass
		{
			get { return resourceManager.GetString("PrerequisiteCheckStep_WinVersionPass", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "This Windows version is not supported."</summary>
		public static string PrerequisiteCheckStep_WinVersionFail
		{
			get { return resourceManager.GetString("PrerequisiteCheckStep_WinVersionFail", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "No restart pending"</summary>
		public static string PrerequisiteCheckStep_RestartRequired
		{
			get { return resourceManager.GetString("PrerequisiteCheckStep_RestartRequired", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "No restart is pending."</summary>
		public static string PrerequisiteCheckStep_RestartRequiredPass
		{
			get { return resourceManager.GetString("PrerequisiteCheckStep_RestartRequiredPass", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Windows waits for a restart: restart it, then run the setup again."</summary>
		public static string PrerequisiteCheckStep_RestartRequiredFail
		{
			get { return resourceManager.GetString("PrerequisiteCheckStep_RestartRequiredFail", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Pro"</summary>
		public static string Win8Edition_WinPro
		{
			get { return resourceManager.GetString("Win8Edition_WinPro", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Embedded"</summary>
		public static string Win8Edition_WinE
		{
			get { return resourceManager.GetString("Win8Edition_WinE", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "other edition"</summary>
		public static string Win8Edition_Winx
		{
			get { return resourceManager.GetString("Win8Edition_Winx", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Start the program now"</summary>
		public static string FinishSteps_StartNow
		{
			get { return resourceManager.GetString("FinishSteps_StartNow", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Start the program with Windows"</summary>
		public static string FinishSteps_AutoStart
		{
			get { return resourceManager.GetString("FinishSteps_AutoStart", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Restart Windows now"</summary>
		public static string FinishSteps_RebootNow
		{
			get { return resourceManager.GetString("FinishSteps_RebootNow", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Install"</summary>
		public static string App_Install
		{
			get { return resourceManager.GetString("App_Install", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Installing..."</summary>
		public static string App_Installing
		{
			get { return resourceManager.GetString("App_Installing", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Finish"</summary>
		public static string App_Finish
		{
			get { return resourceManager.GetString("App_Finish", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "Close"</summary>
		public static string App_Close
		{
			get { return resourceManager.GetString("App_Close", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "This setup expired on {0:d}."</summary>
		public static string App_Expired
		{
			get { return resourceManager.GetString("App_Expired", CultureInfo.CurrentUICulture); }
		}

		/// <summary>Gets "The setup failed (error {0})."</summary>
		public static string App_Failed
		{
			get { return resourceManager.GetString("App_Failed", CultureInfo.CurrentUICulture); }
		}
	}
}
