/*
 * Swaps the application's language strings at run time and looks them up by key. Both methods work
 * on slot 0 of the application's merged resource dictionaries, so SwitchLanguage replaces whatever
 * GetLanguageResource later reads, and that slot must already exist.
 */
using System;
using System.Windows;

namespace AutoUpgrade.Utils
{
public static class LanguageHelper
{
/// <summary>
/// 切换语言 
/// </summary>
/// <param name="language"></param>
public static void SwitchLanguage(string language)
{
System.Windows.ResourceDictionary resDictionary = new ResourceDictionary();

// Matching ignores case, so "en" becomes "EN" and loads En-US.xaml; a null language throws here
// before any dictionary is loaded.
switch (language.ToUpper())
{
case "ZH-CN":
case "CHINESE":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Zh-CN.xaml");
break;
case "DE":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/DE.xaml");
break;
case "EN":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/En-US.xaml");
break;
case "ES":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Es.xaml");
break;
case "FR":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Fr.xaml");
break;
case "JA-JP":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Ja-JP.xaml");
break;
case "KO-KR":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Ko-KR.xaml");
break;
case "PT-PT":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Pt-Pt.xaml");
break;
case "RU":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/RU.xaml");
break;
case "TH":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/TH.xaml");
break;
case "ZH-CHT":
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Zh-CHT.xaml");
break;
// Any unlisted code, such as "zh-tw", falls back to the Zh-CN dictionary rather than failing.
default:
resDictionary.Source = new Uri("pack://application:,,,/AutoUpgrade;component/Styles/Language/Zh-CN.xaml");
break;
}

// Replace the language resource dictionary
Application.Current.Resources.MergedDictionaries[0] = resDictionary;
}

/// <summary>
/// 获取资源字典的值, 可以指定默认值 
/// </summary>
/// <param name="key"></param>
/// <param name="dft"></param>
/// <returns></returns>
public static string GetLanguageResource(string key, string dft)
{
string result = dft;

// A missing key gives null from the dictionary indexer, so dft is returned unchanged; a found
// value is converted with ToString.
if (Application.Current.Resources.MergedDictionaries[0][key] != null)
{
result = Application.Current.Resources.MergedDictionaries[0][key].ToString();
}
return result;
}
}
}
