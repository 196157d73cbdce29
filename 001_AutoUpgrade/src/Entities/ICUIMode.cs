/*
 * Holds the bindable state for a list of chips and for each chip row. ICUIMode pairs a count with
 * a list of OneICMode rows, and each OneICMode property raises change notification through
 * SetProperty. Three setters also derive display text: Type fills TypeName, while HasUpdated and
 * DownLoadStatu both write StatuText, so whichever of those two is set last decides the text
 * shown.
 */
using AutoUpgrade.Utils;
using System;
using System.Collections.Generic;

namespace AutoUpgrade.Entities
{
    public class ICUIMode : ViewModelBase
    {
        /// <summary>
        /// Set on its own and not derived from ICInfoList.
        /// </summary>
        private int _total;

        public int Total
        {
            get
            {
                return _total;
            }
            set
            {
                this.SetProperty(ref _total, value);
            }
        }
        /// <summary>
        /// Assigning a new list notifies bindings; adding items to the existing list does not pass
        /// through this setter.
        /// </summary>
        public List<OneICMode> ICInfoList
        {
            get
            {
                return _icInfoList;
            }
            set
            {
                this.SetProperty(ref _icInfoList, value);
            }
        }
        List<OneICMode> _icInfoList = new List<OneICMode>();
    }
    public class OneICMode : ViewModelBase
    {
        private string _description;
        private string _updateDateTime;
        private int _icCode;
        private string _icName;
        private string _version;
        private string _tradeName;
        private int _type;
        private string _typeName;
        private string _address;
        private string _fileName;
        private bool _hasUpdated;
        private DownLoadStatu _downLoadStatu;

        public string Description
        {
            get => _description;
            set
            {
                this.SetProperty(ref _description, value);
            }
        }

        public string UpdateDateTime
        {
            get => _updateDateTime;
            set
            {
                this.SetProperty(ref _updateDateTime, value);
            }
        }

        public int ICCode
        {
            get => _icCode;
            set
            {
                this.SetProperty(ref _icCode, value);
            }
        }

        public string ICName
        {
            get => _icName;
            set
            {
                this.SetProperty(ref _icName, value);
            }
        }

        public string Version
        {
            get => _version;
            set
            {
                this.SetProperty(ref _version, value);
            }
        }

        public string TradeName
        {
            get => _tradeName;
            set
            {
                this.SetProperty(ref _tradeName, value);
            }
        }

        /// <summary>
        /// TypeName is derived after the value is stored: 0 gives the driver-chip text, 1 gives the
        /// decode-chip text, and any other value leaves the previous TypeName in place. The mapping
        /// runs on every set, because the result of SetProperty is not checked.
        /// </summary>
        public int Type
        {
            get => _type;
            set
            {
                this.SetProperty(ref _type, value);
                if (_type == 0)
                {
                    TypeName = LanguageHelper.GetLanguageResource("DriverIC","驱动芯片");
                }
                else if (_type == 1)
                {
                    TypeName = LanguageHelper.GetLanguageResource("DecodeIC", "译码芯片");
                }
            }
        }


        public string TypeName
        {
            get => _typeName;
            set
            {
                this.SetProperty(ref _typeName, value);
            }
        }

        public string Address
        {
            get => _address;
            set
            {
                this.SetProperty(ref _address, value);
            }
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                this.SetProperty(ref _fileName, value);
            }
        }
        /// <summary>
        /// Each row starts with the localized not-updated text, which is looked up when the row is
        /// constructed.
        /// </summary>
        string _statuText = LanguageHelper.GetLanguageResource("HasNotUpdate", "未更新");
        public string StatuText
        {
            get => _statuText;
            set
            {
                this.SetProperty(ref _statuText, value);
            }
        }

        /// <summary>
        /// Only true changes the text, to the updated label; setting false keeps whatever StatuText
        /// already holds. Example: DownLoadStatu = succeed followed by HasUpdated = true shows the
        /// updated label, while the reverse order shows the download-succeeded label.
        /// </summary>
        public bool HasUpdated
        {
            get => _hasUpdated;
            set
            {
                this.SetProperty(ref _hasUpdated, value);
                if (_hasUpdated)
                {
                    StatuText = LanguageHelper.GetLanguageResource("HasUpdate", "已更新");
                }
            }
        }

        public DownLoadStatu DownLoadStatu
        {
            get => _downLoadStatu;
            set
            {
                this.SetProperty(ref _downLoadStatu, value);
                // Each of the three known statuses maps to its localized label; any other enum
                // value clears the text to an empty string.
                switch (_downLoadStatu)
                {
                    case DownLoadStatu.DownLoading:
                        StatuText = LanguageHelper.GetLanguageResource("Downloading","正在下载");
                        break;
                    case DownLoadStatu.succeed:
                        StatuText = LanguageHelper.GetLanguageResource("DownLoadSucceed", "下载成功");
                        break;
                    case DownLoadStatu.failed:
                        StatuText = LanguageHelper.GetLanguageResource("DownLoadFailed", "下载失败");
                        break;
                    default:
                        StatuText = "";
                        break;
                }
            }
        }

    }
}
