namespace AnalysisThirdGeneration
{
    /*
    发送卡          	 	00，
    接收卡		        01，
    多功能卡	    	02，
    分线器	        	03	
     */
    public enum DeviceType
    {
        /// <summary>
        /// Numbered from 0, matching the device type byte in the packet.
        /// </summary>
        SendCard,//发送卡地址
        ScanCard,//接收卡地址
        FuntionCard,//多功能卡
        Distribute//分线器
    } 
}
