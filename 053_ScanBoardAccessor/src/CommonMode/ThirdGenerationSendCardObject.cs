/*
 * Holds one sending card's settings (field rate, two IDs, SN and the Serdes and 3D flags) and
 * copies them field by field into other instances; Clone builds a new object and fills it through
 * CopyTo.
 */
using Nova.SampleFrameWork.Common;

namespace ScanBoardAccessor.CommonMode
{
    public class ThirdGenerationSendCardObject : Nova.SampleFrameWork.Common.IDeepCopyReferenceType<ThirdGenerationSendCardObject>, Nova.SampleFrameWork.Common.IDeepCloneable<ThirdGenerationSendCardObject>
    {
        public float FieldRate { get; set; }
        public int CompanyID { get; set; }
        public int ModalID { get; set; }
        public string SN { get; set; }
        public bool IsSerdes { get; set; }
        public bool Is3DEnable { get; set; }

        /// <summary>
        /// Defaults are a field rate of 60 with both flags off; CompanyID and ModalID start at 0
        /// and SN at null.
        /// </summary>
        public ThirdGenerationSendCardObject()
        {
            FieldRate = 60;
            IsSerdes = false;
            Is3DEnable = false;
        }

        #region Clone()

        /// <summary>
        /// temp is never null here, so CopyTo returns true and the null branch is not reached.
        /// </summary>
        public ThirdGenerationSendCardObject Clone()
        {
            var temp = new ThirdGenerationSendCardObject();

            if (!CopyTo(temp))
            {
                return null;
            }

            return temp;
        }

        #endregion

        #region CopyTo(ThirdGenerationSendCardObject obj)

        /// <summary>
        /// Returns false and changes nothing when obj is null; otherwise overwrites all six
        /// properties of obj and returns true.
        /// </summary>
        public bool CopyTo(ThirdGenerationSendCardObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            else
            {
                var temp = obj;
                temp.CompanyID = CompanyID;
                temp.FieldRate = FieldRate;
                temp.ModalID = ModalID;
                temp.SN = SN;
                temp.IsSerdes = IsSerdes;
                temp.Is3DEnable = Is3DEnable;
                return true;
            }
        }

        #endregion
    }
}
