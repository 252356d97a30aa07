/*
 * Holds one pad's width, auto-hide flag and width while hidden, as serializable fields.
 */
using System;

namespace RdClient
{
	[Serializable]
	internal sealed class PadSettings
	{
		internal double Width;

		internal bool AutoHide;

		internal double HideWidth;

		internal PadSettings(double width, bool autohide, double hiddenWidth)
		{
			Width = width;
			AutoHide = autohide;
			HideWidth = hiddenWidth;
		}
	}
}
