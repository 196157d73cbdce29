namespace AnalysisThirdGeneration
{
    public enum ACKType
    {
        Sucess,         // 成功，正常
        /// <summary>
        /// Fail_01 to Fail_05 match ACK values 1 to 5.
        /// </summary>
        Fail_01,		//	命令不支持，
        Fail_02,		//	暂时不能执行命令，
        Fail_03,		//	当前不能处理此命令，
        Fail_04,		//	配置文件错误，
        Fail_05,			//	系统错误
        Fail_Other             //  未找到返回值
    }

    public enum CodeType
    {
        /// <summary>
        /// Any code other than 0 is shown as write in descriptions.
        /// </summary>
        Read,   //读取
        Write   //写入
    }
}
