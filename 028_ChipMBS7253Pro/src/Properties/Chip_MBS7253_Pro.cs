using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Chip_MBS7253_Pro.SupportFrequencyV3_1;
using Nova.Base.Helper;
using Nova.PDLayer.Plugins.ChipCommon;
using static Nova.PDLayer.Plugins.ChipCommon.PMNRStruct;

namespace Chip_MBS7253_Pro.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Chip_MBS7253_Pro.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}

namespace Chip_MBS7253_Pro.CommonClass
{
    public class CommonFunc
    {
        public static readonly CommonFunc Instance = new CommonFunc();
        public static readonly PMNRStruct[] PMNRStruct4to8Data = new PMNRStruct[]
        {
            new PMNRStruct() { R = 15, M = 60, N = 4},
            new PMNRStruct() { R = 16, M = 64, N = 4},
            new PMNRStruct() { R = 17, M = 68, N = 4},
            new PMNRStruct() { R = 18, M = 72, N = 4},
            new PMNRStruct() { R = 19, M = 76, N = 4},
            new PMNRStruct() { R = 20, M = 80, N = 4},
            new PMNRStruct() { R = 21, M = 84, N = 4},
        };
        public static readonly PMNRStruct[] PMNRStruct8to12Data = new PMNRStruct[]
        {
            new PMNRStruct() { R=8,  M=48, N=6 },
            new PMNRStruct() { R=9,  M=54, N=6 },
            new PMNRStruct() { R=10, M=60, N=6 },
            new PMNRStruct() { R=11, M=66, N=6 },
            new PMNRStruct() { R=12, M=72, N=6 },
            new PMNRStruct() { R=13, M=78, N=6 },
            new PMNRStruct() { R=14, M=84, N=6 },
        };
        public static readonly PMNRStruct[] OptimizePMNRStruct12to17Data = new PMNRStruct[]
        {
            new PMNRStruct(){ R=5,M=50, N=10},
            new PMNRStruct(){ R=6,M=60, N=10},
            new PMNRStruct(){ R=7,M=70, N=10},
            new PMNRStruct(){ R=8,M=80, N=10},
            new PMNRStruct(){ R=9,M=90, N=10},
            new PMNRStruct(){ R=10,M=100, N=10},
        };

        public static class ExcelToPmnrConverter
        {
            public static DclkrmnodivStruct[] ExcelToPMNRStructArray(string excelFilePath)
            {
                if (!File.Exists(excelFilePath))
                {
                    throw new FileNotFoundException("Excel文件不存在", excelFilePath);
                }
                try
                {
                    DataTable dt = NpoiHelper.ToTable(excelFilePath);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        throw new InvalidDataException("Excel文件中没有数据");
                    }
                    if (!ValidateDataTableStructure(dt))
                    {
                        throw new InvalidDataException("Excel表格结构不符合要求，必须包含DCLK,R, M, N, O, DIV列");
                    }
                    List<DclkrmnodivStruct> structs = new List<DclkrmnodivStruct>();
                    List<string> errorRows = new List<string>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow row = dt.Rows[i];
                        int rowNumber = i + 2;
                        try
                        {
                            DclkrmnodivStruct pmnrStruct = new DclkrmnodivStruct();
                            pmnrStruct.DCLK = Convert.ToSingle(GetCellValue(row, "DCLK"));
                            pmnrStruct.M = Convert.ToByte(GetCellValue(row, "M"));
                            pmnrStruct.N = Convert.ToByte(GetCellValue(row, "N"));
                            pmnrStruct.O = Convert.ToByte(GetCellValue(row, "O"));
                            pmnrStruct.DIV= Convert.ToByte(GetCellValue(row, "DIV"));
                            pmnrStruct.R = (float)pmnrStruct.M / (pmnrStruct.N * pmnrStruct.O * pmnrStruct.DIV);
                            if (ValidatePMODIVData(pmnrStruct))
                            {
                                structs.Add(pmnrStruct);
                            }
                            else
                            {
                                errorRows.Add(string.Format("第{0}行：数据验证失败", rowNumber));
                            }
                        }
                        catch (FormatException fex)
                        {
                            errorRows.Add(string.Format("第{0}行：数据格式错误 - {1}", rowNumber, fex.Message));
                        }
                        catch (OverflowException oex)
                        {
                            errorRows.Add(string.Format("第{0}行：数据超出范围 - {1}", rowNumber, oex.Message));
                        }
                        catch (Exception ex)
                        {
                            errorRows.Add(string.Format("第{0}行：处理错误 - {1}", rowNumber, ex.Message));
                        }
                    }

                    return structs.ToArray();
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Excel转DclkrmnodivStruct数组失败", ex);
                }
            }
            private static bool ValidateDataTableStructure(DataTable dt)
            {
                if (dt == null) return false;

                string[] requiredColumns = { "DCLK", "R", "M", "N", "O","DIV" };
                return requiredColumns.All(column => dt.Columns.Contains(column));
            }
            private static bool ValidatePMODIVData(DclkrmnodivStruct pmnr)
            {
                if (pmnr.R <= 0)
                    return false;
                if(ChipCommon.ConstValue.NowSelectChipCommon is Chip_MBS7253)
                {
                    if (pmnr.O != 2)
                        return false;
                }
                else
                {
                    if (pmnr.O == 0)
                        return false;
                }
                if (pmnr.M == 0)
                    return false;
                if (pmnr.N == 0)
                    return false;
                if (pmnr.DIV == 0)
                    return false;
                return true;
            }

            private static object GetCellValue(DataRow row, string columnName)
            {
                if (row.IsNull(columnName))
                    return null;

                return row[columnName];
            }
        }
    }
}
