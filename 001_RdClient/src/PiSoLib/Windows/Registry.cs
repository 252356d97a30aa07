using System;
using Microsoft.Win32;

namespace PiSoLib.Windows
{
	/// <summary>
	/// The kind of a registry value.
	/// </summary>
	public enum DataType
	{
		/// <summary>Binary data (REG_BINARY)</summary>
		BinaryData = RegistryValueKind.Binary
	}

	/// <summary>
	/// An open registry key, on Microsoft.Win32's registry.
	/// </summary>
	public sealed class Registry
	{
		#region Fields

		private static readonly Registry localMachine = new Registry(RegistryHive.LocalMachine, null);

		private readonly RegistryHive hive;

		private readonly RegistryKey key;

		#endregion

		#region Constructor

		private Registry(RegistryHive hive, RegistryKey key)
		{
			this.hive = hive;
			this.key = key;
		}

		#endregion

		#region Public Properties

		/// <summary>Gets the local machine hive, whose views open its base key</summary>
		public static Registry LocalMachine
		{
			get { return localMachine; }
		}

		/// <summary>Gets the hive's base key in the default view</summary>
		public Registry Default
		{
			get { return new Registry(hive, RegistryKey.OpenBaseKey(hive, RegistryView.Default)); }
		}

		#endregion

		#region Public Methods

		/// <summary>Creates or opens a subkey for writing</summary>
		/// <param name="name">The subkey's path</param>
		/// <param name="reserved">Not used; callers pass null</param>
		/// <returns>The subkey</returns>
		public Registry CreateSubKey(string name, string reserved)
		{
			return new Registry(hive, key.CreateSubKey(name));
		}

		/// <summary>Opens a subkey for reading</summary>
		/// <param name="name">The subkey's path</param>
		/// <param name="reserved">Not used; callers pass null</param>
		/// <returns>The subkey, or null when it does not exist</returns>
		public Registry OpenSubKey(string name, string reserved)
		{
			RegistryKey subKey = key.OpenSubKey(name);
			return subKey == null ? null : new Registry(hive, subKey);
		}

		/// <summary>Writes a value</summary>
		public void SetValue(string name, object value, DataType type)
		{
			key.SetValue(name, value, (RegistryValueKind)type);
		}

		/// <summary>Reads a value, or the default when there is none</summary>
		public object GetValue(string name, object defaultValue)
		{
			return key.GetValue(name, defaultValue);
		}

		/// <summary>Closes the key</summary>
		public void Close()
		{
			key.Close();
		}

		#endregion
	}
}
