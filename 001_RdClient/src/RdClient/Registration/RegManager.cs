/*
 * Keeps one process-wide RegManager that reads, checks and stores a license in the registry and
 * reports trial and license state. The License object is serialized with BinaryFormatter through a
 * binder limited to License and SecureString. It is then encrypted by the hz cipher and written as
 * one binary value under a fixed subkey. Reading reverses that and rejects a license whose stored
 * hardware address is not on any active interface with a gateway. Trial days count from the
 * creation time of a file whose path is built in the constructor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using PiSoLib.Security;
using PiSoLib.Windows;

namespace RdClient.Registration
{
	public sealed class RegManager : IDisposable
	{
		[Serializable]
		private sealed class License
		{
			internal int Version = 2;

			internal SecureString Key = SecureString.Empty;

			internal string MACAddress = string.Empty;

			internal License(SecureString key)
			{
				Key = key;
				MACAddress = GetMacAddress();
			}

			/// <summary>
			/// Uses the same filter as GetMacAddress but accepts a match on any qualifying
			/// interface. A license saved from one adapter therefore still passes while other
			/// adapters are also up.
			/// </summary>
			internal static bool IsAuthorizedMacAddress(string macAddr)
			{
				NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
				foreach (NetworkInterface networkInterface in allNetworkInterfaces)
				{
					// Skips interfaces that are down, loopback or of unknown type. It then skips
					// those without IP properties or without a first gateway address.
					if (networkInterface.OperationalStatus != OperationalStatus.Up || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Unknown)
					{
						continue;
					}
					IPInterfaceProperties iPProperties = networkInterface.GetIPProperties();
					if (iPProperties == null)
					{
						continue;
					}
					GatewayIPAddressInformationCollection gatewayAddresses = iPProperties.GatewayAddresses;
					if (gatewayAddresses.Count >= 1)
					{
						GatewayIPAddressInformation gatewayIPAddressInformation = gatewayAddresses[0];
						if (gatewayIPAddressInformation != null && gatewayIPAddressInformation.Address != null)
						{
							PhysicalAddress physicalAddress = networkInterface.GetPhysicalAddress();
							// PhysicalAddress.ToString gives the bytes as hex digits with no
							// separators, the same form that GetMacAddress stores.
							string text = physicalAddress.ToString();
							if (!string.IsNullOrEmpty(text) && macAddr == text)
							{
								return true;
							}
						}
					}
				}
				return false;
			}

			private string GetMacAddress()
			{
				string text = string.Empty;
				NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
				foreach (NetworkInterface networkInterface in allNetworkInterfaces)
				{
					if (networkInterface.OperationalStatus != OperationalStatus.Up || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Unknown)
					{
						continue;
					}
					IPInterfaceProperties iPProperties = networkInterface.GetIPProperties();
					if (iPProperties == null)
					{
						continue;
					}
					GatewayIPAddressInformationCollection gatewayAddresses = iPProperties.GatewayAddresses;
					if (gatewayAddresses.Count < 1)
					{
						continue;
					}
					GatewayIPAddressInformation gatewayIPAddressInformation = gatewayAddresses[0];
					if (gatewayIPAddressInformation != null && gatewayIPAddressInformation.Address != null)
					{
						PhysicalAddress physicalAddress = networkInterface.GetPhysicalAddress();
						text = physicalAddress.ToString();
						if (!string.IsNullOrEmpty(text))
						{
							// Stops at the first qualifying interface with a non-empty address. If
							// none qualifies, an empty string is saved, and IsAuthorizedMacAddress
							// never matches an empty string.
							break;
						}
					}
				}
				return text;
			}
		}

		private sealed class LicenseBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Maps one decoded type name to License and SecureString's own name to
				// SecureString; any other name returns null from this binder.
				if (typeName == Encoding.UTF8.GetString(Convert.FromBase64String(ResourceKeyDecoder.DecodeString(-287591767))))
				{
					return typeof(License);
				}
				if (typeName == typeof(SecureString).ToString())
				{
					return typeof(SecureString);
				}
				return null;
			}
		}

		private static RegManager instance;

		private hz cipher;

		private bool disposed;

		[NonSerialized]
		private BinaryFormatter formatter = new BinaryFormatter();

		[NonSerialized]
		private byte[] cipherKey = new byte[8];

		private string subKeyPath = ResourceKeyDecoder.DecodeString(-287591714);

		private License license;

		[NonSerialized]
		private static byte[] secureKey;

		[NonSerialized]
		private static byte[] secureIv;

		private static readonly DateTime baseDate;

		private string pathRoot;

		private string pathSystem;

		private string pathFolder;

		private string pathLogName;

		private string pathFile;

		private bool forceNativePath;

		private DateTime creationTime;

		static RegManager()
		{
			instance = new RegManager();
			secureKey = new byte[24];
			secureIv = new byte[16];
			baseDate = DateTime.ParseExact(ResourceKeyDecoder.DecodeString(-287591704), ResourceKeyDecoder.DecodeString(-287591691), CultureInfo.InvariantCulture);
			SecureString.SetKey(secureKey, secureIv);
		}

		private RegManager()
		{
			// Any failure ends construction silently and skips the later steps. A failure before
			// the cipher is created leaves cipher null.
			try
			{
				pathRoot = Environment.GetEnvironmentVariable(ResourceKeyDecoder.DecodeString(-287591897));
				// forceNativePath is still false here, so the choice depends only on
				// WinOS.Is64Bit.
				pathSystem = ((WinOS.Is64Bit && !forceNativePath) ? ResourceKeyDecoder.DecodeString(-287591928) : ResourceKeyDecoder.DecodeString(-287591880));
				pathFolder = ((Environment.OSVersion.Version.Major == 5) ? ResourceKeyDecoder.DecodeString(-287591835) : ResourceKeyDecoder.DecodeString(-287591911));
				pathLogName = System.Diagnostics.EventLog.LogNameFromSourceName(ResourceStrings.bmb(), ResourceKeyDecoder.DecodeString(-287583168));
				pathFile = ((Environment.OSVersion.Version.Major == 5) ? ResourceKeyDecoder.DecodeString(-287591864) : ResourceKeyDecoder.DecodeString(-287591820));
				// The five parts are joined with nothing between them, so any delimiters have to
				// be inside the parts themselves.
				SetCreationTime(File.GetCreationTime(pathRoot + pathSystem + pathFolder + pathLogName + pathFile));
				cipher = new hz(cipherKey);
				formatter.Binder = new LicenseBinder();
				LoadLicense();
				// The check runs on a background STA thread, so it does not keep the process alive
				// at exit.
				Thread thread = new Thread(RunLicenseCheck);
				thread.SetApartmentState(ApartmentState.STA);
				thread.IsBackground = true;
				thread.Start();
			}
			catch
			{
			}
		}

		public static RegManager GetInstance()
		{
			return instance;
		}

		~RegManager()
		{
			// Passes false, so the finalizer leaves the cipher alone; only Dispose releases it.
			Release(false);
		}

		public void Dispose()
		{
			Release(true);
			GC.SuppressFinalize(this);
		}

		public void Release(bool disposing)
		{
			if (!disposed)
			{
				if (disposing && cipher != null)
				{
					cipher.Dispose();
				}
				disposed = true;
			}
		}

		public void Register(SecureString key)
		{
			if (key == null)
			{
				return;
			}
			try
			{
				// The key goes through cbj, and the result goes through cbi. A non-ib failure in
				// either is logged and reported as code 1040.
				key = cipher.cbj(key);
				cipher.cbi(key);
				if (!IsLicensed())
				{
					// Registration is refused with code 1030 when IsLicensed is false after those
					// calls. Any ib exception passes through unchanged.
					throw new ib(1030);
				}
				license = new License(key);
				SaveLicense(license);
			}
			catch (ib)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.AuditError(ex);
				throw new ib(1040);
			}
		}

		public void LoadLicense()
		{
			try
			{
				license = ReadLicense();
			}
			catch
			{
			}
		}

		public int GetDaysRemaining()
		{
			// Returns -10 when anything below throws, and -20 when IsLicensed is false.
			int result = -10;
			SecureString secureString = SecureString.Empty;
			DateTime dateTime = baseDate;
			TimeSpan timeSpan = default(TimeSpan);
			try
			{
				// Trial count is the creation date plus GetTrialDays, minus today. A file created
				// 10 days ago gives 30 - 10 = 20, and the value goes negative after expiry.
				timeSpan = GetCreationTime().Date.Add(new TimeSpan(GetTrialDays(), 0, 0, 0)) - DateTime.Now.Date;
				if (!IsLicensed())
				{
					return -20;
				}
				if (license != null)
				{
					secureString = cipher.cbi(license.Key);
					if (!string.IsNullOrEmpty((string)secureString))
					{
						// With a stored key, the first 12 decrypted characters are parsed as an
						// end date, using baseDate's format. That end date replaces the trial
						// count.
						dateTime = DateTime.ParseExact(ResourceKeyDecoder.DecodeString(-287591841) + secureString.String.Substring(0, 12), ResourceKeyDecoder.DecodeString(-287591691), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
						timeSpan = dateTime.Date - DateTime.Now.Date;
					}
				}
				result = (int)Math.Round(timeSpan.TotalDays);
			}
			catch (Exception ex)
			{
				Log.AuditError(ex);
			}
			return result;
		}

		public string GetLicenseDetail()
		{
			SecureString secureString = SecureString.Empty;
			string result = ResourceStrings.bry();
			try
			{
				if (!IsLicensed())
				{
					return result;
				}
				// Details come from the key only when the creation time is on or after a fixed
				// cutoff; otherwise the ResourceStrings.bry text is returned.
				if (license != null && GetCreationTime() >= new DateTime(2013, 1, 1))
				{
					secureString = cipher.cbi(license.Key);
					if (secureString.Length > 12)
					{
						// Everything after the first 12 characters is the detail text. A key of 12
						// characters or fewer keeps the default text.
						result = secureString.String.Substring(12, secureString.Length - 12);
					}
				}
			}
			catch (Exception ex)
			{
				Log.AuditError(ex);
			}
			return result;
		}

		public bool IsLicensed()
		{
			return ie.dfj();
		}

		public int GetTrialDays()
		{
			return 30;
		}

		public DateTime GetCreationTime()
		{
			return creationTime;
		}

		private void SetCreationTime(DateTime lastChange)
		{
			creationTime = lastChange;
		}

		private void SaveLicense(License lic)
		{
			Registry registry = null;
			try
			{
				MemoryStream memoryStream = new MemoryStream();
				try
				{
					formatter.Serialize(memoryStream, lic);
					// The serialized License is encrypted with cbj before writing, and ReadLicense
					// reverses it with cbk.
					byte[] data = cipher.cbj(memoryStream.ToArray());
					registry = Registry.LocalMachine.Default.CreateSubKey(subKeyPath, null);
					registry.SetValue(ResourceKeyDecoder.DecodeString(-287591852), data, DataType.BinaryData);
				}
				finally
				{
					((IDisposable)memoryStream)?.Dispose();
				}
			}
			finally
			{
				registry?.Close();
			}
		}

		private License ReadLicense()
		{
			License result = null;
			Registry registry = null;
			try
			{
				registry = Registry.LocalMachine.Default.OpenSubKey(subKeyPath, null);
				// A missing value yields an empty array, so ReadLicense returns null rather than
				// failing.
				byte[] array = (byte[])registry.GetValue(ResourceKeyDecoder.DecodeString(-287591852), new byte[0]);
				if (array.Length != 0)
				{
					array = cipher.cbk(array);
					MemoryStream memoryStream = new MemoryStream(array);
					try
					{
						result = (License)formatter.Deserialize(memoryStream);
					}
					finally
					{
						((IDisposable)memoryStream)?.Dispose();
					}
					// A license tied to an address not found on this machine raises code 1100.
					// LoadLicense swallows it and leaves the license field unchanged.
					if (!License.IsAuthorizedMacAddress(result.MACAddress))
					{
						throw new ib(1100);
					}
				}
			}
			finally
			{
				registry?.Close();
			}
			return result;
		}

		private static void RunLicenseCheck()
		{
			ie.cdi();
		}
	}
}
