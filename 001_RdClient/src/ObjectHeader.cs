using System;
/// <summary>
/// Each member is nullable, so each getter returns null until the matching private setter has run.
/// The getter names differ from the fields: FirstByte reads Type, ShortValue reads Size, SecondByte
/// reads Revision.
/// </summary>
[CssClass(css = "MSNdis_ObjectHeader")]
public sealed class ObjectHeader
{
	/// <summary>Object header's type</summary>
	private byte? Type;
	/// <summary>Object header's size</summary>
	private ushort? Size;
	/// <summary>Object header's version</summary>
	private byte? Revision;

	/// <summary>Constructor of the object class</summary>
	public ObjectHeader()
	{
	}

	/// <summary>Gets object header's type</summary>
	/// <returns>Object header's type</returns>
	public byte? FirstByte()
	{
		return Type;
	}

	/// <summary>Sets the object header's type</summary>
	/// <param name="value">The object header's type</param>
	private void SetFirstByte(byte? value)
	{
		Type = value;
	}

	/// <summary>Gets object header's size</summary>
	/// <returns>Object header's size</returns>
	public ushort? ShortValue()
	{
		return Size;
	}

	/// <summary>Sets the object header's size</summary>
	/// <param name="value">The object header's size</param>
	private void SetShortValue(ushort? value)
	{
		Size = value;
	}

	/// <summary>Gets object header's version</summary>
	/// <returns>Object header's version</returns>
	public byte? SecondByte()
	{
		return Revision;
	}

	/// <summary>Sets the object header's version</summary>
	/// <param name="value">The object header's version</param>
	private void SetSecondByte(byte? value)
	{
		Revision = value;
	}
}
