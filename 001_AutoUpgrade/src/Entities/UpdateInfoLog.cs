/*
 * Groups the fields of one download record: type, product, version, package URL, platform, client
 * IP, timing and previous version, all held as strings.
 */
using System;

namespace AutoUpgrade.Entities
{
    class UpdateInfoLog
    {
        public string DownloadType { get; set; }

        public string ProductName { get; set; }

        public string Version { get; set; }

        public string PackageUrl { get; set; }

        public string Platform { get; set; }

        public string DownloadIP { get; set; }

        public string DownloadTime { get; set; }

        public string DownloadBeginTime { get; set; }

        public string OldVersion { get; set; }

        public string ProductType { get; set; }
    }
}
