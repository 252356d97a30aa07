/*
 * Wraps a six-byte hardware address with parsing from text, a validity check, zero detection and
 * three text forms. Parse and IsValid walk the upper-cased string with the same cursor steps, so a
 * string that IsValid accepts is read in full by Parse.
 */
using System;
using System.Globalization;

namespace RdClient.Networking
{
	[Serializable]
	internal sealed class MACAddress
	{
		private byte[] mac = new byte[6];

		internal MACAddress(byte[] m)
		{
			// Keeps the caller's array, replacing the initial six-byte array; its length is not
			// checked.
			mac = m;
		}

		internal static MACAddress Parse(string macstr)
		{
			byte[] array = new byte[6];
			macstr = macstr.ToUpper(CultureInfo.InvariantCulture);
			try
			{
				int num = 0;
				for (int i = 0; i < 6; i++)
				{
					// Before each pair, one separator character at the cursor is skipped. With a
					// separator between every pair, the pairs start at 0, 3, 6, 9, 12 and 15.
					if (macstr.Substring(num, 1) == ResourceKeyDecoder.DecodeString(-287582761) || macstr.Substring(num, 1) == ResourceKeyDecoder.DecodeString(-287574404))
					{
						num++;
					}
					// A pair equal to the decoded placeholder is not parsed and leaves its octet
					// at 0.
					if (macstr.Substring(num, 2) != ResourceKeyDecoder.DecodeString(-287582929))
					{
						array[i] = byte.Parse(macstr.Substring(num, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					}
					num += 2;
				}
			}
			catch
			{
			}
			// A short string or a bad hex pair throws inside the loop and is caught, so octets
			// read before it are kept and the rest stay 0. A null string throws from ToUpper,
			// outside the try.
			return new MACAddress(array);
		}

		internal static bool IsValid(string macstr)
		{
			int num = 0;
			macstr = macstr.ToUpper(CultureInfo.InvariantCulture);
			try
			{
				int num2 = 0;
				for (int i = 0; i < 6; i++)
				{
					if (macstr.Substring(num2, 1) == ResourceKeyDecoder.DecodeString(-287582761) || macstr.Substring(num2, 1) == ResourceKeyDecoder.DecodeString(-287574404))
					{
						num2++;
					}
					if (macstr.Substring(num2, 2) != ResourceKeyDecoder.DecodeString(-287582929))
					{
						num++;
					}
					num2 += 2;
				}
			}
			catch
			{
			}
			// Counts pairs that are not the placeholder. A string that ends early throws, leaves
			// the count below 6, and so returns false.
			return num == 6;
		}

		public byte GetOctet(int pos)
		{
			return mac[pos];
		}

		internal string ToFormattedString()
		{
			string text = string.Empty;
			if (!IsZero())
			{
				for (int i = 0; i < mac.Length; i++)
				{
					string text2 = text;
					CultureInfo invariantCulture = CultureInfo.InvariantCulture;
					string provider = ResourceKeyDecoder.DecodeString(-287582940);
					object[] args = new object[1] { mac[i] };
					text = text2 + string.Format(invariantCulture, provider, args);
				}
				// Drops the final character of the joined octets. An all-zero address skips the
				// loop and returns an empty string.
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}

		internal bool IsZero()
		{
			bool result = true;
			for (int i = 0; i < mac.Length; i++)
			{
				if (mac[i] > 0)
				{
					result = false;
					break;
				}
			}
			return result;
		}

		public override string ToString()
		{
			string text = string.Empty;
			if (!IsZero())
			{
				for (int i = 0; i < mac.Length; i++)
				{
					string text2 = text;
					CultureInfo invariantCulture = CultureInfo.InvariantCulture;
					string provider = ResourceKeyDecoder.DecodeString(-287582922);
					object[] args = new object[1] { mac[i] };
					text = text2 + string.Format(invariantCulture, provider, args);
				}
			}
			return text;
		}

		internal static string Join(MACAddress[] address)
		{
			string text = string.Empty;
			foreach (MACAddress mACAddress in address)
			{
				// Each address is followed by the decoded separator, and the last character is
				// trimmed afterwards; an empty array gives an empty string.
				text = text + mACAddress + ResourceKeyDecoder.DecodeString(-287582965);
			}
			if (text.Length > 0)
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}
	}
}
