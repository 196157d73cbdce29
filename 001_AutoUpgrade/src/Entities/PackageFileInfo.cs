/*
 * Describes one file in an upgrade package and defines when two such descriptions count as the
 * same file.
 */
using System;

namespace AutoUpgrade.Entities
{
    public class PackageFileInfo
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 文件版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 文件夹路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 文件修改时间
        /// </summary>
        public DateTime LastChangeTime { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }
        /// <summary>
        /// 为校验相同
        /// </summary>
        public string MD5 { get; set; }
        /// <summary>
        /// Two entries match when their names agree ignoring case, their paths agree ignoring case
        /// and leading backslashes, and their size and MD5 are equal; Version and LastChangeTime
        /// are ignored. Example: the paths "\Bin" and "bin" compare as equal.
        /// </summary>
        public  override bool Equals(object obj)
        {
            if(obj==null)
                return false;
            PackageFileInfo info=obj as PackageFileInfo;
            if(info!=null)
                return info.FileName.ToUpper()==this.FileName.ToUpper()&&
                      info.FilePath.TrimStart('\\').ToUpper()==this.FilePath.TrimStart('\\').ToUpper()&&
                      info.FileSize==this.FileSize&&
                      info.MD5==this.MD5;
            return false;
        }
    }
}
