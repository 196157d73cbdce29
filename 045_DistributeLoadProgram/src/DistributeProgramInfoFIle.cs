/*
 * Stores program info items as child elements under the root of an XML file through the XmlFile
 * base-class scale-index helpers, plus a Ver note on the root. The shared _scaleIndex array is the
 * element path: slot 0 selects the root and slot 1 selects an item. Each method rewrites the slots
 * it uses before calling a helper. An item holds three values by position: name, FPGA file name
 * and model.
 */
using System;
using Nova.Xml;

namespace DistributeLoadProgram
{
    /// <summary>
    /// 使用XML文件格式保存桥片程序升级信息
    /// </summary>
    public partial class DistributeProgramInfoFile : XmlFile
    {
        #region Ver
        /// <summary>
        /// 版本信息
        /// </summary>
        public String Ver
        {
            get
            {
                // Level 0 with index 0 addresses the root's Ver note, which is read into the
                // cached _ver field and returned.
                _scaleIndex[0] = 0;                                 // <Ver field="1.0.0.0" />
                GetCommonNote(0, _scaleIndex, VerTitle, ref _ver);
                return _ver;
            }
            set
            {
                // The cache is updated first, so a later get starts from the value just written.
                _ver = value;
                _scaleIndex[0] = 0;
                SetCommonNote(0, _scaleIndex, VerTitle, _ver);      // <Ver field="1.0.0.0" />
            }
        }
        #endregion


        static DistributeProgramInfoFile()
        {
            // Three attribute names for an item, set once for the type before any instance is
            // used.
            ProgramInfoField = new String[]{"Name","FuncCardFPGA","FuncCardModel"};
        }

        #region ProgramInfoCount

        /// <summary>
        /// 程序信息个数
        /// </summary>
        /// <returns>程序信息个数</returns>
        public void GetProgramInfoCount(out int count)
        {
            lock (lockGetProgramInfoCount)
            {
                _scaleIndex[0] = 0;
                // The root's child count equals the number of stored items. AddProgramInfo uses it
                // as the next free index.
                count = GetXmlScaleChildCount(0, _scaleIndex);      // 选择根节点，获取子节点的个数
                return;
            }
        }


        #endregion ProgramInfoCount

        #region ProgramInfo

        /// <summary>
        /// 根据程序信息项的索引获取程序信息
        /// </summary>
        /// <param name="itemIndex">程序信息项的索引</param>
        /// <param name="itemInfo">程序信息项信息</param>
        /// <returns>成功标志</returns>
        public Boolean GetProgramInfo(int itemIndex, ref DistributeProgramInfo itemInfo)
        {
            int fieldCount = 0;
            String[] field = null;
            String[] value = null;

            lock (lockGetProgramInfo)
            {
                _scaleIndex[0] = 0;
                // Path root then item itemIndex, read at level 1.
                _scaleIndex[1] = itemIndex;
                if (!GetXmlScaleElement(1, _scaleIndex, ref fieldCount, ref field, ref value))
                {
                    return false;
                }

                // An item with fewer than three fields is rejected before value[0..2] is read.
                if (fieldCount < 3)
                {
                    return false;
                }
            }

            // Guards against value holding fewer entries than fieldCount reported. Fields assigned
            // before a failure stay set in itemInfo even though false is returned.
            try
            {
                itemInfo.Name = value[0];
                itemInfo.DistributeFPGAFileName = value[1];
                itemInfo.DistributeModel = value[2];
                
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 增加程序信息项
        /// </summary>
        /// <param name="itemInfo">程序信息项信息</param>
        /// <returns>成功标志</returns>
        public Boolean AddProgramInfo(DistributeProgramInfo itemInfo)
        {
            lock (lockAddProgramInfo)
            {
                int count;
                // Appends after the last item. For example, with items at 0 and 1, count is 2 and
                // the new element goes to index 2. This call takes its own lock and also resets
                // _scaleIndex[0].
                GetProgramInfoCount(out count);

                _scaleIndex[0] = 0;
                _scaleIndex[1] = count;
                _programInfoValue[0] = itemInfo.Name;
                _programInfoValue[1] = itemInfo.DistributeFPGAFileName;
                _programInfoValue[2] = itemInfo.DistributeModel;
                

                // 3 is the number of name/value pairs written for the new element.
                return AddXmlScaleElement(1, _scaleIndex, 3, _pragramInfoName, _programInfoValue);
            }
        }


        /// <summary>
        /// 根据程序信息项的索引删除程序信息项
        /// </summary>
        /// <param name="itemIndex">程序信息项的索引</param>
        /// <returns>成功标志</returns>
        public Boolean RemoveProgramInfo(int itemIndex)
        {
            lock (lockRemoveProgramInfo)
            {
                _scaleIndex[0] = 0;
                _scaleIndex[1] = itemIndex;
                // Path root then item itemIndex. The result is the base-class removal outcome.
                return RemoveXmlScaleElement(1, _scaleIndex);
            }
        }
        #endregion ProgramInfo

    }

}
