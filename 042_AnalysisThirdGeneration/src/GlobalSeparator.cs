/*
 * Holds the field separator, a comma by default, used to build report lines.
 */
namespace AnalysisThirdGeneration
{
    public class GlobalSeparator
    {
        public static string Separator = ",";
    }
}
