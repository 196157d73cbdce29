namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// Values start at 1, so a default of 0 matches no member.
    /// </summary>
    public enum ScreenConnectStatus
    {
        /// <summary>
        /// 无网络
        /// </summary>
        NoNet = 1,
        /// <summary>
        /// 已绑定且有网络
        /// </summary>
        BoundAndHasNet = 2,
    }
}
