/*
 * Answers authorization checks from the shared Authorizing settings in CommonConstValue; two of
 * the checks also weigh the size of the selected equipment list. Each check first tests its enable
 * flag, and a configured count of -1 means no limit on selected items.
 */
using FrameWork.GlobalCommon.CommonConst;
using Singleton;

namespace SI.ControllerMode.Equipment
{
    /// <summary>
    /// 设备授权
    /// </summary>
    public class EquipmentAuthorizingService : AbstractService<EquipmentAuthorizingService>
    {
        public int HadAuthorizeCount = -1;

        /// <summary>
        /// 授权检查,授权检查通过返回0
        /// </summary>
        /// <returns></returns>
        public int Authorizing()
        {
            // 是否是随机检查的客户
            if (CommonConstValue.Instance.Authorizing.LinkEnable == false)
            {
                // Passes only when LinkEnable is off; with it on, the method returns -1 every
                // time.
                return 0;
            }

            // 授权检查-授权检查不通过
            return -1;
        }


        /// <summary>
        /// 授权检查,授权检查通过返回true
        /// </summary>
        /// <returns></returns>

        public bool AuthorizingSendData()
        {
             // 根据不同客户指定
            if (CommonConstValue.Instance.Authorizing.SampleCheckEnable == false)
            {
                return false;
            }

            // Example: with SampleCheckNum 10, 12 selected items fail, while 8 fall through to the
            // manager's limit flag.
            if (CommonConstValue.Instance.Authorizing.SampleCheckNum == -1)
            {
                return true;
            }
            else
            {
                if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList!=null && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > CommonConstValue.Instance.Authorizing.SampleCheckNum)
                {
                    return false;
                }

                // SampleCheckEnable is already known to be true here, so the result equals
                // IsNotExceedLimitCount.
                return   CommonConstValue.Instance.Authorizing.SampleCheckEnable && NormalSingleton<SelectedEquipmentManager>.Instance.IsNotExceedLimitCount;
           }
        }

        /// <summary>
        /// 授权检查,授权检查通过返回true，未通过返回false
        /// </summary>
        /// <returns></returns>

        public bool AuthorizingSolid()
        {
             // 根据不同客户指定
            if (CommonConstValue.Instance.Authorizing.SampleSolidifyEnable == false)
            {
                return false;
            }

            if (CommonConstValue.Instance.Authorizing.SampleSolidifyNum == -1)
            {
                return  true;
            }
            else
            {
                // Unlike AuthorizingSendData, there is no further limit flag: a null list, or a
                // count at or below SampleSolidifyNum, passes.
                if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList!=null && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > CommonConstValue.Instance.Authorizing.SampleSolidifyNum)
                {
                    return false;
                }

                return   true;
            }
        }
    }
}
