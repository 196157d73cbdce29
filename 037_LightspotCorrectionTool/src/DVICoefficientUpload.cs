using System;
using System.Collections.Generic;
using System.Drawing;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.UI
{
    public enum CoefProcessingType
    {
        KillAndUpCoef,
        WriteCoef,
        CorDisplay,
    }

    public enum CoefOperationResult
    {
        OK,
        Failed,
    }

    public class CoefUploadProcessingEventArgs : EventArgs
    {
        public CoefProcessingType CoefProcessingType { get; set; }
    }

    public class CoefUploadPercentChangedEventArgs : EventArgs
    {
        public int Percent { get; set; }
    }

    public class CoefUploadCompletedEventArgs : EventArgs
    {
        public CoefOperationResult Result { get; set; }
    }

    public delegate void CoefUploadProcessingEventHandler(object sender, CoefUploadProcessingEventArgs e);

    public delegate void CoefUploadPercentChangedEventHandler(object sender, CoefUploadPercentChangedEventArgs e);

    public delegate void CoefUploadCompletedEventHandler(object sender, CoefUploadCompletedEventArgs e);

    /// <summary>
    /// Uploads correction coefficients live: each scan board of the screen inside the area gets
    /// its LEDs' coefficients (9 a LED, two bytes each, low byte first, row by row) in its
    /// coefficient memory, through the LCT server; the scan boards show them at once.
    /// </summary>
    public class DVICoefficientUpload
    {
        /// <summary>The scan board's coefficient memory.</summary>
        public const uint CoefficientAddr = 0x04000000;

        private readonly ILCTServerBaseProxy _proxy;
        private readonly string _portName;

        public DVICoefficientUpload(ILCTServerBaseProxy proxy, string portName)
        {
            _proxy = proxy;
            _portName = portName;
        }

        public event CoefUploadCompletedEventHandler CoefUploadCompleted;

        public event CoefUploadProcessingEventHandler CoefUploadProcessing;

        public event CoefUploadPercentChangedEventHandler CoefUploadPercentChanged;

        /// <summary>Whether the tool's display window is on the extended desktop screen.</summary>
        public bool IsUseExtendScreen { get; set; }

        /// <summary>
        /// Writes the coefficients of info to the scan boards of screen screenIndex that lie in its
        /// area (coefType: the display's coefficients), then raises CoefUploadCompleted: OK when
        /// every board took them.
        /// </summary>
        public void StartUpload(List<ILEDDisplayInfo> displays, int screenIndex, WriteCoefInfo info, CoefType coefType)
        {
            CoefUploadProcessing?.Invoke(this, new CoefUploadProcessingEventArgs { CoefProcessingType = CoefProcessingType.WriteCoef });
            List<ScanBoardRegionInfo> boards = displays[screenIndex].GetAreaScanBdList(info.Area);
            bool ok = boards.Count > 0;
            for (int i = 0; i < boards.Count && ok; i++)
            {
                ok = WriteBoard(boards[i], info);
                CoefUploadPercentChanged?.Invoke(this, new CoefUploadPercentChangedEventArgs { Percent = (i + 1) * 100 / boards.Count });
            }
            CoefUploadCompleted?.Invoke(this, new CoefUploadCompletedEventArgs { Result = ok ? CoefOperationResult.OK : CoefOperationResult.Failed });
        }

        private bool WriteBoard(ScanBoardRegionInfo board, WriteCoefInfo info)
        {
            Rectangle area = info.Area;
            if (!area.Contains(new Rectangle(board.X, board.Y, board.Width, board.Height)))
            {
                return false;
            }
            ushort[] coefs = new ushort[board.Width * board.Height * 9];
            for (int row = 0; row < board.Height; row++)
            {
                int from = ((board.Y + row - area.Y) * area.Width + board.X - area.X) * 9;
                Array.Copy(info.Coefs, from, coefs, row * board.Width * 9, board.Width * 9);
            }
            var position = new ScanBoardPosition { SenderIndex = board.SenderIndex, PortIndex = board.PortIndex, ScanBdIndex = board.ConnectIndex };
            return CommonMarsTransportOperate.CommonSendCommand(_proxy, _portName, DeviceTypes.Receiver, position, (int)CoefficientAddr,
                "UploadCoefs", Nova.Lct.Framework.Common.CommonHelper.UshortArrayToByteArray(coefs));
        }
    }
}
