using System;

namespace Nova.Message.Common
{
    public class CompletePackageRequestEventArgs : EventArgs
    {
        public CompletePackageRequestEventArgs(PackageBase request)
        {
            Request = request;
        }

        /// <summary>The request that has ended, with its results (and, for a read, its data) set.</summary>
        public PackageBase Request { get; private set; }
    }
}
