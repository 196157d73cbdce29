/*
 * Reads a plain hex dump line by line and groups it into packets. A line that mentions a marker
 * pair and "fe" begins a new packet. The joined lines are lowercased and reduced to single spaces
 * before PhaseData decodes them. ParGroupDatas resets the list and cursor, loads the file, and
 * calls GetNextData until it returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace AnalysisThirdGeneration
{
    /// <summary>
    /// 按行读取数据
    /// </summary>
    class ReadLineDataLoader :IDataLoader
    {
        /// <summary>
        /// Non-blank lines of the current file; ReadIndex is the next one GetNextData reads.
        /// </summary>
        private List<string> readOriginallList = new List<string>();
        private int ReadIndex = 0;

        public void LoadFile(string filename)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                StreamReader srLoad = new StreamReader(fs);
                while (!srLoad.EndOfStream)
                {
                    string oneline = srLoad.ReadLine();
                    if (!string.IsNullOrWhiteSpace(oneline))
                    {
                        readOriginallList.Add(oneline);
                    }
                }

                srLoad.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// 初始采集的数据
        /// </summary>
        /// <returns></returns>
        public string GetNextData()
        {
            //获取原始数据条
            StringBuilder tempbuild = new StringBuilder();
            bool bfind = false;//是否已找到数据头

            while (readOriginallList.Count > ReadIndex)
            {
                string templine = readOriginallList[ReadIndex++];//获取一行数据
                // Both substrings may appear anywhere in the line and in either order.
                if (templine.ToLower().Contains("55 aa") && templine.ToLower().Contains("fe"))//是否是发送数据头
                {
                    if (bfind)
                    {
                        // Steps back so this head line starts the next packet.
                        ReadIndex--;
                        //找完这组数据，读取完成
                        break;
                    }
                    
                    if (!string.IsNullOrEmpty(templine) && !string.IsNullOrWhiteSpace(templine))
                    {
                        tempbuild.Append(templine);//添加数据
                    }
                    bfind = true;
                }
                else if (templine.ToLower().Contains("aa 55") && templine.ToLower().Contains("fe"))
                {
                    if (bfind)
                    {
                        ReadIndex--;
                        //找完这组数据，读取完成
                        break;
                    }

                    if (!string.IsNullOrEmpty(templine) && !string.IsNullOrWhiteSpace(templine))
                    {
                        tempbuild.Append(templine);//添加数据
                    }

                    bfind = true;
                }
                else
                {
                    // Lines before the first head are dropped; lines after it join the current
                    // packet.
                    if (bfind)
                    {
                        if (!string.IsNullOrEmpty(templine) && !string.IsNullOrWhiteSpace(templine))
                        {
                            tempbuild.Append(templine);//添加数据
                        }
                    }
                }
            }

            // Lines are joined without a separator. Double spaces are then collapsed until one
            // more pass changes nothing: three spaces become two, then one. This gives PhaseData
            // markers in the single-space "55 aa" or "aa 55" form it searches for.
            string pdata = tempbuild.ToString().ToLower().TrimEnd();
            int replacecount = 0;
            while (replacecount != pdata.Replace("  ", " ").ToLower().TrimEnd().Length)
            {
                pdata = pdata.Replace("  ", " ").ToLower().TrimEnd();
                replacecount = pdata.Length;
            }

            return pdata;
        }

        /// <summary>
        /// 整理原始数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public OneGroupData PhaseData(string data)
        {
            // Returns null for blank text, or for text without a single-space marker.
            if (!string.IsNullOrEmpty(data) && !string.IsNullOrWhiteSpace(data))
            {
                int pinindex = data.IndexOf("aa 55");
                int poutindex = data.IndexOf("55 aa");
                if (poutindex != -1 || pinindex != -1)
                {
                    OneGroupData oneData = new OneGroupData();

                    data = data.Replace(" ", "");

                    // Out is tested first, so text holding both markers is Out whatever their
                    // order; the BusHound loader goes by whichever marker comes first.
                    if (data.ToLower().Contains("55aa"))
                    {
                        oneData.PType = PhaseType.Out;
                        // Any non-hex character in the joined text makes StringHexToByte throw
                        // FormatException, which ParGroupDatas does not catch.
                        oneData.DataContent = PubMethod.StringHexToByte(data);
                    }
                    else if (data.ToLower().Contains("aa55"))
                    {
                        oneData.PType = PhaseType.In;
                        oneData.DataContent = PubMethod.StringHexToByte(data);
                    }
                    return oneData;
                }
            }
            return null;
        }

        public List<OneGroupData> ParGroupDatas(string filename)
        {
            readOriginallList = new List<string>();
            ReadIndex = 0;

            this.LoadFile(filename);
            List<OneGroupData> lstgroups = new List<OneGroupData>();
            string gdata = GetNextData();
            while (!string.IsNullOrEmpty(gdata))
            {
                OneGroupData ogdata = PhaseData(gdata);
                if (ogdata != null)
                {
                    lstgroups.Add(ogdata);
                }

                gdata = GetNextData();
            }

            return lstgroups;
        }
    }
}
