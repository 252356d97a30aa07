/*
 * A process-wide singleton that tracks this setup's license and trial state. On first use it takes
 * an install date from a file's creation time and loads a license record stored as bytes in a
 * registry value. That record is passed through crypter.cbk and then deserialized by a
 * BinaryFormatter whose binder accepts only two types. The record is kept only when its MAC
 * address belongs to a local adapter. Days then turns either the trial window or the license
 * expiry into whole remaining days, using negative codes for failures.
 */
#region Namespaces

using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Net.NetworkInformation;

using PiSoLib.Security;
using PiSoLib.Windows;

#endregion

namespace RdClient.Setup.Registration {
	#region RegManager

	public sealed class RegManager : IDisposable {
		#region Static Methods and Fields

		/// <summary>
		/// The instance is built before the key arrays are assigned and SecureString.SetKey runs,
		/// so the constructor's Refresh happens ahead of SetKey. Reordering these lines changes
		/// that sequence.
		/// </summary>
		static RegManager() {
			instance        = new RegManager();
			secureStringKey = new byte[24];
			secureStringIV  = new byte[16];
			// Parsed with the same format string that Days uses for license expiry, and with the
			// invariant culture so it does not depend on the machine's locale.
			defaultExpireDate = DateTime.ParseExact(ResourceKeyDecoder.DecodeString(2112358314), ResourceKeyDecoder.DecodeString(2112358335), CultureInfo.InvariantCulture);

			SecureString.SetKey(secureStringKey, secureStringIV);
		}

		private static RegManager instance;
		[NonSerializedAttribute()]
		private static byte[] secureStringKey;
		[NonSerializedAttribute()]
		private static byte[] secureStringIV;
		private static readonly DateTime defaultExpireDate;
		/// <summary>
		/// Static, so the delegate is created once however many times the constructor runs.
		/// </summary>
		private static ThreadStart interfaceThreadStart;

		#endregion

		#region Constructors and Destructor

		private RegManager() {
			// The empty catch swallows every failure. If one occurs, later fields keep their
			// defaults, for example installDate stays DateTime.MinValue and crypter stays null.
			try {
				pathRoot    = Environment.GetEnvironmentVariable(ResourceKeyDecoder.DecodeString(2112358381));
				// Field initializers run before this body, so disableBitPath is already false here
				// and any 64-bit OS takes the first segment.
				pathSystem  = WinOS.Is64Bit && !disable64BitPath ? ResourceKeyDecoder.DecodeString(2112358154) : ResourceKeyDecoder.DecodeString(2112358394);
				pathVersion = Environment.OSVersion.Version.Major == 5 ? ResourceKeyDecoder.DecodeString(2112358191) : ResourceKeyDecoder.DecodeString(2112358171);
				pathLog     = System.Diagnostics.EventLog.LogNameFromSourceName(ResourceKeyDecoder.DecodeString(2112358206), ResourceKeyDecoder.DecodeString(2112358221));
				pathFile    = Environment.OSVersion.Version.Major == 5 ? ResourceKeyDecoder.DecodeString(2112358225) : ResourceKeyDecoder.DecodeString(2112358213);
				// The install date is the creation time of the file at root + system + version +
				// log + file, with segments chosen by bitness and OS major version 5.
				SetInstallDate(System.IO.File.GetCreationTime(pathRoot + pathSystem + pathVersion + pathLog + pathFile));

				//Crypter
				crypter     = new hz(crypterKey);

				//Formatter
				formatter.Binder = new LicenseBinder();

				//Precheck
				Refresh();

				//init interface
				if(interfaceThreadStart == null)
					interfaceThreadStart = new ThreadStart(InitInterface);
				// Both crypter and formatter.Binder must be set before Refresh, because
				// LoadLicense uses them. The background flag keeps this STA thread from holding
				// the process open.
				Thread interfaceThread     = new Thread(interfaceThreadStart);
				interfaceThread.SetApartmentState(ApartmentState.STA);
				interfaceThread.IsBackground = true;
				interfaceThread.Start();
			}
			catch { }
		}

