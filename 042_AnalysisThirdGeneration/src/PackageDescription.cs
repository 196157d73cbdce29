/*
 * Pairs a parsed PackageInfo with its register description and renders both as one separated
 * report line.
 */
using System.Linq;
using System.Text;

namespace AnalysisThirdGeneration
{
    /// <summary>
    /// 解析描述包
    /// </summary>
    public class PackageDescription
    {
        public string Description { set; get; }
        public PackageInfo Package { set; get; }

        /// <summary>
        /// Package must be set. The line starts with a separator and ends with a line break, so
        /// PackageSave's WriteLine leaves a blank line after each record.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbuilder = new StringBuilder();

            sbuilder.Append(GlobalSeparator.Separator);
            sbuilder.AppendFormat("原始数据:" + Package.OriginalData);
            sbuilder.Append(GlobalSeparator.Separator);
            sbuilder.AppendFormat(Package.ToString());
            sbuilder.Append(GlobalSeparator.Separator);
            sbuilder.AppendFormat("描述：{0}", Description);
            sbuilder.AppendLine();

            return sbuilder.ToString();
        }
    }
}
