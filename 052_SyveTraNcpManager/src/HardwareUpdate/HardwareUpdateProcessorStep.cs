/*
 * Runs a receiving-card program update on the caller's thread, from start to a single closing
 * report. StartUpdateStep creates one ScannerInfo, passes it through Update, and sends Update's
 * return value as the last callback. Every early return and every success therefore ends with one
 * final report, after any TurnToStartUpdate, Going and DeviceReloadingApp reports sent along the
 * way. The card's position reaches the write loop through that shared ScannerInfo, which the
 * SelectDeviceAddrEvent handler fills in.
 */
using System;
using System.IO;
using System.Linq;
using Nova.Equipment.Protocol.TGProtocol;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.Message.Server;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>
    /// Updates the programs of a receiving card from a program package: checks the link and the
    /// package, asks SelectDeviceAddrEvent which card to update, writes each program (MCU, FPGA)
    /// where the card keeps it, package by package, then has the card load them again. Every step
    /// is reported to the callback; the last report is Complete or the failure that ended it.
    /// </summary>
    public class HardwareUpdateProcessorStep
    {
        /// <summary>Bytes written by one request.</summary>
        private const int PackageSize = 1024;

        /// <summary>
        /// Update reads the card's SenderAddr, PortAddr and ScanBoardAddr from the ScannerInfo it
        /// put into the args. A handler must therefore set those fields on that object; assigning a
        /// new object to args.ScannerInfo is not seen. With no subscriber, the update ends with
        /// CreateStepError.
        /// </summary>
        public event SelectDeviceAddrEventHandler SelectDeviceAddrEvent;

        /// <summary>Runs the whole update on the calling thread.</summary>
        public void StartUpdateStep(HWUpdateProcessorParam param, HardwareUpdateCompeletCallBack callBack)
        {
            // At this point only PortName is set; the event handler fills in the card's position
            // later.
            var address = new ScannerInfo { PortName = param.PortName };
            StepResultType end = Update(param, address, callBack);
            // This is the only report carrying a final result, whichever return ended Update.
            callBack(new StepResultBase { StepResultType = end, DeviceTypes = DeviceTypes.Receiver, DeviceAddr = address });
        }

        private StepResultType Update(HWUpdateProcessorParam param, ScannerInfo address, HardwareUpdateCompeletCallBack callBack)
        {
            if (param.ServerProxy == null)
            {
                return StepResultType.ServerExit;
            }
            EquipmentInfo equipment;
            // The port must be a key of the service's EquipmentTable; an empty port name fails
            // before any lookup.
            if (string.IsNullOrEmpty(param.PortName) || !param.ServerProxy.EquipmentTable.TryGetValue(param.PortName, out equipment))
            {
                return StepResultType.PortConfilError;
            }
            if (equipment.EquipTypeCount <= 0)
            {
                return StepResultType.HaveNoneEquipment;
            }
            if (!File.Exists(param.PackPath))
            {
                return StepResultType.NoFile;
            }
            // Unpacking first deletes the shared temporary folder, so any package unpacked earlier
            // is gone from then on.
            string configPath = HardwareFileHandle.GetHardwareConfigFilePath(param.PackPath);
            if (configPath == null)
            {
                return StepResultType.DeCalpackError;
            }
            var package = new DataPackage();
            if (!HardwareFileHandle.ParamDeSerializedXmlFromFile(configPath, ref package))
            {
                return StepResultType.ParseFileError;
            }
            // Only files labelled MCU or FPGA are kept, in configuration order. UnSendFileList is
            // matched on the exact file name.
            var programs = package.FileConfigInfoList
                .Where(f => ProgramAddress(f.FileLabel) != 0 && (param.UnSendFileList == null || !param.UnSendFileList.Contains(f.FileName)))
                .ToList();
            // The result is also NoFile when the package has programs but UnSendFileList excludes
            // all of them.
            if (programs.Count == 0)
            {
                return StepResultType.NoFile;
            }
            var args = new SelectIndexEventArgs { ScannerInfo = address, DeviceTypes = DeviceTypes.Receiver };
            if (SelectDeviceAddrEvent == null || !SelectDeviceAddrEvent(this, args))
            {
                return StepResultType.CreateStepError;
            }
            // The position is built after the event so that it uses the addresses the handler set.
            var card = new ScanBoardPosition { SenderIndex = address.SenderAddr, PortIndex = address.PortAddr, ScanBdIndex = address.ScanBoardAddr };
            callBack(new StepResultBase { StepResultType = StepResultType.TurnToStartUpdate, DeviceTypes = DeviceTypes.Receiver, DeviceAddr = address });
            for (int i = 0; i < programs.Count; i++)
            {
                string filePath = Path.Combine(Path.GetDirectoryName(configPath), programs[i].FileName);
                if (!File.Exists(filePath))
                {
                    return StepResultType.NoFile;
                }
                byte[] program = File.ReadAllBytes(filePath);
                uint programAddr = ProgramAddress(programs[i].FileLabel);
                // For example, a 2500-byte program goes in requests of 1024, 1024 and 452 bytes at
                // offsets 0, 1024 and 2048, reporting 40.96, 81.92 and 100 percent. An empty file
                // sends nothing and reports nothing.
                for (int offset = 0; offset < program.Length; offset += PackageSize)
                {
                    byte[] data = new byte[Math.Min(PackageSize, program.Length - offset)];
                    Array.Copy(program, offset, data, 0, data.Length);
                    // The first failed request ends the update with Fail, and the chunks already
                    // written stay on the card.
                    if (!CommonMarsTransportOperate.CommonSendCommand(param.ServerProxy, param.PortName, DeviceTypes.Receiver, card,
                        (int)(programAddr + offset), "UpdateProgram_" + programs[i].FileLabel, data))
                    {
                        return StepResultType.Fail;
                    }
                    callBack(new FileSendStepResult
                    {
                        StepResultType = StepResultType.Going,
                        DeviceTypes = DeviceTypes.Receiver,
                        DeviceAddr = address,
                        SentPercent = (offset + data.Length) * 100.0 / program.Length,
                        CurrntFileIndex = i + 1,
                        FileCount = programs.Count
                    });
                }
            }
            callBack(new StepResultBase { StepResultType = StepResultType.DeviceReloadingApp, DeviceTypes = DeviceTypes.Receiver, DeviceAddr = address });
            // The reload command goes only after every selected program has been written in full.
            if (!CommonMarsTransportOperate.CommonSendCommand(param.ServerProxy, param.PortName, DeviceTypes.Receiver, card,
                (int)AddressMapping.Scanner_ReloadAddr, "ReloadApp", new byte[] { 0x01 }))
            {
                return StepResultType.Fail;
            }
            return StepResultType.Complete;
        }

        /// <summary>Where the receiving card keeps the program of a label; 0 for a file that is not a program.</summary>
        private static uint ProgramAddress(string fileLabel)
        {
            // Labels are matched exactly, so "mcu" or "Fpga" count as non-programs and are
            // filtered out.
            switch (fileLabel)
            {
                case "MCU":
                    return AddressMapping.Scanner_McuProgramAddr;
                case "FPGA":
                    return AddressMapping.Scanner_FPGAProgramAddr;
                default:
                    return 0;
            }
        }
    }
}