		/// <summary>
		/// Runs Dispose(false), which only marks the object disposed and leaves crypter untouched.
		/// </summary>
		~RegManager() { Dispose(false); }

		#endregion

		#region Sealed Serialized data

		/// <summary>
		/// Its three fields are the stored record, and LicenseBinder restricts deserialization to
		/// this type and SecureString.
		/// </summary>
		[Serializable()]
		private sealed class License {
			#region Constructors

			internal License(SecureString key) {
				Key  = key;
				MACAddress = this.GetMacAddress();
			}
			#endregion

			#region Methods

			/// <summary>
			/// Uses the same adapter filter as GetMacAddress: up, not loopback or unknown, with a
			/// non-null first gateway address. An empty key never matches because empty MAC strings
			/// are skipped.
			/// </summary>
			internal static bool IsLocalMacAddress(string key) {
				foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
					if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.NetworkInterfaceType != NetworkInterfaceType.Unknown) {
						IPInterfaceProperties properties  = nic.GetIPProperties();

						if (properties != null) {
							GatewayIPAddressInformationCollection gateways  = properties.GatewayAddresses;
							if (gateways.Count >= 1) {
								GatewayIPAddressInformation gateway = gateways[0];

								if (gateway != null && gateway.Address != null) {
									PhysicalAddress physicalAddress = nic.GetPhysicalAddress();
									string macAddress  = physicalAddress.ToString();

									if (!string.IsNullOrEmpty(macAddress) && key == macAddress) {
										return true;
									}
								}
							}
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Returns the MAC of the first qualifying adapter in enumeration order, or an empty
			/// string if none qualifies. PhysicalAddress.ToString yields bare hex digits such as
			/// 001122AABBCC.
			/// </summary>
			private string GetMacAddress() {
				string result = string.Empty;

				foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
					if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.NetworkInterfaceType != NetworkInterfaceType.Unknown) {
						IPInterfaceProperties properties  = nic.GetIPProperties();

						if (properties != null) {
							GatewayIPAddressInformationCollection gateways  = properties.GatewayAddresses;
							if (gateways.Count >= 1) {
								GatewayIPAddressInformation gateway = gateways[0];
								if (gateway != null && gateway.Address != null) {
									PhysicalAddress physicalAddress = nic.GetPhysicalAddress();
									result             = physicalAddress.ToString();

									if (!string.IsNullOrEmpty(result)) {
										break;
									}
								}
							}
						}
					}
				}
				return result;
			}
			#endregion

			#region Fields

			internal int Version = 2;
			internal SecureString Key = SecureString.Empty;
			internal string MACAddress = string.Empty;
			#endregion
		}

		#endregion

		#region Methods

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes repeated calls no-ops.
		/// </summary>
		public void Dispose(bool disposing) {
			if (!disposed) {
				if (disposing) {
					if (crypter != null) {
						crypter.Dispose();
					}
				}
				disposed = true;
			}
		}

		/// <summary>
		/// If LoadLicense throws, no assignment happens and the previous license stays. An empty
		/// registry value returns null and clears it.
		/// </summary>
		public void Refresh() {
			try {
				license = LoadLicense();
			}
			catch { }
		}

		private License LoadLicense() {
			License result        = null;
			Registry aParent = null;
			try {
				aParent       = Registry.LocalMachine.Default.OpenSubKey(registryKeyPath, (string)null);
				byte[] value  = (byte[])aParent.GetValue(ResourceKeyDecoder.DecodeString(2112358245), new byte[0]);

				// An empty value, which is also the default when the name is absent, yields a null
				// license.
				if (value.Length != 0) {
					value      = crypter.cbk(value);

					using (MemoryStream m  = new MemoryStream(value)) {
						result     = (License)formatter.Deserialize(m);
					}

					if (!License.IsLocalMacAddress(result.MACAddress)) {
						// Thrown when the record was stored on another machine. Refresh swallows
						// it.
						throw new ib(1100);
					}
				}
			}
			finally {
				// Runs on the exception paths too, so the key is always closed once opened.
				if (aParent != null)
					aParent.Close();
			}

			return result;
		}

