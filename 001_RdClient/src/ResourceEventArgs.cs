/*
 * Carries event data in one of two shapes. The public constructor fills the two integers and the
 * text, while the internal one sets only the Element source, leaving the other fields at zero or
 * null.
 */
using System;

public sealed class ResourceEventArgs : EventArgs
{
	private int firstNumber;
	private int secondNumber;
	private string text;
	private Element source;
	public int GetFirstNumber()
	{
		return this.firstNumber;
	}
	public int GetSecondNumber()
	{
		return this.secondNumber;
	}
	public string GetText()
	{
		return this.text;
	}
	internal Element GetSource()
	{
		return this.source;
	}
	public ResourceEventArgs(int firstNumber, int secondNumber, string text)
	{
		this.firstNumber = firstNumber;
		this.secondNumber = secondNumber;
		this.text = text;
	}
	internal ResourceEventArgs(Element source)
	{
		this.source = source;
	}
}
