namespace SyveTra.Message.Client
{
    public delegate void NotifyRegisterErrEventHandler(object sender, NotifyRegisterErrorEventArgs e);
}
