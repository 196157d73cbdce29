/*
 * Carries the single file-name value that is sent as a JSON download request body.
 */
using System;

namespace AutoUpgrade.Entities
{
    public class DownloadInfo
    {
        public String TargetFilePath { get; set; }
    }
}
