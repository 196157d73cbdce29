/*
 * Holds three chip settings for the DP32129ND plugin (blank voltage, elimination mode and coupling
 * enhance mode) as bindable item lists, each with a selected item. It turns them into one packed
 * byte for the scan board and into a decode RAM table. InitParam builds the lists, and each setter
 * snaps its value to the list item with the same key, then calls UpdateCabaplity; once all three
 * are set, that rebuilds ramTable. GetPackages and GetDecodeRamTable write their results into the
 * shared receiver card, and AnalysisChipRelatedData reads byte 398 of a board read back into the
 * three selections. A language switch rebuilds the two mode lists and keeps the selections by key.
 */
namespace DecodeChip_DP32129ND
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Common.Params;
    using ChipCommon.Attributes;
    using ChipCommon.Enums;
    using ChipCommon.Interfaces;
    using ChipCommon.Model;
    using Nova.DMLayer.Common.Data;
    using Nova.DMLayer.Object;
    using Nova.DMLayer.Object.Cabinet;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.PDLayer.Plugins.ChipCommon;
    using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
    using Nova.SILayer.HardwareWrapper;
    using LangStrResource;
    using System;
    using System.Runtime.InteropServices;

    [ChipPlugin("DP32129ND", "1", false, "1.0.0", "")]
    public class DP32129ND : CodeChipAbstract, ICommunication2, IConvertChipReadDataFromScanBoard, IDecodeCbbInterface
    {

        /// <summary>
        /// Starting table text, used by GetDecodeRamTable until UpdateCabaplity runs with all three
        /// selections set and replaces it.
        /// </summary>
        string ramTable = "02020202020202020202020208";
        /// <summary>
        /// The shared receiver card instance, the one in use when it is read. GetPackages and
        /// GetDecodeRamTable write their results into its ConstData.
        /// </summary>
        ReceiverCard receiver => CommonConstValue.Instance.ReceiverCardInstance;


        /// <summary>
        /// On Init it builds all three lists. On SwitchPDName it rebuilds only the elimination and
        /// coupling lists and restores their selections by key. For every state it also
        /// resubscribes the language handler.
        /// </summary>
        public override void InitParam(TransferState transferState)
        {
            if (transferState == TransferState.Init)
            {
                InitItemSource();
            }
            else if (transferState == TransferState.SwitchPDName)
            {
                KeyAndValue elimiantion = EliminationMode;
                KeyAndValue couplingEnhance = CouplingEnhanceMode;
                InitEliminationMode();
                // If a saved key is not in the new list, Find returns null and the setter ignores
                // it, so the property keeps its old item object.
                if (elimiantion != null && couplingEnhanceMode != null)
                {
                    EliminationMode = EliminationMode_ItemSourse.ToList().Find(item => item.Key == elimiantion.Key);
                    CouplingEnhanceMode = CouplingEnhanceMode_ItemSourse.ToList().Find(item => item.Key == couplingEnhance.Key);
                }
                else
                {
                    // With no earlier selection, both modes fall back to the first item, key 0.
                    EliminationMode = EliminationMode_ItemSourse[0];
                    CouplingEnhanceMode = CouplingEnhanceMode_ItemSourse[0];
                }
            }
            // Removing the handler before adding it keeps a single subscription, however often
            // InitParam runs.
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            ConstValue.SwitchLanguage += UpdateSwitchLanguage;
        }


        private ObservableCollection<KeyAndValue> blankVoltage_ItemSourse;
        public ObservableCollection<KeyAndValue> BlankVoltage_ItemSourse 
        {
            get => blankVoltage_ItemSourse;
            set
            {
                blankVoltage_ItemSourse = value;
                RaisePropertyChanged(nameof(BlankVoltage_ItemSourse));
            }
        }

        private KeyAndValue blankVoltage;
        public KeyAndValue BlankVoltage
        {
            get => blankVoltage;
            set
            {
                // Null input, or a list that is not built yet, leaves the selection unchanged. A
                // key that is not in the list makes FirstOrDefault store null, and UpdateCabaplity
                // then skips the table rebuild.
                if (value == null||blankVoltage_ItemSourse ==null)
                    return;

                blankVoltage = BlankVoltage_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                UpdateCabaplity();
                RaisePropertyChanged(nameof(BlankVoltage));
            }
        }


        private ObservableCollection<KeyAndValue> eliminationMode_ItemSourse;
        public ObservableCollection<KeyAndValue> EliminationMode_ItemSourse
        {
            get => eliminationMode_ItemSourse;
            set
            {
                eliminationMode_ItemSourse = value;
                RaisePropertyChanged(nameof(EliminationMode_ItemSourse));
            }
        }

        private KeyAndValue eliminationMode;
        public KeyAndValue EliminationMode
        {
            get => eliminationMode;
            set
            {
                // Same rule as BlankVoltage: the stored item is always the list's own instance, or
                // null when the key is not found.
                if (value == null || eliminationMode_ItemSourse == null)
                    return;

                eliminationMode = EliminationMode_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                UpdateCabaplity();
                RaisePropertyChanged(nameof(EliminationMode));
            }
        }

        private ObservableCollection<KeyAndValue> couplingEnhanceMode_ItemSourse;
        public ObservableCollection<KeyAndValue> CouplingEnhanceMode_ItemSourse
        {
            get => couplingEnhanceMode_ItemSourse;
            set
            {
                couplingEnhanceMode_ItemSourse = value;
                RaisePropertyChanged(nameof(CouplingEnhanceMode_ItemSourse));
            }
        }

        private KeyAndValue couplingEnhanceMode;
        public KeyAndValue CouplingEnhanceMode
        {
            get => couplingEnhanceMode;
            set
            {
                // Same key lookup as the other two setters, so a KeyAndValue from an old list is
                // swapped for the matching one in the current list.
                if (value == null || CouplingEnhanceMode_ItemSourse == null)
                    return;

                couplingEnhanceMode = CouplingEnhanceMode_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                UpdateCabaplity();
                RaisePropertyChanged(nameof(CouplingEnhanceMode));
            }
        }
        

        /// <summary>
        /// PD码表生成
        /// </summary>
        private void UpdateCabaplity()
        {
            // The rebuild runs only when all three selections are non-null. Until then ramTable
            // keeps its last value.
            if (BlankVoltage != null && EliminationMode != null && CouplingEnhanceMode != null)
            {
                int elimiantion = EliminationMode.Key; //0 1
                int temp = BlankVoltage.Key;
                int couplingEnhance = CouplingEnhanceMode.Key;
                // Base byte sequence given to DecodeScanboardData. The tuples below tie one bit of
                // each selection to the entries 16 to 23.
                var ic52Value = new byte[] { 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x02, 0x00, 0x08 };

                // Entries 16–17 take the coupling key as is, 18–19 take bit 0 of the elimination
                // key, 20–21 take bit 1 and 22–23 take bit 0 of the blank voltage key. For
                // example, blank voltage key 2 (3.25V) gives 1,1,0,0.
                List<Tuple<int, int, int>> readBitArray = new List<Tuple<int, int, int>>()
                {
                    new Tuple<int,int,int>(16, 0, couplingEnhance),
                    new Tuple<int,int,int>(17, 0, couplingEnhance), //耦合增强
                    new Tuple<int, int, int>(18, 0, elimiantion&0x01),
                    new Tuple<int, int, int>(19, 0, elimiantion&0x01),
                    new Tuple<int, int, int>(20, 0, (temp & 0x2)>>1),
                    new Tuple<int, int, int>(21, 0, (temp & 0x2)>>1),
                    new Tuple<int, int, int>(22, 0, temp &0x01),
                    new Tuple<int, int, int>(23, 0, temp &0x01),
                };
                ramTable = DecodeScanboardData(ic52Value, readBitArray);
            }
        }

        public List<TSource> GetPackages<TSource>()
        {
            // This returns null, not an empty list, while any selection is missing.
            if (BlankVoltage == null || EliminationMode == null || CouplingEnhanceMode == null)
                return null;
            // Byte layout: bit 3 is coupling, bit 2 is elimination and bits 1–0 are blank voltage.
            // For example, coupling 1, elimination 0 and voltage 3 give 0x08|0x00|0x03 = 0x0B.
            byte flag1 = (byte)(((CouplingEnhanceMode?.Key ?? 0) & 0x1) << 3);
            byte flag2 = (byte)(((EliminationMode?.Key ?? 0) & 0x1) << 2);
            byte flag3 = (byte)((BlankVoltage?.Key ?? 0) & 0x3);
            byte com = (byte)(flag1 | flag2 | flag3);
            // Side effect: the packed byte is also stored on the shared receiver card, even when
            // TSource matches neither branch.
            receiver.ConstData.DecodeParam.CbbPublcDecodeParam = (uint)com;
            List<TSource> list = new List<TSource>();
            // Only PackageRequest and PDLayer.Bin.Block produce a package. Any other TSource gets
            // an empty list.
            if (typeof(TSource) == typeof(PackageRequest))
            {
                list.Add((TSource)(object)GetPackage(new PackageRequest()
                {
                    TagAddr = 0xA0,
                    DataFour = new byte[] { com },
                    Offset = 398,
                    SleepTime = 0,
                }));
            }
            else if (typeof(TSource) == typeof(PDLayer.Bin.Block))
            {
                // The low part of this address, 0x18E, equals 398, the same byte offset as the
                // PackageRequest branch above.
                list.Add((TSource)(object)GetPackage(SendPackage.GetBlock(new byte[] { com }, 0x0200018E)));
            }
            return list;
        }

        public void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // A read shorter than 512 bytes, or a missing read, changes nothing.
            if (readScanBoardParam == null || readScanBoardParam.Address200Data == null || readScanBoardParam.Address200Data.Length < 512)
                return;
            byte [] data = readScanBoardParam.Address200Data;
            // Reverses the GetPackages layout from byte 398: bit 2 selects elimination and bit 3
            // selects coupling. If a list is not built yet, the lookup gives null and the setter
            // ignores it.
            EliminationMode = EliminationMode_ItemSourse?.FirstOrDefault(x=>x.Key==((data[398]>>2)&0x01));
            CouplingEnhanceMode = CouplingEnhanceMode_ItemSourse?.FirstOrDefault(x => x.Key == ((data[398] >> 3)&0x01));
            byte temp = data[398].GetBitsValue(1, 0);
            // The value read is matched against blank voltage keys 0–3. A value outside them
            // clears the selection through the setter.
            BlankVoltage = BlankVoltage_ItemSourse?.FirstOrDefault(x => x.Key == temp);
        }



        /// <summary>
        /// FPGA码表 smart为true 表示正常发送
        /// </summary>
        /// <param name="ramtable"></param>
        /// <param name="issmart"></param>
        public byte[] GetDecodeRamTable([Optional]byte[] ramtable, [Optional] bool issmart)
        {
            // When issmart is false, the receiver's decode parameters are used as they stand and
            // are not refreshed first.
            if (issmart)
            {
                InitDecodeParam();
                UpdateDecodeRamTable(receiver.ConstData.DecodeParamCBB.BlankTime, receiver.ConstData.DecodeParamCBB.RowChangPointEndLabCbb, receiver.ConstData.DecodeParamCBB.RowCtrlEnd);
            }


            receiver.ConstData.DecodeParamCBB.TimingConfigMode = 1; //因为每个IC解码不一样，所以不能放在基类 --- 这个参数是用来区分IC类型从0-0xFFFF
            List<Tuple<int, int, int>> replaceList = new List<Tuple<int, int, int>>();
            replaceList.Add(new Tuple<int, int, int>(0, 0, 20));
            // The table is built from ramTable, so it reflects the selections at the last
            // UpdateCabaplity run.
            var decoderChar = ProcessArray(ramTable.ToCharArray(), replaceList);

            // Table C is stored as its own array, separate from decoderChar, which is merged
            // below.
            receiver.ConstData.DecodeParamCBB.DecodeRamTableC = (char[])decoderChar.Clone();

            // Table C's length, rounded up to even: a length of 25 gives 26, and 26 stays 26.
            receiver.ConstData.DecodeParamCBB.ScanSwitchBaseAddr = (uint)(decoderChar.Length % 2 == 0 ? decoderChar.Length : decoderChar.Length + 1);
            var replaceAlength = receiver.ConstData.DecodeParamCBB.DecodeRamTableA == null ? 0 : receiver.ConstData.DecodeParamCBB.DecodeRamTableA.Length;
            // Adds table A's length (0 when A is null) before rounding up. For example, C 26 plus
            // A 7 is 33, which gives 34.
            receiver.ConstData.DecodeParamCBB.FirstScanSwitchBaseAddr = (uint)((decoderChar.Length + replaceAlength) % 2 == 0 ? decoderChar.Length + replaceAlength : decoderChar.Length + replaceAlength + 1);

            // An empty or null buffer comes back unchanged, but the receiver fields above have
            // already been written.
            if (ramtable == null || ramtable.Length == 0)
                return ramtable;
            else
                CopyArrayMerge(decoderChar, receiver.ConstData.DecodeParamCBB.DecodeRamTableA, receiver.ConstData.DecodeParamCBB.DecodeRamTableB, ref ramtable);
            return ramtable;
        }



        /// <summary>
        /// The blank voltage items get keys 0–3, shown as 2.75V, 3.00V, 3.25V and 3.50V in steps of
        /// 0.25V.
        /// </summary>
        private void InitItemSource()
        {
            List<KeyAndValue> list = new List<KeyAndValue>();
            for (int i = 0; i < 4; i++)
            {

                KeyAndValue item = new KeyAndValue();
                string tempStr = (2.75f + i * 0.25f).ToString("f2") + "V";
                item.Key = i;
                item.Value = i;
                item.DispalyName = tempStr;
                list.Add(item);
            }
            BlankVoltage_ItemSourse = new ObservableCollection<KeyAndValue>(list);
            // At this point the mode selections are still null, so UpdateCabaplity skips. The
            // table is built only when CouplingEnhanceMode is set last.
            BlankVoltage = BlankVoltage_ItemSourse[0];

            InitEliminationMode();
            //消隐模式默认为正常模式
            EliminationMode = EliminationMode_ItemSourse[0];
            CouplingEnhanceMode = CouplingEnhanceMode_ItemSourse[0];
        }

        /// <summary>
        /// The two lists hold the same keys, 0 and 1, but separate instances, so each property
        /// looks up its own list.
        /// </summary>
        private void InitEliminationMode()
        {
            List<KeyAndValue> list = new List<KeyAndValue>
            {
                new KeyAndValue
                {
                    Key = 0,
                    Value = 0,
                    DispalyName = ModeBase.GetLangStrEx("正常模式", "chipF_NormalModeStr")
                },
                new KeyAndValue
                {
                    Key = 1,
                    Value = 1,
                    DispalyName = ModeBase.GetLangStrEx("增强模式", "chip_EnhancementMode")
                }
            };
            // Replacing the list does not change the selected item. Callers reselect by key
            // afterwards.
            EliminationMode_ItemSourse = new ObservableCollection<KeyAndValue>(list);


            var list2 = new List<KeyAndValue>
            {
                new KeyAndValue
                {
                    Key = 0,
                    Value = 0,
                    DispalyName = ModeBase.GetLangStrEx("正常模式", "chipF_NormalModeStr")
                },
                new KeyAndValue
                {
                    Key = 1,
                    Value = 1,
                    DispalyName = ModeBase.GetLangStrEx("增强模式", "chip_EnhancementMode")
                }
            };
            CouplingEnhanceMode_ItemSourse = new ObservableCollection<KeyAndValue>(list2);
        }

        /// <summary>
        /// Rebuilds both mode lists so the display names follow the current language, then
        /// reselects by the earlier keys.
        /// </summary>
        private void UpdateSwitchLanguage()
        {
            var t1 = EliminationMode;
            EliminationMode_ItemSourse = new ObservableCollection<KeyAndValue>{ new KeyAndValue
                {
                    Key = 0,
                    Value = 0,
                    DispalyName = ModeBase.GetLangStrEx("正常模式", "chipF_NormalModeStr")
                },
                new KeyAndValue
                {
                    Key = 1,
                    Value = 1,
                    DispalyName = ModeBase.GetLangStrEx("增强模式", "chip_EnhancementMode")
                }};
            // This assigns the matching item from the new list, so the selection and the list hold
            // the same instance again.
            EliminationMode = EliminationMode_ItemSourse.FirstOrDefault(x => x.Key == t1.Key);

            var t2 = CouplingEnhanceMode;
            CouplingEnhanceMode_ItemSourse = new ObservableCollection<KeyAndValue>{ new KeyAndValue
                {
                    Key = 0,
                    Value = 0,
                    DispalyName = ModeBase.GetLangStrEx("正常模式", "chipF_NormalModeStr")
                },
                new KeyAndValue
                {
                    Key = 1,
                    Value = 1,
                    DispalyName = ModeBase.GetLangStrEx("增强模式", "chip_EnhancementMode")
                }};
            CouplingEnhanceMode = CouplingEnhanceMode_ItemSourse.FirstOrDefault(x => x.Key == t2.Key);
        }
    }
} 