		private static void InitInterface() { ie.cdi(); }
		#endregion

		#region Static Properties

		public static RegManager Instance {
			get {
				return instance;
			}
		}

		#endregion

		#region Instance Properties

		public int Days {
			get {
				int result                = -10;
				SecureString key = SecureString.Empty;

				DateTime licenseExpireDate = defaultExpireDate;
				TimeSpan remainDays        = new TimeSpan();

				try {
					//PreCheck 1
					DateTime installDate = InstallDate;
					// Installed ten days ago with 30 trial days gives 30 - 10 = 20. Because only
					// dates are subtracted, Math.Round always receives whole days.
					remainDays = installDate.Date.Add(new TimeSpan(TrialDays, 0, 0, 0)) - DateTime.Now.Date;

					//PreCheck 2
					if (!IsTrusted)
						return -20;

					if (license != null) {
						key          = crypter.cbi(license.Key);

						if (!string.IsNullOrEmpty((string)key)) {
							// The first 12 characters of the key are appended to a fixed prefix
							// and parsed with the shared format. A key shorter than 12 characters
							// throws inside Substring and yields -30. A valid expiry replaces the
							// trial figure.
							licenseExpireDate = DateTime.ParseExact(ResourceKeyDecoder.DecodeString(2112358252) + key.String.Substring(0, 12), ResourceKeyDecoder.DecodeString(2112358335), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
							remainDays        = licenseExpireDate.Date - DateTime.Now.Date;
						}
					}

					result = (int)Math.Round(remainDays.TotalDays);
				}
				catch {
					result = -30;
				}
				return result;
			}
		}

		public bool IsTrusted {
			get {
				return ie.dfj();
			}
		}

		public int TrialDays {
			get {
				return 30;
			}
		}
		#endregion

		#region Instance Properties
		public DateTime InstallDate {
			get {
				return installDate;
			}
		}
		#endregion

		#region Sealed Serialize classes

		/// <summary>
		/// Any type name other than the two accepted ones throws SerializationException, which
		/// fails LoadLicense and is swallowed by Refresh.
		/// </summary>
		private sealed class LicenseBinder : SerializationBinder {
			#region Methods
			public override Type BindToType(string assemblyName, string typeName) {
				if (typeName == System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(ResourceKeyDecoder.DecodeString(2112362603)))) {
					return typeof(License);
				}
				else if (typeName == typeof(SecureString).ToString()) {
					return typeof(SecureString);
				}

				throw new SerializationException(typeName);
			}
			#endregion
		}
		#endregion

		#region DateTime Properties

		private void SetInstallDate(DateTime aDateTime) {
			installDate = aDateTime;
		}
		#endregion

		#region Instance Fields
		/// <summary>
		/// These pieces are used only to build the install-date file path.
		/// </summary>
		string pathRoot, pathSystem, pathVersion, pathLog, pathFile;
		private bool disposed = false;
		[NonSerializedAttribute()]
		private BinaryFormatter formatter = new BinaryFormatter();
		private License license           = null;
		private hz crypter                = null;
		[NonSerializedAttribute()]
		private byte[] crypterKey = new byte[8];
		private DateTime installDate      = DateTime.MinValue;
		private bool disable64BitPath     = false;
		/// <summary>
		/// Read by LoadLicense under LocalMachine.
		/// </summary>
		private string registryKeyPath    = ResourceKeyDecoder.DecodeString(2112358340);
		#endregion
	}
	#endregion
}
