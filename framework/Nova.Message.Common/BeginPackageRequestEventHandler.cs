namespace Nova.Message.Common
{
    public delegate void BeginPackageRequestEventHandler(object sender, BeginPackageRequestEventArgs e);
}
