/*
 * Plain property classes, nested in NcpFileModel, hold what is read from a cabinet package: a cfg
 * tree (CfgRoot with BaseInfo, physical properties, dimensions and a file list), an NCF tree
 * (NcfPackageRoot with a description, files and cabinets), an NCP tree of cabinets and their mode
 * bin paths, and a flattened NcpAllInfo for display. The classes hold no shared state and need no
 * call order; only Description carries behaviour, a field-by-field CopyTo. List properties start
 * as null, so code that fills or walks them must create or check them first. A few members have
 * preset defaults: baseInfo, formatVersion and AmendmentNum.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SyveTra.Ncp.Manager
{
	/// <summary>
	/// Nova.Cabinet.Package文件的解析对象
	/// </summary>
	public class NcpFileModel
	{
		/// <summary>
		/// Pairs a set of mode files with one version string; modeFiles stays null until it is
		/// assigned.
		/// </summary>
		public class MutiModeFileInfo
		{
			public List<ModeFile> modeFiles { get; set; }
			public string version { get; set; }
		}

		public class ModeFile
		{
			public string modeName { get; set; }
			/// <summary>
			/// Stored as a byte, so a mode ID can only range from 0 to 255.
			/// </summary>
			public byte modeID { get; set; }
			public bool isSelect { get; set; }
			/// <summary>
			/// Each FrameRate carries its own isSelect flag, so several frame rates of one mode can
			/// be marked at the same time.
			/// </summary>
			public List<FrameRate> frameRates { get; set; }
			public bool isBrightnessOverDive { get; set; }
			public int brightnessCorrPre { get; set; }
			public int brightnessCorrAfter { get; set; }
			public int brightnessCur { get; set; }
			public int refreshRate { get; set; }
			public int grayDepth { get; set; }
			public int scanType { get; set; }
		}

		public class FrameRate
		{
			public string frameRateName { get; set; }
			public bool isSelect { get; set; }
		}

		/// <summary>
		/// NCP包文件cfg的数据结构
		/// </summary>
		public class CfgRoot
		{
			/// <summary>
			/// Created up front, so a new CfgRoot can have baseInfo fields set without a null
			/// check; files has no initializer and stays null.
			/// </summary>
			public BaseInfo baseInfo { get; set; } = new BaseInfo();
			public List<FilesItemInCfg> files { get; set; }
			/// <summary>
			/// The setter is internal, so only code in this assembly can fill in the path, while
			/// any caller may read it.
			/// </summary>
			public string Where { get; internal set; }//获得手动引入的路径，自动引入时为空
		}

		/// <summary>
		/// 箱体基本信息
		/// </summary>
		public class BaseInfo
		{
			public string manufacture { get; set; }
			/// <summary>
			/// 修正版本 V32 以上EEP使用
			/// </summary>
			public int AmendmentNum { get; set; } = 0;//非32版本EEP同样也使用

			public string name { get; set; }//Add V31 EEP Use
			public string Status { get; set; }//Add V31 EEP Use
			public string shortName { get; set; }
			public string icType { get; set; }
			public string decodeType { get; set; }
			/// <summary>
			/// Null until assigned, and the Dimensions inside it are null as well, so reading pixel
			/// counts needs checks at both levels.
			/// </summary>
			public PhysicalProperies physicalProperies { get; set; }
			public string maxFrameRate { get; set; }
			public string cardModel { get; set; }
			public string moduleID { get; set; }
			public string firmwareVersion { get; set; }
			public string firmwareNote { get; set; }
			public string luminance { get; set; }
			/// <summary>
			/// Held as an int, while the neighbouring values such as maxFrameRate and luminance are
			/// kept as strings.
			/// </summary>
			public int frameDelay { get; set; }
			public string type { get; set; }
			/// <summary>
			/// V31版本的EEP
			/// </summary>
			public string curModeName { get; set; }
			/// <summary>
			/// V31版本的EEP
			/// </summary>
			public string curFrameName { get; set; }
			/// <summary>
			/// V31用的脚本组件
			/// </summary>
			public byte[] cabinetConfigGuid { get; set; }
			
			/// <summary>
			/// A plain int with no enum type bound to it, so any integer value is accepted here.
			/// </summary>
			public int FreVerionEnum { get; set; }
			/// <summary>
			/// V32版本的EEP(Scan P Group Config)
			/// </summary>
			public int refreshRate { get; set; }
			/// <summary>
			/// V32版本的EEP(Scan P Group Config)
			/// </summary>
			public int grayDepth { get; set; }
			/// <summary>
			/// V32版本的EEP(Scan P Group Config)
			/// </summary>
			public int scanType { get; set; }
		}

		/// <summary>
		/// 物理特性信息对象
		/// </summary>
		public class PhysicalProperies
		{
			public Dimensions dimensions { get; set; }
			public string shape { get; set; }
			public string shapeOrientation { get; set; }
		}

		/// <summary>
		/// 尺寸信息
		/// </summary>
		public class Dimensions
		{
			public int horizontalPixels { get; set; }
			public int verticalPixels { get; set; }
			public int width { get; set; }
			public int height { get; set; }
			public int horizontalLDMs { get; set; }
			public int verticalLDMs { get; set; }
			/// <summary>
			/// Kept as a string, unlike the integer counts above it in this class.
			/// </summary>
			public string PointInterval { get; set; }//Add V31 EEP Use
		}

		/// <summary>
		/// CfgRoot中对应的文件信息
		/// </summary>
		public class FilesItemInCfg
		{
			public string fileName { get; set; }
			public string cabinetRcfgxName { get; set; }
			public string hash { get; set; }
			public string type { get; set; }
			public string source { get; set; }
			public string version { get; set; }
		}

		#region NCF包

		public class NcfPackageRoot
		{
			/// <summary>
			/// Every new instance starts with format version 2 unless the value is overwritten.
			/// </summary>
			public int formatVersion { get; set; } = 2;
			public string CabineToolVersion { get; set; }
			public string ImportAuthor { get; set; }
			public string ImportPhoneNumber { get; set; }
			public string ImportManufacturer { get; set; }
			public CabinetPackage cabinetPackage { get; set; }

		}

		public class CabinetPackage
		{
			public Description description { get; set; }
			public List<FilesItem> files { get; set; }
			public List<CabinetsItem> cabinets { get; set; }
		}

		public class Description
		{
			public string packName { get; set; }
			public string uUID { get; set; }
			public string version { get; set; }
			public string version1 { get; set; }
			public string version2 { get; set; }
			public string version3 { get; set; }
			public string issue { get; set; }
			public string status { get; set; }
			public string author { get; set; }
			public string organization { get; set; }
			public string organizationID { get; set; }
			public string machine { get; set; }
			public string date { get; set; }
			public string note { get; set; }

			/// <summary>
			/// 复制方法
			/// </summary>
			/// <param name="obj">复制的另一个对象</param>
			public bool CopyTo(object obj)
			{
				// Returns false without touching anything when the target is null or not a
				// Description. Otherwise it copies all fourteen string fields onto the target and
				// returns true. Strings are immutable, so the two objects sharing the same string
				// instances cannot affect each other.
				if (obj == null)
					return false;
				else if (!(obj is Description))
					return false;
				// The cast cannot fail here because the type test above already ruled out every
				// non-Description target.
				Description ncfpck = (Description)obj;
				ncfpck.packName = this.packName;
				ncfpck.uUID = this.uUID;
				ncfpck.version = this.version;
				ncfpck.version1 = this.version1;
				ncfpck.version2 = this.version2;
				ncfpck.version3 = this.version3;
				ncfpck.issue = this.issue;
				ncfpck.status = this.status;
				ncfpck.author = this.author;
				ncfpck.organization = this.organization;
				ncfpck.organizationID = this.organizationID;
				ncfpck.machine = this.machine;
				ncfpck.date = this.date;
				ncfpck.note = this.note;
				return true;
			}
		}

		public class FilesItem
		{
			public string type { get; set; }
			public string file { get; set; }
		}

		public class CabinetsItem
		{
			public string manufacturername { get; set; }
			public string manufacturerId { get; set; }
			public string familyId { get; set; }
			public string productId { get; set; }
			public string grade { get; set; }
			/// <summary>
			/// The @ lets the property use the C# keyword class as its name.
			/// </summary>
			public string @class { get; set; }
			public string name { get; set; }
            public string cfgName { get; set; }
			/// <summary>
			/// Retired
			/// </summary>
			public string firmwareFile { get; set; }
			/// <summary>
			/// The only numeric field in the cabinet entry; every other field is a string.
			/// </summary>
			public int revision { get; set; }
			public string author { get; set; }
			public string note { get; set; }
		}
		#endregion

		#region NCP包
		/// <summary>
		/// Ncp包文件的数据结构根节点
		/// </summary>
		public class NcpFileModelRoot
		{
			/// <summary>
			/// Top of a three-level tree: the root lists cabinets, and each cabinet lists its modes
			/// with their bin file paths.
			/// </summary>
			public List<NCPFileModel_Cabinet> cabinetFileInfoList { get; set; }
		}

		public class NCPFileModel_Cabinet
		{
			public string cabinetName { get; set; }
			/// <summary>
			/// Keeps the name both with and without its extension, so callers do not have to derive
			/// one from the other.
			/// </summary>
			public string cabinetNameWithExtension { get; set; }
			public string cabinetBinFilePath { get; set; }
			public string firmwareFileName { get; set; }
			public string firmwareFilePath { get; set; }
			/// <summary>
			/// Null until assigned, like the other lists in these models.
			/// </summary>
			public List<NCPFileModel_Model> modelFileInfoList { get; set; }
		}

		public class NCPFileModel_Model
		{
			public string modeName { get; set; }
			public string modeBinFilePath { get; set; }
		}

		#endregion

		/// <summary>
		/// 列表对象
		/// </summary>
		public class ListItem
		{
			/// <summary>
			/// A generic key and value pair, both strings, for list entries.
			/// </summary>
			public string key { get; set; }
			public string value { get; set; }
		}

		#region NCP文件解析信息
		/// <summary>
		/// NCP文件解析后的信息集合
		/// </summary>
		public class NcpAllInfo
		{
			#region NCP解析信息
			/// <summary>
			/// 箱体文件
			/// </summary>
			public string CabinetFile { get; set; }
			/// <summary>
			/// 包含的Mode集合
			/// </summary>
			public string Mode { get; set; }
			/// <summary>
			///厂家名
			/// </summary>
			public string Manufacturername { get; set; }
			/// <summary>
			/// 箱体型号
			/// </summary>
			public string Type { get; set; }
			/// <summary>
			/// 版本
			/// </summary>
			public string Version { get; set; }
			/// <summary>
			/// 分辨率
			/// </summary>
			public string Resolution { get; set; }
			/// <summary>
			/// 点距
			/// </summary>
			public string PointSpacing { get; set; }
			/// <summary>
			/// 最大帧率
			/// </summary>
			public string MaxFrame { get; set; }
			/// <summary>
			/// 序列号
			/// </summary>
			public string SerialNum { get; set; }
			/// <summary>
			/// 扫描板名称集合
			/// </summary>
			public string ScanBoardName { get; set; }
			/// <summary>
			/// 芯片类型集合
			/// </summary>
			public string ChipType { get; set; }
			/// <summary>
			/// 扫描类型集合
			/// </summary>
			public string Scans { get; set; }
			/// <summary>
			/// 视觉刷新频率集合
			/// </summary>
			public string VisualRefresh { get; set; }
			/// <summary>
			/// 灰度等级集合
			/// </summary>
			public string GrayDepth { get; set; }
			/// <summary>
			/// 时间
			/// </summary>
			public string Published { get; set; }
			/// <summary>
			/// 旋转方向
			/// </summary>
			
			public string Rotate { get; set; }
			/// <summary>
			/// Light状态
			/// </summary>
			public bool LightState { get; set; }
			/// <summary>
			/// 文件路径
			/// </summary>
			public string FilePath { get; set; }
			#endregion
		}

		/// <summary>
		/// 箱体型号筛选显示
		/// </summary>
		public enum ScanBdShowType
		{
			/// <summary>
			/// The values are fixed at 0, 1 and 2, so any stored or cast integers keep their
			/// meaning even if the members are reordered.
			/// </summary>
			SupportNcp = 0,
			CurNcpFile = 1,
			CurRcfgxOther = 2
		}
		#endregion

		#region 加载NCP Type
		/// <summary>
		/// NCP文件功能方法类型
		/// </summary>
		public enum NcpOptType
		{
			/// <summary>
			/// Ncp文件发送
			/// </summary>
			NCPBinSend = 0,

			/// <summary>
			/// Ncp文件参数调整
			/// </summary>
			ArgsAdjust = 1,

			/// <summary>
			/// Mode选线发送
			/// </summary>
			ModeSend = 2,

			/// <summary>
			/// The NCP file send, under the name the firmware update reads
			/// </summary>
			Update = NCPBinSend
		}
		#endregion
	}
}
