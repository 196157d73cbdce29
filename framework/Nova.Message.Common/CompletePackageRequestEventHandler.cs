namespace Nova.Message.Common
{
    public delegate void CompletePackageRequestEventHandler(object sender, CompletePackageRequestEventArgs e);
}
