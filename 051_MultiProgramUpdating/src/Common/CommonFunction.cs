/*
 * Compares dotted four-field version strings and bubble-sorts lists by the version found after the
 * last '_' in each name. CompareVersion returns one of its two argument strings, the newer one.
 * Each sort swaps adjacent entries when the left one wins, which leaves the list ascending in
 * place. Fields are read with Int32.Parse, so a non-numeric field or a missing field reached by a
 * comparison throws, and nothing here catches it.
 */
using SyveTra.GigabitSystem.Log;
using System;
using System.Collections.Generic;

namespace MultiProgramUpdating.Common
{
    public class CommonFunction
    {
        public string CompareVersion(string version1, string version2)
        {
            string[] str1 = version1.Split('.');
            string[] str2 = version2.Split('.');
            // V + DEV + KRNL + PATCH
            if (Int32.Parse(str1[0]) != Int32.Parse(str2[0]))
            {
                if (Int32.Parse(str1[0]) <= Int32.Parse(str2[0]))
                {
                    return version2;
                }
                else
                {
                    return version1;
                }
            }
            else//V字段一样
            {
                if (Int32.Parse(str1[1]) != Int32.Parse(str2[1])) //V.DEV
                {
                    if (Int32.Parse(str1[1]) <= Int32.Parse(str2[1]))
                    {
                        return version2;
                    }
                    else
                    {
                        return version1;
                    }
                }
                else //DEV字段一样
                {
                    // This is true only when exactly one of the two fourth fields is 0.
                    if ((Int32.Parse(str1[3]) == 0 || Int32.Parse(str2[3]) == 0) && (Int32.Parse(str1[3]) != Int32.Parse(str2[3])))
                    {
                        if (Int32.Parse(str1[3]) == 0 && Int32.Parse(str2[3]) != 0)
                        {
                            return version1;
                        }
                        else if (Int32.Parse(str1[3]) != 0 && Int32.Parse(str2[3]) == 0)
                        {
                            return version2;
                        }
                        else
                        {
                            if (Int32.Parse(str1[2]) <= Int32.Parse(str2[2]))
                            {
                                return version2;
                            }
                            else
                            {
                                return version1;
                            }
                        }
                    }
                    else
                    {
                        if (Int32.Parse(str1[2]) != Int32.Parse(str2[2])) //a.b.c
                        {
                            if (Int32.Parse(str1[2]) <= Int32.Parse(str2[2]))
                            {
                                return version2;
                            }
                            else
                            {
                                return version1;
                            }
                        }
                        else
                        {
                            // A full tie reaches this branch and returns version2. SelectBest and
                            // the sorts depend on that when versions are equal.
                            if (Int32.Parse(str1[3]) <= Int32.Parse(str2[3]))
                            {
                                return version2;
                            }
                            else
                            {
                                return version1;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// A bubble sort in place that returns the same list instance. A list of zero or one
        /// entries is returned untouched, because the outer loop never runs.
        /// </summary>
        public List<string> SortVersion(List<string> matchFile)
        {
            for (int i = 0; i < matchFile.Count - 1; i++)
            {
                for (int j = 0; j < matchFile.Count - 1 - i; j++)
                {
                    string[] strArry1 = matchFile[j].Split('_');
                    string[] strArry2 = matchFile[j + 1].Split('_');
                    // A name with no '_' uses the whole name as its version text.
                    string v1 = strArry1[strArry1.Length - 1].Replace('V', ' ');
                    string v2 = strArry2[strArry2.Length - 1].Replace('V', ' ');
                    string rs = CompareVersion(v1, v2);
                    // When both are equal, CompareVersion returns v2, which equals v1 as a string
                    // when both are written alike, so such equal entries are swapped too.
                    if (rs == v1)
                    {
                        string temp = matchFile[j];
                        matchFile[j] = matchFile[j + 1];
                        matchFile[j + 1] = temp;
                    }
                }
            }
            return matchFile;
        }

        /// <summary>
        /// The same ascending bubble sort as SortVersion, keyed on each item's FileName. Equal
        /// versions written alike are likewise swapped.
        /// </summary>
        public List<Model.UpgradeFileInfo> SortVersionCloud(List<Model.UpgradeFileInfo> matchFile)
        {
            for (int i = 0; i < matchFile.Count - 1; i++)
            {
                for (int j = 0; j < matchFile.Count - 1 - i; j++)
                {
                    string[] strArry1 = matchFile[j].FileName.Split('_');
                    string[] strArry2 = matchFile[j + 1].FileName.Split('_');
                    string v1 = strArry1[strArry1.Length - 1].Replace('V', ' ');
                    string v2 = strArry2[strArry2.Length - 1].Replace('V', ' ');
                    string rs = CompareVersion(v1, v2);
                    if (rs == v1)
                    {
                        Model.UpgradeFileInfo temp = matchFile[j];
                        matchFile[j] = matchFile[j + 1];
                        matchFile[j + 1] = temp;
                    }
                }
            }
            return matchFile;
        }
    }
}
