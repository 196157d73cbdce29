namespace SyveTra.Ncp.Manager
{
	public class ModeSendPackageModel
	{
		/// <summary>
		/// 发送地址
		/// </summary>
		public uint sendAddr { get; set; }

		/// <summary>
		/// 数据长度
		/// </summary>
		public int dataLen
		{
			// A null date gives 0 rather than throwing, so a packet with no payload reports an
			// empty length.
			get
			{
				if (this.date != null)
					return this.date.Length;
				else
					return 0;
			}
		}

		/// <summary>
		/// 数据内容
		/// </summary>
		public byte[] date { get; set; }
	}
}
