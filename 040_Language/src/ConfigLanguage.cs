/*
 * Writes the given language tag as UTF-8 text to Lang.txt in the config folder, replacing any
 * earlier contents, and logs any failure to the console instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using Common.Params;

namespace Language
{
	public static class ConfigLanguage
	{
		public static void SaveLanguageTag3thApp(string langTag)
		{
			FileStream fileStream = null;
			try
			{
				// FileMode.Create truncates an existing file, so only the latest tag remains; a
				// null tag makes GetBytes throw, which the catch below absorbs.
				fileStream = new FileStream(ConstValue.CONFIG_FOLDER + "Lang.txt", FileMode.Create, FileAccess.Write, FileShare.Read);
				byte[] bytes = Encoding.UTF8.GetBytes(langTag);
				if (bytes != null)
				{
					fileStream.Seek(0L, SeekOrigin.Begin);
					fileStream.Write(bytes, 0, bytes.Length);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}
	}
}
