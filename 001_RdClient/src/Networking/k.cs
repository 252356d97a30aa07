namespace RdClient.Networking
{
	/// <summary>A network address (MSNdis_NetworkAddress), embedded in MSNdis_EthernetCurrentAddress</summary>
	[CssClass(css = "MSNdis_NetworkAddress")]
	public sealed class k
	{
		/// <summary>The address bytes</summary>
		private byte[] address;

		/// <summary>Gets the address bytes</summary>
		/// <returns>The address bytes</returns>
		public byte[] GetAddress()
		{
			return address;
		}

		/// <summary>Sets the address bytes</summary>
		/// <param name="value">The address bytes</param>
		private void SetAddress(byte[] value)
		{
			address = value;
		}
	}
}
