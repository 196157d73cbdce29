/*
 * Describes one file to upload: its name, path, kind and the screen ids it targets. GetJson turns
 * these into a JSON object keyed name, path, type and screenIdList, with the list emitted as a
 * string array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class ParameterUploadFile
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        /// <summary>
        /// No converter is attached here, so Newtonsoft's default writes the enum as its number,
        /// for example 1 for LocalBackup.
        /// </summary>
        [JsonProperty("type")]
        public XUploadFileType Type { get; set; }                     

        [JsonProperty("screenIdList")]
        public List<string> ScreenIdList { get; set; }

        public ParameterUploadFile(string name, string path, XUploadFileType type, List<string> screenIdList)
        {
            this.Name = name;
            this.Path = path;
            this.Type = type;           
            this.ScreenIdList = screenIdList;
        }

        public string GetJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
