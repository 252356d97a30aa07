// Stands in for WMI on the remote Windows hosts (System.Management): the host's side. Mono's
// System.Management throws NotImplementedException, so this assembly replaces it. The hosts are
// files a test or a user writes; each method invoked is written to a log they can read (README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace System.Management
{
	/// <summary>
	/// The store: the folder named by RDCLIENT_WMI_STORE (default ~/.rdclient/wmi) holds one file
	/// per host, "host.xml" (lower case; "localhost.xml" for a path without \\server), and the log
	/// "calls.log" of the methods invoked, one tab-separated line each.
	/// </summary>
	internal static class WmiStore
	{
		/// <summary>Gets the store folder</summary>
		internal static string GetFolder()
		{
			string folder = Environment.GetEnvironmentVariable("RDCLIENT_WMI_STORE");
			if (String.IsNullOrEmpty(folder))
				folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rdclient", "wmi");
			return folder;
		}

		/// <summary>
		/// Connects to the scope's host: a host without a file is unreachable, and a host file with
		/// a user or password attribute refuses other credentials, as Windows answers.
		/// </summary>
		internal static XElement Connect(ManagementScope scope)
		{
			string file = Path.Combine(GetFolder(), GetHostName(scope.GetServer()) + ".xml");
			if (!File.Exists(file))
				throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
			XElement host = XElement.Load(file);
			string user = scope.Options.Username ?? String.Empty;
			user = user.Substring(user.LastIndexOf('\\') + 1);
			if ((host.Attribute("user") != null && (string)host.Attribute("user") != user)
				|| (host.Attribute("password") != null && (string)host.Attribute("password") != (scope.Options.Password ?? String.Empty)))
				throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
			return host;
		}

		/// <summary>Gets the instances of a class (every class for null) in the scope's namespace</summary>
		internal static List<ManagementBaseObject> GetInstances(ManagementScope scope, string className)
		{
			XElement host = Connect(scope);
			List<ManagementBaseObject> result = new List<ManagementBaseObject>();
			int index = 0;
			foreach (XElement instance in host.Elements("instance"))
			{
				index++;
				if (!IsIn(instance, scope.GetNamespace(), className ?? (string)instance.Attribute("class")))
					continue;
				string path = (string)instance.Attribute("path") ?? (string)instance.Attribute("class") + ".Index=" + index;
				result.Add(ReadObject(instance, scope, path));
			}
			return result;
		}

		/// <summary>
		/// Invokes a method: writes it with the credential to the log and answers the out
		/// parameters the host file gives for it, or ReturnValue 0 (success).
		/// </summary>
		internal static ManagementBaseObject Invoke(ManagementScope scope, string className, string methodName, ManagementBaseObject inParameters)
		{
			XElement host = Connect(scope);
			StringBuilder line = new StringBuilder();
			foreach (string field in new string[] { GetHostName(scope.GetServer()), scope.GetNamespace(), className, methodName, scope.Options.Username, scope.Options.Password, scope.Options.Authority })
				line.Append(field).Append('\t');
			if (inParameters != null)
			{
				foreach (PropertyData parameter in inParameters.Properties)
					line.Append(parameter.Name).Append('=').Append(FormatValue(parameter.Value)).Append('\t');
			}
			File.AppendAllText(Path.Combine(GetFolder(), "calls.log"), line.ToString().TrimEnd('\t') + "\n");

			XElement method = host.Elements("method").FirstOrDefault(m => IsIn(m, scope.GetNamespace(), className)
				&& String.Equals((string)m.Attribute("name"), methodName, StringComparison.OrdinalIgnoreCase));
			ManagementBaseObject outParameters = method == null ? new ManagementBaseObject("__PARAMETERS", null, null) : ReadObject(method, scope, null);
			if (outParameters.Properties.Find("ReturnValue") == null)
				outParameters["ReturnValue"] = 0u;
			return outParameters;
		}

		private static string GetHostName(string server)
		{
			return String.IsNullOrEmpty(server) || server == "." ? "localhost" : server.ToLowerInvariant();
		}

		private static bool IsIn(XElement element, string namespacePath, string className)
		{
			string elementNamespace = (string)element.Attribute("namespace") ?? @"root\cimv2";
			return String.Equals(elementNamespace, namespacePath, StringComparison.OrdinalIgnoreCase)
				&& String.Equals((string)element.Attribute("class"), className, StringComparison.OrdinalIgnoreCase);
		}

		private static ManagementBaseObject ReadObject(XElement element, ManagementScope scope, string path)
		{
			string className = (string)element.Attribute("class") ?? "__PARAMETERS";
			ManagementBaseObject result = path == null ? new ManagementBaseObject(className, scope, null) : new ManagementObject(className, scope, path);
			foreach (XElement property in element.Elements("p"))
			{
				CimType type = (CimType)Enum.Parse(typeof(CimType), (string)property.Attribute("type") ?? "String", true);
				bool isArray = (bool?)property.Attribute("array") ?? false;
				object value;
				if (isArray)
				{
					List<XElement> items = property.Elements().ToList();
					Array array = Array.CreateInstance(GetClrType(type), items.Count);
					for (int i = 0; i < items.Count; i++)
						array.SetValue(ReadValue(items[i], type, scope), i);
					value = array;
				}
				else
				{
					value = property.IsEmpty && type != CimType.String ? null : ReadValue(property, type, scope);
				}
				result.Properties.Add(new PropertyData((string)property.Attribute("name"), value, type, isArray));
			}
			return result;
		}

		private static object ReadValue(XElement element, CimType type, ManagementScope scope)
		{
			if (type == CimType.Object)
			{
				XElement embedded = element.Name == "object" ? element : element.Element("object");
				return embedded == null ? null : ReadObject(embedded, scope, null);
			}
			return Convert.ChangeType(element.Value, GetClrType(type), CultureInfo.InvariantCulture);
		}

		private static Type GetClrType(CimType type)
		{
			switch (type)
			{
				case CimType.SInt8: return typeof(sbyte);
				case CimType.UInt8: return typeof(byte);
				case CimType.SInt16: return typeof(short);
				case CimType.UInt16: return typeof(ushort);
				case CimType.SInt32: return typeof(int);
				case CimType.UInt32: return typeof(uint);
				case CimType.SInt64: return typeof(long);
				case CimType.UInt64: return typeof(ulong);
				case CimType.Real32: return typeof(float);
				case CimType.Real64: return typeof(double);
				case CimType.Boolean: return typeof(bool);
				case CimType.Char16: return typeof(char);
				case CimType.Object: return typeof(ManagementBaseObject);
				default: return typeof(string);
			}
		}

		private static string FormatValue(object value)
		{
			Array array = value as Array;
			if (array != null)
				return String.Join(",", array.Cast<object>().Select(FormatValue));
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
