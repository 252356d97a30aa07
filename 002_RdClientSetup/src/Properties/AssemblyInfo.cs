using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// Tells the Burn engine's managed host which class is the bootstrapper application.
[assembly: BootstrapperApplication(typeof(RdClient.Setup.WixBA))]
