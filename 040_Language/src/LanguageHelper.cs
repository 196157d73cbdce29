/*
 * Switches the WPF application's UI language by merging per-language XAML resource dictionaries
 * into Application.Current.Resources. Two static maps hold, for each lowercase tag, one dictionary
 * instance for LangXml.xaml and one for LangXmlStr.xaml. LoadLanguage appends both for a tag,
 * GetLanguage returns only the first, and UpdateLanguage removes every merged dictionary from
 * either map before adding the new pair. UpdateLanguage then saves the tag to the tool config and
 * to Lang.txt, and finally raises the SwitchLanguage callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common.Params;

namespace Language
{
	public class LanguageHelper
	{
		/// <summary>
		/// Keys are lowercase and callers' tags are lowercased before lookup, so "ko-KR" finds
		/// "ko-kr"; a tag not listed here throws KeyNotFoundException. Each instance is created
		/// once and reused on every switch.
		/// </summary>
		private static Dictionary<string, ResourceDictionary> languageResourceMap = new Dictionary<string, ResourceDictionary>
		{
			{
				"en",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/en/LangXml.xaml")
				}
			},
			{
				"zh-cn",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/zh-CN/LangXml.xaml")
				}
			},
			{
				"de",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/de/LangXml.xaml")
				}
			},
			{
				"es",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/es/LangXml.xaml")
				}
			},
			{
				"fr",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/fr/LangXml.xaml")
				}
			},
			{
				"ja-jp",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/ja-jp/LangXml.xaml")
				}
			},
			{
				"ko-kr",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/ko-KR/LangXml.xaml")
				}
			},
			{
				"pt-pt",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/pt-pt/LangXml.xaml")
				}
			},
			{
				"ru",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/ru/LangXml.xaml")
				}
			},
			{
				"th",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/th/LangXml.xaml")
				}
			},
			{
				"zh-cht",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/zh-CHT/LangXml.xaml")
				}
			}
		};

		/// <summary>
		/// Same keys as languageResourceMap, pointing at each language's LangXmlStr.xaml;
		/// UpdateLanguage relies on both maps having the same keys.
		/// </summary>
		private static Dictionary<string, ResourceDictionary> languageStrResourceMap = new Dictionary<string, ResourceDictionary>
		{
			{
				"en",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/en/LangXmlStr.xaml")
				}
			},
			{
				"zh-cn",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/zh-CN/LangXmlStr.xaml")
				}
			},
			{
				"de",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/de/LangXmlStr.xaml")
				}
			},
			{
				"es",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/es/LangXmlStr.xaml")
				}
			},
			{
				"fr",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/fr/LangXmlStr.xaml")
				}
			},
			{
				"ja-jp",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/ja-jp/LangXmlStr.xaml")
				}
			},
			{
				"ko-kr",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/ko-KR/LangXmlStr.xaml")
				}
			},
			{
				"pt-pt",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/pt-pt/LangXmlStr.xaml")
				}
			},
			{
				"ru",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/ru/LangXmlStr.xaml")
				}
			},
			{
				"th",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/th/LangXmlStr.xaml")
				}
			},
			{
				"zh-cht",
				new ResourceDictionary
				{
					Source = new System.Uri("pack://application:,,,/Language;component/Lang/zh-CHT/LangXmlStr.xaml")
				}
			}
		};

		/// <summary>
		/// Appends both dictionaries without removing earlier ones; in WPF the last merged
		/// dictionary wins a key lookup, so the newest language takes effect.
		/// </summary>
		public static void LoadLanguage(string changelangType)
		{
			var resource = languageResourceMap[changelangType.ToLower()];
			Application.Current.Resources.MergedDictionaries.Add(resource);
			var strResource = languageStrResourceMap[changelangType.ToLower()];
			Application.Current.Resources.MergedDictionaries.Add(strResource);
		}

		/// <summary>
		/// Returns the shared cached instance from languageResourceMap only, so changes to it
		/// affect whatever has merged it.
		/// </summary>
		public static ResourceDictionary GetLanguage(string changelangType)
		{
			var resource = languageResourceMap[changelangType.ToLower()];
			return resource;
		}

		public static void UpdateLanguage(string oldLangType, string changelangType)
		{
			var count = Application.Current.Resources.MergedDictionaries.Count;

			// Walks from the end so RemoveAt does not shift entries not yet visited; a match is
			// found by Source URI against every entry in both maps, so any previously merged
			// language is removed whatever oldLangType holds.
			for (var i = count - 1; i >= 0; i--)
				if (languageResourceMap.Any(a => a.Value.Source == Application.Current.Resources.MergedDictionaries[i].Source) || languageStrResourceMap.Any(a => a.Value.Source == Application.Current.Resources.MergedDictionaries[i].Source))
					Application.Current.Resources.MergedDictionaries.RemoveAt(i);

			// Added after the removal loop; adding first would let the loop remove the new
			// dictionaries too, because their Source URIs match the maps.
			var resource = languageResourceMap[changelangType.ToLower()];
			Application.Current.Resources.MergedDictionaries.Add(resource);

			var strResource = languageStrResourceMap[changelangType.ToLower()];
			Application.Current.Resources.MergedDictionaries.Add(strResource);

			if (ConstValue.ProgramConfig == null)
				ConstValue.ProgramConfig = new ToolConfig();
			// Stores the tag as passed, not lowercased, so later lookups with it still depend on
			// the ToLower calls above.
			ConstValue.ProgramConfig.LastLangExtern = changelangType;
			ToolConfig.SaveConfigFile(ConstPathValue.APPLICATION_CONFIG_FILE, ConstValue.ProgramConfig);
			ConfigLanguage.SaveLanguageTag3thApp(changelangType);
			// Runs only after the resources and both saved files are updated, so listeners see the
			// new language; a null callback is skipped.
			ConstValue.SwitchLanguage?.Invoke();
		}
	}
}
