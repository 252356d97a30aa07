using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using PiSoLib.Data;
using PiSoLib.Setup.ViewModels;
using RdClient.Setup.Properties;

namespace PiSoLib.Setup
{
	/// <summary>
	/// The setup's window and its steps, on the Burn engine: the expiry check, the prerequisite
	/// checks, installing (detect, plan, apply) and the finish step. The engine's events come on
	/// its own thread and are passed to the window's thread.
	/// </summary>
	public sealed class App : Application
	{
		#region Fields

		private const int ErrorInstallFailure = 1603;

		private readonly BootstrapperApplication bootstrapper;

		private readonly Window window = new Window();

		private readonly ContentControl step = new ContentControl();

		private readonly Button button = new Button();

		private int exitCode = ErrorInstallFailure;

		#endregion

		#region Constructor

		/// <summary>Makes the setup's application for a bootstrapper</summary>
		/// <param name="bootstrapper">The bootstrapper whose engine installs</param>
		public App(BootstrapperApplication bootstrapper)
		{
			this.bootstrapper = bootstrapper;
			// Under the engine's host there is no entry assembly: resources are this assembly's.
			if (ResourceAssembly == null)
			{
				ResourceAssembly = typeof(App).Assembly;
			}
			Product = new Product();
			bootstrapper.DetectComplete += (sender, e) => OnEngine(() => OnDetectComplete(e.Status));
			bootstrapper.PlanComplete += (sender, e) => OnEngine(() => OnPlanComplete(e.Status));
			bootstrapper.ApplyComplete += (sender, e) => OnEngine(() => OnApplyComplete(e.Status, e.Restart));
			bootstrapper.Shutdown += OnShutdown;
		}

		#endregion

		#region Events

		/// <summary>Raised for each prerequisite, to check it</summary>
		public event Action<PrerequisiteItem> PrerequisiteCheckStepPostSteps;

		/// <summary>Raised when the window closes, before the finish steps</summary>
		public event Action FinishStepPreSteps;

		/// <summary>Raised when the window closes, to carry out the finish steps</summary>
		public event Action FinishStepPostSteps;

		#endregion

		#region Public Properties

		/// <summary>Gets what the setup installs</summary>
		public Product Product { get; private set; }

		/// <summary>Gets or sets whether Windows restarts when the setup ends</summary>
		public bool RestartRequired { get; set; }

		/// <summary>Gets whether installing succeeded and the finish choices are shown</summary>
		public bool ShowFinishContent { get; private set; }

		/// <summary>Gets the folder the bundle installs into (its InstallFolder variable)</summary>
		public string InstallLocation
		{
			get { return bootstrapper.Engine.FormatString("[InstallFolder]"); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows the window and runs until it closes, then ends the engine with the result. An
		/// expired setup, or one with a failed prerequisite, offers only Close.
		/// </summary>
		public void Start()
		{
			// A restart the system already waits for counts as required.
			RestartRequired = bootstrapper.Engine.EvaluateCondition("RebootPending");
			TextBlock info = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12) };
			info.SetResourceReference(TextBlock.TextProperty, "Info_Trail_Days");
			button.MinWidth = 90;
			button.Margin = new Thickness(12);
			button.HorizontalAlignment = HorizontalAlignment.Right;
			button.Click += OnButtonClick;
			DockPanel layout = new DockPanel();
			DockPanel.SetDock(info, Dock.Top);
			DockPanel.SetDock(button, Dock.Bottom);
			layout.Children.Add(info);
			layout.Children.Add(button);
			layout.Children.Add(step);
			window.Title = bootstrapper.Engine.FormatString("[WixBundleName]");
			window.Width = 520;
			window.Height = 380;
			window.Content = layout;
			// Closing is refused while installing (the button is off only then).
			window.Closing += (sender, e) => e.Cancel = !button.IsEnabled;
			window.Closed += OnWindowClosed;
			if (DateTime.Now.Date >= Product.ExpireDate.Date)
			{
				ShowText(string.Format(CultureInfo.CurrentCulture, Strings.App_Expired, Product.ExpireDate), Strings.App_Close);
			}
			else
			{
				CheckPrerequisites();
			}
			Run(window);
			bootstrapper.Engine.Quit(exitCode);
		}

		#endregion

		#region Private Methods

		private void CheckPrerequisites()
		{
			bool passed = true;
			StackPanel list = new StackPanel { Margin = new Thickness(12, 0, 12, 0) };
			foreach (PrerequisiteItem item in Product.Prerequisites)
			{
				PrerequisiteCheckStepPostSteps?.Invoke(item);
				passed &= item.Status == PrerequisiteCheckStatus.Pass;
				list.Children.Add(new TextBlock { Text = item.Rule + ": " + item.Message, TextWrapping = TextWrapping.Wrap });
			}
			step.Content = list;
			button.Content = passed ? Strings.App_Install : Strings.App_Close;
			button.Tag = passed;
		}

		private void OnButtonClick(object sender, RoutedEventArgs e)
		{
			if (Equals(button.Tag, true))
			{
				// Install: detect, then plan and apply as each step completes.
				button.Tag = null;
				ShowText(Strings.App_Installing, null);
				bootstrapper.Engine.Detect();
			}
			else
			{
				window.Close();
			}
		}

		private void OnDetectComplete(int status)
		{
			if (status < 0)
			{
				OnApplyComplete(status, ApplyRestart.None);
				return;
			}
			bootstrapper.Engine.Plan(LaunchAction.Install);
		}

		private void OnPlanComplete(int status)
		{
			if (status < 0)
			{
				OnApplyComplete(status, ApplyRestart.None);
				return;
			}
			bootstrapper.Engine.Apply(new WindowInteropHelper(window).Handle);
		}

		/// <summary>Success shows the finish choices; a failure shows its code</summary>
		private void OnApplyComplete(int status, ApplyRestart restart)
		{
			exitCode = status < 0 ? status : 0;
			if (status < 0)
			{
				ShowText(string.Format(CultureInfo.CurrentCulture, Strings.App_Failed, status), Strings.App_Close);
				return;
			}
			RestartRequired |= restart == ApplyRestart.RestartRequired;
			ShowFinishContent = true;
			step.Content = Resources["DockPanelFinishContent"];
			button.Content = Strings.App_Finish;
			button.IsEnabled = true;
		}

		private void ShowText(string text, string buttonText)
		{
			step.Content = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12, 0, 12, 0) };
			button.Content = buttonText;
			button.IsEnabled = buttonText != null;
		}

		private void OnWindowClosed(object sender, EventArgs e)
		{
			FinishStepPreSteps?.Invoke();
			FinishStepPostSteps?.Invoke();
			Shutdown();
		}

		/// <summary>The engine restarts Windows as it ends when a restart is required</summary>
		private void OnShutdown(object sender, ShutdownEventArgs e)
		{
			if (RestartRequired)
			{
				e.Result = Result.Restart;
			}
		}

		private void OnEngine(Action action)
		{
			Dispatcher.BeginInvoke(action);
		}

		#endregion
	}
}
