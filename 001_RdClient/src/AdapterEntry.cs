using System;
/// <summary>Contains settings of the WMI adapter</summary>
[CssClass(css = "MSNdis_WmiEnumAdapter")]
public sealed class AdapterEntry
{
	/// <summary>Name of the adapter instance</summary>
	private string adapterInstanceName;
	/// <summary>Header of the object</summary>
	private ObjectHeader header;
	/// <summary>Index of the adapter</summary>
	private uint index;
	/// <summary>Address of the adapter</summary>
	private ulong address;

	/// <summary>Constructor of the object class</summary>
	public AdapterEntry()
	{
	}

	/// <summary>Gets name of the adapter instance</summary>
	/// <returns>Name of the adapter instance</returns>
	public string Name()
	{
		return adapterInstanceName;
	}

	/// <summary>Sets the name of the adapter instance</summary>
	/// <param name="value">Name of the adapter instance</param>
	private void SetName(string value)
	{
		adapterInstanceName = value;
	}

	/// <summary>Gets header of the object</summary>
	/// <returns>Header of the object</returns>
	public ObjectHeader Header()
	{
		return header;
	}

	/// <summary>Sets the header of the object</summary>
	/// <param name="value">Header of the object</param>
	private void SetHeader(ObjectHeader value)
	{
		header = value;
	}

	/// <summary>Gets index of the adapter</summary>
	/// <returns>Index of the adapter</returns>
	public uint Index()
	{
		return index;
	}

	/// <summary>Sets the index of the adapter</summary>
	/// <param name="value">Index of the adapter</param>
	private void SetIndex(uint value)
	{
		index = value;
	}

	/// <summary>Gets address of the adapter</summary>
	/// <returns>Address of the adapter</returns>
	[cv(cst = "NetLuid", csu = cx.UInt64)]
	public ulong Address()
	{
		return address;
	}

	/// <summary>Sets the address of the adapter</summary>
	/// <param name="value">Address of the adapter</param>
	private void SetAddress(ulong value)
	{
		address = value;
	}
}
