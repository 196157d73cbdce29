/*
 * Declares deriving a receiving card's parameters from a target frame-rate preset; the card is
 * passed by ref, and a bool reports the outcome.
 */
using ChipCommon.Model;
using Nova.DMLayer.Object.ScanBoard;

namespace ChipCommon.Interfaces
{
    public interface IFrequencyParamDerive
    {
        /// <summary>
        /// 帧频预设参数推导
        /// </summary>
        /// <param name="targetFre">目标帧频预设参数</param>
        /// <param name="reciverCard">目标接收卡对象</param>
        /// <returns></returns>
        bool FrequencyParamDerive(AddFrequencyModel targetFre, ref ReceiverCard reciverCard);
    }
}
