/*
 * Turns a BusHound capture text file into a list of byte packets, each tagged In or Out. LoadFile
 * stores every non-blank line and takes the Data column's bounds from the header line that names
 * both Data and Description. GetNextData then groups the stored lines into packets, using
 * PhaseOneLineNew to cut each line's Data column. PhaseData decodes one packet's hex text into
 * bytes and picks its direction. ParGroupDatas resets the read state and runs these steps in
 * order; the list, the cursor and the column bounds are state that the other methods share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace AnalysisThirdGeneration
{
    class BusHoundDataLoader : IDataLoader
    {
        /// <summary>
        /// All non-blank lines of the loaded file, header lines included; GetNextData reads them
        /// through ReadIndex.
        /// </summary>
        private List<string> readOriginallList = new List<string>();
        private int ReadIndex = 0;
        /// <summary>
        /// Both bounds stay 0 until a header line is seen. While they are 0, PhaseOneLineNew
        /// returns an empty string for every line, so no packet is found.
        /// </summary>
        private int StartIndex = 0;//数据条开始位置
        private int EndIndex = 0;//数据条结束位置

        #region IDataLoader 成员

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
                        // If several header lines occur, the last one read sets the bounds for all
                        // lines, because slicing happens only after the whole file is loaded.
                        if (oneline.Contains("Data") && oneline.Contains("Description"))
                        {
                            StartIndex = oneline.IndexOf("Data");
                            EndIndex = oneline.IndexOf("Description");
                        }
                        readOriginallList.Add(oneline);
                    }
                }
                srLoad.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// Returns the Data-column text of the next packet, with its lines joined and no separator
        /// between them. Lines before the first head are skipped, and once no head remains the
        /// result is an empty string.
        /// </summary>
        public string GetNextData()
        {
            //获取原始数据条
            StringBuilder tempbuild = new StringBuilder();
            bool bfind = false;

            while (readOriginallList.Count > ReadIndex)
            {
                string templine = readOriginallList[ReadIndex++];//获取一行数据
                // A packet starts on a line whose Data column begins with the marker and has the
                // computer's address fe in its place: the source (fifth byte) after "55 aa", the
                // destination (sixth byte) after "aa 55". A continuation line holding those bytes
                // elsewhere stays part of its packet.
                string head = (PhaseOneLineNew(templine) ?? string.Empty).Replace(" ", "").ToLower();
                if (head.StartsWith("55aa") && head.Length >= 10 && head.Substring(8, 2) == "fe")//是否是发送数据头
                {
                    if (bfind)
                    {
                        // Steps back so the next call starts on this head line instead of skipping
                        // it.
                        ReadIndex--;
                        //找完这组数据，读取完成
                        break;
                    }
                    string odata = PhaseOneLineNew(templine);//从一行中得到数据
                    if (!string.IsNullOrEmpty(odata) && !string.IsNullOrWhiteSpace(odata))
                    {
                        tempbuild.Append(odata);//添加数据
                    }
                    bfind = true;
                }
                else if (head.StartsWith("aa55") && head.Length >= 12 && head.Substring(10, 2) == "fe")
                {
                    if (bfind)
                    {
                        ReadIndex--;
                        //找完这组数据，读取完成
                        break;
                    }
                    string odata = PhaseOneLineNew(templine);
                    if (!string.IsNullOrEmpty(odata) && !string.IsNullOrWhiteSpace(odata))
                    {
                        tempbuild.Append(odata);
                    }
                    bfind = true;
                }
                else
                {
                    // A line that is not a head joins the current packet only after a head was
                    // found; before that it is discarded.
                    if (bfind)
                    {
                        string odata = PhaseOneLineNew(templine);
                        if (!string.IsNullOrEmpty(odata) && !string.IsNullOrWhiteSpace(odata))
                        {
                            tempbuild.Append(odata);
                        }
                    }
                }
            }

            return tempbuild.ToString();
        }

        /// <summary>
        /// 抽取一行中的数据
        /// 只去了 发送 数据头 到 接收 数据头 中间的数据
        /// 返回数据
        /// 一行最少120数据，小于120则略过此行
        /// </summary>
        /// <param name="templine"></param>
        /// <returns></returns>
        private string PhaseOneLine(string templine)
        {
            if (!string.IsNullOrEmpty(templine) && !string.IsNullOrWhiteSpace(templine))
            {
                if (templine.Length > 120)
                {
                    //Data:         05 ea 00 00 55 aa fe 00 00 04 00 02 08 0f 00 02 00 00 01 77 58 ff 73 02 0d 00 02 33 0b fa 01 00 32 00 00 10 80 00 00 00 32 00 
                    //Description:  05 ea 00 00 55 aa fe 01 03 fb 00 02 08 0f 00 02 00 01 20 33 06 00 70 02 0d 00 02 33 0b fa 01 00 32 00 00 00 20 20 20 20 20 20 20 20 
                    string odata = templine.Substring(15, 104);//获取数据
                    return odata;
                }
            }
            return null;
        }

        /// <summary>
        /// Cuts the Data column using the header bounds. For example, StartIndex 14 and EndIndex 66
        /// give the 52 characters starting at column 14. Blank lines, and lines no longer than
        /// EndIndex, give null.
        /// </summary>
        private string PhaseOneLineNew(string templine)
        {
            if (!string.IsNullOrEmpty(templine) && !string.IsNullOrWhiteSpace(templine))
            {
                if (templine.Length > EndIndex)
                {
                    string odata = templine.Substring(StartIndex, EndIndex - StartIndex);//获取数据
                    return odata;
                }
            }
            return null;
        }

        /// <summary>
        /// Decodes one packet's hex text into a OneGroupData, or returns null for blank input;
        /// DeviceIndex is not set here.
        /// </summary>
        public OneGroupData PhaseData(string data)
        {
            if (!string.IsNullOrEmpty(data) && !string.IsNullOrWhiteSpace(data))
            {
                OneGroupData oneData = new OneGroupData();
                data = data.Replace(" ", "");

                // Everything from the first "555342" onward is dropped before decoding.
                int index = data.IndexOf("555342");//防止尾数据粘连
                if (index != -1)
                {
                    data = data.Substring(0, index);
                }

                // The marker that appears first decides the direction. If
                // neither marker is found, DataContent stays null.
                int outIndex = data.ToLower().IndexOf("55aa");
                int inIndex = data.ToLower().IndexOf("aa55");
                if (outIndex != -1 && (inIndex == -1 || outIndex < inIndex))
                {
                    oneData.PType = PhaseType.Out;
                    // The whole string is decoded, including any bytes that come before the
                    // marker.
                    oneData.DataContent = PubMethod.StringHexToByte(data);
                }
                else if (inIndex != -1)
                {
                    oneData.PType = PhaseType.In;
                    oneData.DataContent = PubMethod.StringHexToByte(data);
                }
                return oneData;
            }
            return null;
        }

        /// <summary>
        /// Resetting the list and the cursor lets one instance parse several files. StartIndex and
        /// EndIndex keep their old values until the new file's header line replaces them. The loop
        /// stops at the first empty result from GetNextData.
        /// </summary>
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

        #endregion
    }
}
