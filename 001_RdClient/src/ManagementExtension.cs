using System;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Reflection;

/// <summary>
/// Names the WMI class that a typed class mirrors. ManagementExtension.ConvertToObject maps only
/// objects of that class onto it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal sealed class CssClassAttribute : Attribute
{
	/// <summary>The WMI class name</summary>
	public string css;
}

/// <summary>
/// Names the WMI property that a member of a typed class holds, where the member's own name
/// differs or is to be stated.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field)]
internal sealed class cv : Attribute
{
	/// <summary>The WMI property name</summary>
	public string cst;
	/// <summary>The WMI property's CIM type</summary>
	public cx csu;
}

/// <summary>The CIM types that cv names</summary>
internal enum cx
{
	String,
	Boolean,
	UInt64
}

/// <summary>Maps WMI objects onto the typed classes marked with CssClass</summary>
internal static class ManagementExtension
{
	private const BindingFlags AllMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Creates an instance of type from a WMI object, or returns null when the object's __CLASS is
	/// not the class the type's CssClass names. Each WMI property goes to the member whose cv names
	/// it, else to the member of its name (either case), through that member's private Set method,
	/// its private setter or the field. Embedded objects and references (object paths, read
	/// through scope) are mapped in turn onto the member's type.
	/// </summary>
	/// <param name="source">The WMI object</param>
	/// <param name="type">The typed class</param>
	/// <param name="scope">The scope references are read in</param>
	/// <returns>The typed object, or null</returns>
	internal static object ConvertToObject(ManagementBaseObject source, Type type, ManagementScope scope)
	{
		CssClassAttribute wmiClass = (CssClassAttribute)Attribute.GetCustomAttribute(type, typeof(CssClassAttribute));
		if (source == null || wmiClass == null || !String.Equals((string)source["__CLASS"], wmiClass.css, StringComparison.OrdinalIgnoreCase))
		{
			return null;
		}
		object result = Activator.CreateInstance(type, true);
		MemberInfo[] members = type.GetMembers(AllMembers);
		foreach (PropertyData property in source.Properties)
		{
			MemberInfo member = members.FirstOrDefault(m => Attribute.GetCustomAttribute(m, typeof(cv)) != null && String.Equals(((cv)Attribute.GetCustomAttribute(m, typeof(cv))).cst, property.Name, StringComparison.OrdinalIgnoreCase))
				?? members.FirstOrDefault(m => (m is PropertyInfo || m is FieldInfo || m is MethodInfo) && String.Equals(m.Name, property.Name, StringComparison.OrdinalIgnoreCase));
			if (property.Value == null || member == null)
			{
				continue;
			}
			MethodInfo setMethod = members.OfType<MethodInfo>().FirstOrDefault(m => String.Equals(m.Name, "Set" + member.Name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == 1);
			PropertyInfo setProperty = member as PropertyInfo;
			if (setMethod != null)
			{
				setMethod.Invoke(result, new object[] { ConvertValue(property.Value, setMethod.GetParameters()[0].ParameterType, scope) });
			}
			else if (setProperty != null && setProperty.GetSetMethod(true) != null)
			{
				setProperty.SetValue(result, ConvertValue(property.Value, setProperty.PropertyType, scope), null);
			}
			else if (member is FieldInfo)
			{
				((FieldInfo)member).SetValue(result, ConvertValue(property.Value, ((FieldInfo)member).FieldType, scope));
			}
		}
		return result;
	}

	/// <summary>Converts a WMI value to a member's type</summary>
	private static object ConvertValue(object value, Type type, ManagementScope scope)
	{
		type = Nullable.GetUnderlyingType(type) ?? type;
		if (Attribute.IsDefined(type, typeof(CssClassAttribute)))
		{
			ManagementBaseObject embedded = value as ManagementBaseObject;
			if (embedded == null)
			{
				ManagementObject referenced = new ManagementObject(scope, new ManagementPath((string)value), null);
				referenced.Get();
				embedded = referenced;
			}
			return ConvertToObject(embedded, type, scope);
		}
		if (type.IsArray)
		{
			Array values = (Array)value;
			Array result = Array.CreateInstance(type.GetElementType(), values.Length);
			for (int i = 0; i < values.Length; i++)
			{
				result.SetValue(ConvertValue(values.GetValue(i), type.GetElementType(), scope), i);
			}
			return result;
		}
		if (type == typeof(DateTime))
		{
			return ManagementDateTimeConverter.ToDateTime((string)value);
		}
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
