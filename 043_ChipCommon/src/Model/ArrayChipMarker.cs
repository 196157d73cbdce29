/*
 * Loads the chip configuration XML into a tree of driver and decoder markers, each holding series
 * of chip entries, and answers queries over that tree. The static constructor deserializes once
 * into Instance on first use of the type, and every query assumes Drives or Decodes was filled
 * from the file. Queries flatten markers to series to chips; the "available" variants keep only
 * enabled series and then only enabled chips. SaveChipInfo changes only the in-memory tree of
 * Instance and writes nothing to disk.
 */
using Nova.SampleFrameWork.Utilities.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Nova.DMLayer.Common;

namespace ChipCommon.Model
{
    [XmlRoot("ArrayOfChipConfig")]
    public class ArrayChipMarker
    {
        /// <summary>
        /// 驱动
        /// </summary>
        [XmlElement("Drives")]
        public Drive Drives { get; set; }

        /// <summary>
        /// 解码
        /// </summary>
        [XmlElement("Decodes")]
        public Decode Decodes { get; set; }

        [XmlIgnore]
        public static ArrayChipMarker Instance { get; set; }
        static ArrayChipMarker()
        {
            // Runs once per AppDomain before any static member is used; an exception thrown here
            // surfaces as a TypeInitializationException on first access.
            ArrayChipMarker.Instance = Deserialize();
        }
        /// <summary>
        /// 反序列化芯片配置文件
        /// </summary>
        public static ArrayChipMarker Deserialize()
        {
            // Drives and Decodes are null on this fresh object, so every query relies on the
            // helper filling them through the ref parameter.
            ArrayChipMarker chipes = new ArrayChipMarker();
            XmlHelper.DeSerializeData(ApplicationConstants.ChipConfig, ref chipes);
            return chipes;
        }

        /// <summary>
        /// 查询所有可用的芯片信息
        /// </summary>
        public List<ChipConfig> GetChipInfo()
        {
            // Series.IsEnable already requires hide 0 and at least one enabled chip; the chip
            // filter then drops the disabled chips inside those series.
            var res = Drives.Markers.SelectMany(marker => marker.Series).Where(series => series.IsEnable).SelectMany(series => series.ChipConfigs)
               .Where(chip => chip.IsEnable).ToList();
            return res;
        }
        /// <summary>
        /// 查询指定和当前信箱组件版本符合的芯片
        /// </summary>
        public List<ChipConfig> GetChipInfo(MainVersion mainVersion)
        {
            // A chip with no ChipVersion yields a null Version here instead of throwing.
            var res = Drives.Markers.SelectMany(marker => marker.Series).Where(series => series.IsEnable).SelectMany(series => series.ChipConfigs)
               .Where(chip => chip.IsEnable && chip.ChipVersion?.Version== mainVersion).ToList();
            return res;
        }

        /// <summary>
        /// 查询所有芯片信息（包含隐藏)
        /// </summary>
        public List<ChipConfig> GetAllChipInfo()
        {
            // No Hide or IsEnable filter is applied, so hidden series and disabled chips are
            // included.
            var res = Drives.Markers.SelectMany(marker => marker.Series).SelectMany(series => series.ChipConfigs).ToList();
            return res;
        }

        /// <summary>
        /// 查询所有可用的芯片信息
        /// </summary>
        public List<ChipConfig> GetDecodeChipInfo()
        {
            // Same filtering as GetChipInfo, but over the decoder markers.
            var res = Decodes.Markers.SelectMany(marker => marker.Series).Where(series => series.IsEnable).SelectMany(series => series.ChipConfigs)
                .Where(chip => chip.IsEnable).ToList();
            return res;

        }
        /// <summary>
        /// 查询所有芯片信息(包括隐藏的)
        /// </summary>
        public List<ChipConfig> GetAllDecodeChipInfo()
        {
            var res = Decodes.Markers.SelectMany(marker => marker.Series).SelectMany(series => series.ChipConfigs).ToList();
            return res;
        }


        /// <summary>
        /// 保存芯片信息
        /// </summary>
        public bool SaveChipInfo(ChipConfig addChip)
        {
            // The incoming chip is marked enabled whether it replaces an entry or is appended.
            addChip.IsEnable = true;
            // Searches Instance rather than this object, matching by display name across all
            // driver series whether enabled or not; the first series that holds the name wins.
            var series = ArrayChipMarker.Instance.Drives.Markers.SelectMany(marker => marker.Series).FirstOrDefault
                         (serie => serie.ChipConfigs.Exists(chip => chip.ChipDisplayName == addChip.ChipDisplayName));
            if (series != null)
            {
                // When a hidden series is revived, all its chips are disabled first, so a hidden
                // series of three chips ends up with only the imported chip enabled.
                if (series.Hide == 1) 
                {//// 如果导入的芯片之前是被屏蔽的 则取消屏蔽系列
                    series.Hide = 0;
                    foreach (var chip in series.ChipConfigs)
                    {
                        chip.IsEnable = false;
                    }
                }
                // The index always exists because the series was picked for holding this name;
                // only the first matching entry is replaced.
                int index = series.ChipConfigs.FindIndex(chip => chip.ChipDisplayName == addChip.ChipDisplayName);
                series.ChipConfigs[index] = addChip;
                return true;
            }
            else
            {
                // Chips not found in the configuration join the ungrouped series of the "Other"
                // marker; First throws InvalidOperationException if either one is absent.
                ChipMarker drive = Drives.Markers.First(marker => marker.Text == "Other");
                Serie newSerie = drive.Series.First(serie => serie.Memo == "未分组");
                // 如果芯片不在默认配置中则添加到未分组系列
                newSerie.ChipConfigs.Add(addChip);
                return true;
            }
        }

        /// <summary>
        /// 查询单个芯片信息
        /// </summary>
        public ChipConfig GetOneChipInfo(int chipCode, MainVersion mainVersion)
        {
            var res = Drives.Markers.SelectMany(marker => marker.Series).Where(series => series.IsEnable).SelectMany(series => series.ChipConfigs)
                .Where(chip => chip.ChipCode == chipCode && chip.IsEnable && chip.ChipVersion?.Version == mainVersion).ToList();
            // Several chips may match; the first one in marker and series order is returned, or
            // null if none match.
            return res.FirstOrDefault();
        }
    }
}
