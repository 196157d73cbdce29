namespace SyveTra.Ncp.Manager
{
	public class ModeNoneWriteAddressModel
	{
		/// <summary>
		/// 地址描述
		/// </summary>
		public string addrDescription { get; set; }
		
		/// <summary>
		/// 地址是否连续模式
		/// </summary>
		public bool isSeriesAddress
		{
			// True only when addrLong exceeds 1, so an endAddr of 0 or equal to startAddr counts
			// as a single address.
			get
			{
				return this.addrLong > 1;
			}
		}

		/// <summary>
		/// 起始地址
		/// </summary>
		public uint startAddr { get; set; }

		/// <summary>
		/// 结束地址
		/// </summary>
		public uint endAddr { get; set; }

		/// <summary>
		/// 计算地址长度
		/// </summary>
		public int addrLong
		{
			get
			{
				// An endAddr of 0 means a single address at startAddr, so the length is 1.
				// Otherwise the range is inclusive: start 0x10, end 0x13 gives 4. If endAddr is
				// below startAddr, the uint subtraction wraps before the int cast.
				if (this.endAddr != 0)
					return (int)(this.endAddr - this.startAddr) + 1;
				else
					return 1;
			}
		}
	}
}
