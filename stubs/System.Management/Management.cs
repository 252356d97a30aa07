// Stands in for WMI on the remote Windows hosts (System.Management): the classes and members
// RdClient calls, answered from the store (WmiStore.cs, README "Stand-ins").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
	/// <summary>
	/// Mimics the System.Management classes the program uses, answered from files. Connect,
	/// ManagementObject.Get, ManagementClass.GetInstances, the searcher's Get and both InvokeMethod
	/// overloads pass their scope to WmiStore, which reads the host's file or throws. Each returned
	/// object keeps its scope and relative path, so GetRelated can follow Reference properties back
	/// through the same store.
	/// </summary>
	public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

	public enum AuthenticationLevel { Default, None, Connect, Call, Packet, PacketIntegrity, PacketPrivacy, Unchanged = -1 }

	/// <summary>The CIM type of a property</summary>
	public enum CimType
	{
		None = 0, SInt16 = 2, SInt32 = 3, Real32 = 4, Real64 = 5, String = 8, Boolean = 11, Object = 13, SInt8 = 16,
		UInt8 = 17, UInt16 = 18, UInt32 = 19, SInt64 = 20, UInt64 = 21, DateTime = 101, Reference = 102, Char16 = 103
	}

	/// <summary>A WMI error (class, instance, property or query not found)</summary>
	public class ManagementException : SystemException
	{
		public ManagementException(string message) : base(message) { }
	}

	public class ConnectionOptions
	{
		public string Username { get; set; }
		public string Password { get; set; }
		public string Authority { get; set; }
		public string Locale { get; set; }
		public TimeSpan Timeout { get; set; }
		public ImpersonationLevel Impersonation { get; set; }
		public AuthenticationLevel Authentication { get; set; }
		public bool EnablePrivileges { get; set; }
	}

	public class ObjectGetOptions { }

	public class InvokeMethodOptions { }

	public class EnumerationOptions
	{
		public TimeSpan Timeout { get; set; }
	}

	/// <summary>A path: \\server\namespace, \\server\namespace:Class.Key="value", or a relative path</summary>
	public class ManagementPath
	{
		private string path;

		public ManagementPath(string path)
		{
			this.path = path ?? String.Empty;
		}

		public string Path
		{
			get { return path; }
		}

		/// <summary>Gets the server, or null for a path without \\server</summary>
		internal string GetServer()
		{
			if (!path.StartsWith(@"\\", StringComparison.Ordinal))
				return null;
			int end = path.IndexOf('\\', 2);
			return end < 0 ? path.Substring(2) : path.Substring(2, end - 2);
		}

		/// <summary>Gets the part after \\server\ (all of a path without one)</summary>
		internal string GetLocalPart()
		{
			if (GetServer() == null)
				return path;
			int end = path.IndexOf('\\', 2);
			return end < 0 ? String.Empty : path.Substring(end + 1);
		}

		/// <summary>Gets the relative path (Class or Class.Key="value") of an object path</summary>
		internal string GetRelativePath()
		{
			string local = GetLocalPart();
			return local.Substring(local.IndexOf(':') + 1);
		}

		public override string ToString()
		{
			return path;
		}
	}

	/// <summary>A connection to a namespace on a host</summary>
	public class ManagementScope
	{
		private ManagementPath path;
		private ConnectionOptions options = new ConnectionOptions();

		public ManagementScope()
			: this(@"root\cimv2")
		{
		}

		public ManagementScope(string path)
		{
			this.path = new ManagementPath(path);
		}

		public ManagementScope(string path, ConnectionOptions options)
			: this(path)
		{
			this.options = options;
		}

		public ManagementPath Path
		{
			get { return path; }
			set { path = value; }
		}

		public ConnectionOptions Options
		{
			get { return options; }
			set { options = value; }
		}

		public bool IsConnected { get; private set; }

		public void Connect()
		{
			WmiStore.Connect(this);
			IsConnected = true;
		}

		internal string GetServer()
		{
			return path.GetServer();
		}

		internal string GetNamespace()
		{
			return path.GetLocalPart();
		}
	}

	public class PropertyData
	{
		internal PropertyData(string name, object value, CimType type, bool isArray)
		{
			Name = name;
			Value = value;
			Type = type;
			IsArray = isArray;
		}

		public string Name { get; private set; }
		public object Value { get; set; }
		public CimType Type { get; private set; }
		public bool IsArray { get; private set; }
	}

	public class PropertyDataCollection : IEnumerable
	{
		private List<PropertyData> items = new List<PropertyData>();

		public int Count
		{
			get { return items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		internal PropertyData Find(string name)
		{
			return items.FirstOrDefault(p => String.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		internal void Add(PropertyData property)
		{
			items.Add(property);
		}
	}

	/// <summary>An instance, an embedded object or a method's parameters</summary>
	public class ManagementBaseObject : IDisposable
	{
		private string className;
		private PropertyDataCollection properties = new PropertyDataCollection();
		internal ManagementScope scope;
		internal string relativePath;

		internal ManagementBaseObject(string className, ManagementScope scope, string relativePath)
		{
			this.className = className;
			this.scope = scope;
			this.relativePath = relativePath;
		}

		public PropertyDataCollection Properties
		{
			get { return properties; }
		}

		public ManagementPath ClassPath
		{
			get { return new ManagementPath(className); }
		}

		/// <summary>Gets or sets a property; __CLASS, __RELPATH and __PATH are read as WMI gives them</summary>
		public object this[string propertyName]
		{
			get
			{
				switch (propertyName.ToUpperInvariant())
				{
					case "__CLASS": return className;
					case "__RELPATH": return relativePath;
					case "__PATH": return relativePath == null ? null : GetPath();
				}
				PropertyData property = properties.Find(propertyName);
				if (property == null)
					throw new ManagementException("Not found");
				return property.Value;
			}
			set
			{
				// A name that is not yet present is added as a new property with CimType.None. In
				// this stub that never fails, unlike System.Management, which throws a
				// ManagementException for a property the object does not define.
				PropertyData property = properties.Find(propertyName);
				if (property == null)
					properties.Add(new PropertyData(propertyName, value, CimType.None, value is Array));
				else
					property.Value = value;
			}
		}

		public object GetPropertyValue(string propertyName)
		{
			return this[propertyName];
		}

		internal string GetPath()
		{
			return String.Format(CultureInfo.InvariantCulture, @"\\{0}\{1}:{2}", scope.GetServer() ?? ".", scope.GetNamespace(), relativePath);
		}

		internal void CopyFrom(ManagementBaseObject source)
		{
			className = source.className;
			relativePath = source.relativePath;
			properties = source.properties;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>An instance on a host, bound by its path</summary>
	public class ManagementObject : ManagementBaseObject
	{
		private ManagementPath path;

		internal ManagementObject(string className, ManagementScope scope, string relativePath)
			: base(className, scope, relativePath)
		{
		}

		public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
			: base(null, scope, null)
		{
			this.path = path;
		}

		public ManagementPath Path
		{
			get { return path ?? new ManagementPath(GetPath()); }
		}

		public ManagementScope Scope
		{
			get { return scope; }
		}

		/// <summary>Reads the instance at the path from the host</summary>
		public void Get()
		{
			string wanted = path == null ? relativePath : path.GetRelativePath();
			ManagementBaseObject found = WmiStore.GetInstances(GetPathScope(), null).FirstOrDefault(o => String.Equals(o.relativePath, wanted, StringComparison.OrdinalIgnoreCase));
			if (found == null)
				throw new ManagementException("Not found");
			CopyFrom(found);
		}

		/// <summary>Gets the scope of the path: its own server and namespace where it names them</summary>
		private ManagementScope GetPathScope()
		{
			string local = path == null ? String.Empty : path.GetLocalPart();
			if (local.IndexOf(':') < 0)
				return scope;
			string server = path.GetServer() ?? scope.GetServer();
			string namespacePath = local.Substring(0, local.IndexOf(':'));
			return new ManagementScope(server == null ? namespacePath : @"\\" + server + @"\" + namespacePath, scope.Options);
		}

		public ManagementBaseObject GetMethodParameters(string methodName)
		{
			// The method name is ignored and an empty __PARAMETERS object is returned.
			// System.Management returns the method's declared in-parameters instead; here any name
			// set on the object becomes a parameter.
			return new ManagementBaseObject("__PARAMETERS", null, null);
		}

		public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
		{
			return WmiStore.Invoke(scope, (string)this["__CLASS"], methodName, inParameters);
		}

		/// <summary>Invokes a method with its parameters in order, and returns its ReturnValue</summary>
		public object InvokeMethod(string methodName, object[] args)
		{
			// This stub names the arguments "0", "1" and so on by position and never copies
			// out-parameters back into args. System.Management maps them to the method's parameter
			// names and writes out values back into the array.
			ManagementBaseObject inParameters = new ManagementBaseObject("__PARAMETERS", null, null);
			for (int i = 0; args != null && i < args.Length; i++)
				inParameters[i.ToString(CultureInfo.InvariantCulture)] = args[i];
			return InvokeMethod(methodName, inParameters, null)["ReturnValue"];
		}

		public ManagementObjectCollection GetRelated(string relatedClass)
		{
			return GetRelated(relatedClass, null, null, null, null, null, false, null);
		}

		/// <summary>
		/// Gets the objects associated with this one: for each association instance (of
		/// relationshipClass) that refers to this object (in the role thisRole), the other objects
		/// it refers to (in the role relatedRole) that are of relatedClass.
		/// </summary>
		public ManagementObjectCollection GetRelated(string relatedClass, string relationshipClass, string relationshipQualifier, string relatedQualifier, string relatedRole, string thisRole, bool classDefinitionsOnly, EnumerationOptions options)
		{
			List<ManagementBaseObject> result = new List<ManagementBaseObject>();
			string self = relativePath;
			foreach (ManagementBaseObject association in WmiStore.GetInstances(scope, relationshipClass))
			{
				List<PropertyData> references = association.Properties.Cast<PropertyData>().Where(p => p.Type == CimType.Reference && p.Value != null).ToList();
				if (!references.Any(p => IsPathOf((string)p.Value, self) && (thisRole == null || String.Equals(p.Name, thisRole, StringComparison.OrdinalIgnoreCase))))
					continue;
				foreach (PropertyData reference in references)
				{
					if (IsPathOf((string)reference.Value, self) || (relatedRole != null && !String.Equals(reference.Name, relatedRole, StringComparison.OrdinalIgnoreCase)))
						continue;
					ManagementObject related = new ManagementObject(scope, new ManagementPath((string)reference.Value), null);
					related.Get();
					if (relatedClass == null || String.Equals((string)related["__CLASS"], relatedClass, StringComparison.OrdinalIgnoreCase))
						result.Add(related);
				}
			}
			return new ManagementObjectCollection(result);
		}

		private static bool IsPathOf(string reference, string relative)
		{
			return String.Equals(new ManagementPath(reference).GetRelativePath(), relative, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>A class on a host</summary>
	public class ManagementClass : ManagementObject
	{
		private string className;

		public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
			: base(path.GetRelativePath(), scope, null)
		{
			className = path.GetRelativePath();
		}

		public ManagementObjectCollection GetInstances()
		{
			return new ManagementObjectCollection(WmiStore.GetInstances(scope, className));
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private List<ManagementBaseObject> items;

		internal ManagementObjectCollection(List<ManagementBaseObject> items)
		{
			this.items = items;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(items);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
		}

		public class ManagementObjectEnumerator : IEnumerator, IDisposable
		{
			private List<ManagementBaseObject> items;
			private int index = -1;

			internal ManagementObjectEnumerator(List<ManagementBaseObject> items)
			{
				this.items = items;
			}

			public ManagementBaseObject Current
			{
				get { return index >= 0 && index < items.Count ? items[index] : null; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return ++index < items.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Dispose()
			{
			}
		}
	}

	public class ObjectQuery
	{
		public ObjectQuery(string query)
		{
			QueryString = query;
		}

		public string QueryString { get; set; }
	}

	public class SelectQuery : ObjectQuery
	{
		/// <summary>Takes a class name or a whole SELECT statement</summary>
		public SelectQuery(string queryOrClassName)
			: base(queryOrClassName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase) ? queryOrClassName : "SELECT * FROM " + queryOrClassName)
		{
		}
	}

	/// <summary>Runs a query of the form SELECT * FROM Class [WHERE Property = | LIKE 'text']</summary>
	public class ManagementObjectSearcher : IDisposable
	{
		private static readonly Regex Select = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*(=|LIKE)\s*'((?:[^'\\]|\\.)*)')?\s*$", RegexOptions.IgnoreCase);
		private ManagementScope scope;
		private ObjectQuery query;
		private EnumerationOptions options = new EnumerationOptions();

		public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
		{
			this.scope = scope;
			this.query = query;
		}

		public EnumerationOptions Options
		{
			get { return options; }
			set { options = value; }
		}

		public ManagementObjectCollection Get()
		{
			// Only SELECT * FROM a class, with at most one = or LIKE test on a quoted string, is
			// accepted; any other query throws here. System.Management would pass that query on to
			// WMI.
			Match match = Select.Match(query.QueryString);
			if (!match.Success)
				throw new ManagementException("Invalid query");
			List<ManagementBaseObject> instances = WmiStore.GetInstances(scope, match.Groups[1].Value);
			if (match.Groups[2].Success)
			{
				string text = Regex.Replace(match.Groups[4].Value, @"\\(.)", "$1");
				string pattern = match.Groups[3].Value == "=" ? Regex.Escape(text)
					: String.Concat(text.Select(c => c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString())));
				instances = instances.Where(o => Regex.IsMatch(Convert.ToString(o[match.Groups[2].Value], CultureInfo.InvariantCulture) ?? String.Empty,
					"^" + pattern + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).ToList();
			}
			return new ManagementObjectCollection(instances);
		}

		public void Dispose()
		{
		}
	}

	public static class ManagementDateTimeConverter
	{
		/// <summary>Converts a CIM datetime (yyyymmddHHMMSS.mmmmmmsUUU) to local time</summary>
		public static DateTime ToDateTime(string dmtfDate)
		{
			DateTime utc = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
			int offset = int.Parse(dmtfDate.Substring(21), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
			return utc.AddMinutes(-offset).ToLocalTime();
		}
	}
}
