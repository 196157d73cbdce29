namespace LCT.DataManager.XcenterBusiness.Model
{
    //绑定异常码
    public enum ResultCodeBind
    {
        //正常
        Success = 0,
        //失败
        Fail = 1,
        //用户名或密码错误
        InvalidUserNameOrPassword = 2,
        //商户被冻结
        Locked = 3,
        //非法屏体
        NotScreen = 4,
        //请求失败
        RequestFail = 255,
    }
}
