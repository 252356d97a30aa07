/*
 * Configures and runs the setup's WiX bootstrapper UI. Run builds the App wrapper, declares two
 * prerequisite checks, formats the trial-info resource text and takes the FinishSteps control from
 * resources before calling Start. The three event handlers then run during setup. The prerequisite
 * handler grades each check. The pre-finish handler stores the reboot choice in
 * App.RestartRequired, which the post-finish handler reads to decide whether to launch the
 * installed program now and whether to delete the common-startup AutoStart.cmd.
 */
namespace RdClient.Setup
{
    #region Using Directives

    using PiSoLib.Data;
    using PiSoLib.Setup;
    using PiSoLib.Setup.ViewModels;
    using PiSoLib.Windows;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using RdClient.Setup.Controls;
    using RdClient.Setup.Properties;
    using RdClient.Setup.Registration;

    #endregion

    /// <summary>
    /// The WiX bootstrapper application for the UI.
    /// </summary>
    public sealed class WixBA : BootstrapperApplication
    {
        #region Fields

        /// <summary>
        /// FinishSteps control taken from the DockPanelFinishContent resource in Run; it stays null
        /// until then, and the finish handlers read its IsRebootNow, IsStartNow and IsAutoStart
        /// flags.
        /// </summary>
        private FinishSteps _finishSteps;
        private App _app;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WixBA"/> class.
        /// </summary>
        public WixBA() : base()
        {
        }

        #endregion

        #region Properties

        private App App
        {
            get { return _app; }
            set { _app = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Main method for bootstrapper application.
        /// </summary>
        protected override void Run()
        {
            int days = RegManager.Instance.Days;
            // The OS label is the build number plus an edition string: Win8Edition_WinPro for
            // Workstation, Win8Edition_WinE for Embedded, and Win8Edition_Winx for any other type.
            string osr = WinOS.Build + "-" + ((WinOS.Type == WinOSType.Workstation) ? Strings.Win8Edition_WinPro : (WinOS.Type == WinOSType.Embedded) ? Strings.Win8Edition_WinE : Strings.Win8Edition_Winx);
            string ver = Utilities.GetVersion(typeof(WixBA), false);
            // App must exist before the Product, event and resource setup below, all of which go
            // through it.
            _app = new App((BootstrapperApplication) this);
            App.Product.UpdateMinVersion = new Version("10.0.0.0");
            App.Product.ExpireDate = new DateTime(2017, 10, 1);
            // These Ids must match the literals tested in OnPrerequisiteCheckStepPostSteps, or the
            // item's Status and Message are never set.
            App.Product.Prerequisites = new PrerequisiteItems {
                new PrerequisiteItem {
                    Id = "PRE_WINSYS",
                    Rule = Strings.PrerequisiteCheckStep_WinVersion
                },
                new PrerequisiteItem {
                    Id = "PRE_REBOOT",
                    Rule = Strings.PrerequisiteCheckStep_RestartRequired
                }
            };
            

            // Handlers are attached before App.Start so they are in place when the steps raise
            // them.
            App.PrerequisiteCheckStepPostSteps += OnPrerequisiteCheckStepPostSteps;
            App.FinishStepPreSteps += OnFinishStepPreSteps;
            App.FinishStepPostSteps += OnFinishStepPostSteps;

            // Set remain trial days.
            App.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("Resources/Common.xaml", UriKind.Relative)) as ResourceDictionary);
            // Replaces the Info_Trail_Days template with its formatted text, passing days, osr and
            // ver as format arguments 0, 1 and 2.
            App.Resources["Info_Trail_Days"] = string.Format(App.Resources["Info_Trail_Days"] as string, days, osr, ver);
            var panel = App.Resources["DockPanelFinishContent"] as DockPanel;
            _finishSteps = panel.Children[0] as FinishSteps;
            // Hands the App's resource dictionary, which now includes Common.xaml, to the finish
            // control.
            _finishSteps.Resources = App.Resources;

            // Start comes last, after all configuration and wiring.
            App.Start();
        }

        /// <summary>
        /// Grades one prerequisite by Id. The Windows check passes when WinOS.IsWin6 or IsWin10 is
        /// true. The reboot check passes only while App.RestartRequired is false.
        /// </summary>
        void OnPrerequisiteCheckStepPostSteps(PrerequisiteItem item)
        {
            if (item.Id == "PRE_WINSYS")
            {
                if (WinOS.IsWin6 || WinOS.IsWin10)
                {
                    item.Status = PrerequisiteCheckStatus.Pass;
                    item.Message = Strings.PrerequisiteCheckStep_WinVersionPass;
                }
                else
                {
                    item.Status = PrerequisiteCheckStatus.Fail;
                    item.Message = Strings.PrerequisiteCheckStep_WinVersionFail;
                }
            }
            else if (item.Id == "PRE_REBOOT")
            {
                if (!App.RestartRequired)
                {
                    item.Status = PrerequisiteCheckStatus.Pass;
                    item.Message = Strings.PrerequisiteCheckStep_RestartRequiredPass;
                }
                else
                {
                    item.Status = PrerequisiteCheckStatus.Fail;
                    item.Message = Strings.PrerequisiteCheckStep_RestartRequiredFail;
                }
            }
        }

        /// <summary>
        /// Copies the user's reboot-now choice into RestartRequired. The post-finish handler then
        /// skips the immediate launch when a reboot was chosen.
        /// </summary>
        void OnFinishStepPreSteps()
        {
            if (!App.ShowFinishContent) return;

            App.RestartRequired = _finishSteps.IsRebootNow;
        }

        void OnFinishStepPostSteps()
        {
            if (!App.ShowFinishContent) return;

            // Full path of AutoStart.cmd in the all-users Startup folder. It is used only by the
            // deletion below.
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup) + @"\AutoStart.cmd";
            
            // If user want run it immediatly.
            if (_finishSteps.IsStartNow && !App.RestartRequired)
            {
                Process process = null;
                try
                {
                    try
                    {
                        string sysPath = Environment.ExpandEnvironmentVariables("%SystemRoot%\\");
                        string path = App.InstallLocation;
                        // Ensures a trailing backslash so the file name joins correctly, e.g.
                        // "C:\App" becomes "C:\App\RdpWrap.exe".
                        if (!path.EndsWith(@"\")) path = path + @"\";
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.CreateNoWindow = true;  
                        startInfo.RedirectStandardOutput = true;
                        startInfo.RedirectStandardError = true;
                        startInfo.UseShellExecute = false;
                        // On 64-bit Windows this uses the 32-bit rundll32 under SysWOW64,
                        // otherwise the one in System32. Both run shell32's ShellExec_RunDLL on
                        // the installed executable.
                        startInfo.FileName = sysPath + (WinOS.Is64Bit ? @"SysWOW64\rundll32.exe" : @"System32\rundll32.exe");
                        startInfo.Arguments = "shell32,ShellExec_RunDLL \"" + path + @"RdpWrap.exe";
                        process = new Process();
                        process.StartInfo = startInfo;
                        process.Start();
                    }
                    catch { }
                }
                finally
                {
                    // Dispose releases the Process object's resources and does not stop the
                    // started program.
                    if (process != null)
                        process.Dispose();
                }
            }
            
            // If not use autostart.
            if (!_finishSteps.IsAutoStart)
            {
                // Deletion is attempted only if the file exists, and any error is ignored.
                try
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                }
                catch { }
            }
        }

        #endregion
    }
}
