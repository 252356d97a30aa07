using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RdClient;

/// <summary>
/// What the settings file holds: the window settings, the three pad layouts, the named
/// credentials and the folder tree (root, folders, desktops, in tree order). The pad defaults
/// are the dock panel's own.
/// </summary>
internal static class AppConfig
{
	internal static AppSettings Current = new AppSettings();

	internal static PadSettings TreeLayout = new PadSettings(0.25, false, 0.25);

	internal static PadSettings PadsLayout = new PadSettings(0.25, false, 0.25);

	internal static PadSettings DetailsLayout = new PadSettings(0.25, false, 0.25);

	/// <summary>
	/// The named credentials that a Credential in list mode finds by name.
	/// </summary>
	internal static List<Credential> we = new List<Credential>();

	private static List<Folder> folders = new List<Folder>();

	/// <summary>
	/// The root's folders, each with its desktops. Returns the live list.
	/// </summary>
	internal static List<Folder> GetFolders()
	{
		return folders;
	}

	/// <summary>
	/// Writes all values with BinaryFormatter, replacing the file.
	/// </summary>
	internal static void Save(string fileName)
	{
		using (FileStream stream = File.Create(fileName))
		{
			new BinaryFormatter().Serialize(stream, new object[] { Current, TreeLayout, PadsLayout, DetailsLayout, we, folders });
		}
	}

	/// <summary>
	/// Replaces all current values with the file's. A missing file gives FileNotFoundException;
	/// a file that cannot be read gives ConnectionException with the reason and changes nothing.
	/// </summary>
	internal static void Load(string fileName)
	{
		using (FileStream stream = File.OpenRead(fileName))
		{
			AppSettings settings;
			PadSettings tree, pads, details;
			List<Credential> credentials;
			List<Folder> loaded;
			try
			{
				object[] values = (object[])new BinaryFormatter().Deserialize(stream);
				settings = (AppSettings)values[0];
				tree = (PadSettings)values[1];
				pads = (PadSettings)values[2];
				details = (PadSettings)values[3];
				credentials = (List<Credential>)values[4];
				loaded = (List<Folder>)values[5];
			}
			catch (Exception err)
			{
				throw new ConnectionException(err.Message);
			}
			Current = settings;
			TreeLayout = tree;
			PadsLayout = pads;
			DetailsLayout = details;
			we = credentials;
			folders = loaded;
		}
	}
}
