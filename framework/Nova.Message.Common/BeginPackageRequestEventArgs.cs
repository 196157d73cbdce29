using System;

namespace Nova.Message.Common
{
    public class BeginPackageRequestEventArgs : EventArgs
    {
        public BeginPackageRequestEventArgs(PackageBase request)
        {
            Request = request;
        }

        /// <summary>The request the service is starting.</summary>
        public PackageBase Request { get; private set; }
    }
}
