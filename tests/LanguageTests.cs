using System.IO;
using Common.Params;
using Language;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void PublishesOnlyTheLatestTagInLangTxt()
        {
            // The second save replaces the first, so Lang.txt holds only the last tag.
            ConfigLanguage.SaveLanguageTag3thApp("zh-CHT");
            ConfigLanguage.SaveLanguageTag3thApp("en");

            Assert.Equal("en", File.ReadAllText(ConstValue.CONFIG_FOLDER + "Lang.txt"));
        }
    }
}
