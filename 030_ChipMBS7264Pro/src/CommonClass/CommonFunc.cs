/*
 * Writes default values into a receiver card's chip register groups and supplies a fixed table of
 * PWM settings. GetDefaultRegister checks the module driver type held by the shared
 * CommonConstValue singleton. It then calls SetRegDefaultValue for register groups 0 through 21,
 * giving each group its own red, green and blue value. SetRegDefaultValue updates the three color
 * fields of one group in place through UIntOperation.SetBitsValue. GetPwm does not touch the
 * registers and builds a new list on each call.
 */
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Collections.Generic;

namespace Chip_MBS7264_Pro.CommonClass
{
  public class CommonFunc
  {
    /// <summary>
    /// Shared instance; the class holds no fields, so this instance behaves the same as any newly
    /// created one.
    /// </summary>
    public static readonly CommonFunc Instance = new CommonFunc();

    public void GetDefaultRegister(ReceiverCardConstData receiverConstData)
    {
      // The driver type is read from the global receiver card's const data, not from the argument.
      // Nothing is written when that type equals the enum's zero value, and this check runs before
      // the null check on the argument.
      if ((ModuleDriverType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro == default(ModuleDriverType))
      return;
      if (receiverConstData == null)
        return;

      ////此为预驱动16灰设置 pwm与灰度关联 考虑到模组大小写兼容
      SetRegDefaultValue(receiverConstData, 0, 0xEAB, 0xEAB, 0xEAB);             /* 3755   */
      SetRegDefaultValue(receiverConstData, 1, 0x9849, 0x9849, 0x9849);          /* 38985    */
      SetRegDefaultValue(receiverConstData, 2, 0x848, 0x848, 0x848);             /* 2120     */
      SetRegDefaultValue(receiverConstData, 3, 0x800, 0x800, 0x800);             /* 2048     */
      SetRegDefaultValue(receiverConstData, 4, 0x32D5, 0x32D5, 0x32D5);          /* 13013    */
      SetRegDefaultValue(receiverConstData, 5, 0x1300, 0x1300, 0x1300);             /* 4864     */
      SetRegDefaultValue(receiverConstData, 6, 0xC400, 0xC400, 0xC400);          /* 50176     */
      SetRegDefaultValue(receiverConstData, 7, 0x8000, 0x8000, 0x8000);          /* 32768      */

      SetRegDefaultValue(receiverConstData, 8, 0x1, 0x1, 0x1);          /* 1      */
      // The colors differ here (red 0xFEFF, green 0xF77D, blue 0xE6BC), so the trailing 65279
      // describes red alone.
      SetRegDefaultValue(receiverConstData, 9, 0xFEFF, 0xF77D, 0xE6BC);          /* 65279      */
      SetRegDefaultValue(receiverConstData, 10, 0xBFFF, 0xBFFF, 0xBFFF);          /* 49151      */
      SetRegDefaultValue(receiverConstData, 11, 0xF, 0x1805, 0x1800);          /* 15      */
      SetRegDefaultValue(receiverConstData, 12, 0x50, 0x1C, 0xC);          /* 80      */
      SetRegDefaultValue(receiverConstData, 13, 0x400, 0x400, 0x800);          /* 1024      */
      SetRegDefaultValue(receiverConstData, 14, 0x1C0, 0x100, 0x40);          /* 448   */
      SetRegDefaultValue(receiverConstData, 15, 0x8000, 0x8000, 0x8000);         /* 32768  */


      SetRegDefaultValue(receiverConstData, 16, 0x6, 0x6, 0x9);          /* 6      */
      SetRegDefaultValue(receiverConstData, 17, 0x6800, 0x6800, 0x6800);          /* 26624      */
      // Groups 18 to 21 get a nonzero value only for red; green and blue are set to zero.
      SetRegDefaultValue(receiverConstData, 18, 0x1100, 0x0, 0x0);          /* 4352      */
      SetRegDefaultValue(receiverConstData, 19, 0x1111, 0x0, 0x0);          /* 4369  */
      SetRegDefaultValue(receiverConstData, 20, 0x2111, 0x0, 0x0);          /* 8465  */
      SetRegDefaultValue(receiverConstData, 21, 0x1111, 0x0, 0x0);          /* 4369  */
    }

    public List<Tuple<int, int, int>> GetPwm()
    {
      // Each tuple holds a row number and two values. Within a row the second value doubles while
      // the third halves, so their product stays fixed: 0x10 × 0x200 = 0x2000 for row 13, and 0x10
      // × 0x400 = 0x4000 for row 14.
      var pwmRedLum16 = new Tuple<int, int, int>(13, 0x10, 0x200); //Row13 Red 0x10 0x200
      var pwmRedLum32 = new Tuple<int, int, int>(13, 0x20, 0x100); //Row13 Red  0x20 0x100
      var pwmRedLum64 = new Tuple<int, int, int>(13, 0x40, 0x80); //Row13 Red 0x40 0x80
      var pwmRedLum128 = new Tuple<int, int, int>(13, 0x80, 0x40); //Row13 Red 0x80 0x40

      var pwmGreenLum16 = new Tuple<int, int, int>(14, 0x10, 0x400); //Row14 Green 0x10 0x400
      var pwmGreenLum32 = new Tuple<int, int, int>(14, 0x20, 0x200); //Row14 Green  0x20 0x200
      var pwmGreenLum64 = new Tuple<int, int, int>(14, 0x40, 0x100); //Row14 Green 0x40 0x100
      var pwmGreenLum128 = new Tuple<int, int, int>(14, 0x80, 0x80); //Row14 Green 0x80 0x80

      var pwmBlueLum16 = new Tuple<int, int, int>(15, 0x10, 0x800); //Row15 Blue 0x10 0x800
      var pwmBlueLum32 = new Tuple<int, int, int>(15, 0x20, 0x400); //Row15 Blue  0x20 0x400
      var pwmBlueLum64 = new Tuple<int, int, int>(15, 0x40, 0x200); //Row15 Blue 0x40 0x200
      var pwmBlueLum128 = new Tuple<int, int, int>(15, 0x80, 0x100); //Row15 Blue 0x80 0x100

      var pwmOceanCyanLum16 = new Tuple<int, int, int>(16, 0x10, 0x1000); //Row16 OceanCyan 0x10 0x1000
      var pwmOceanCyanLum32 = new Tuple<int, int, int>(16, 0x20, 0x800); //Row16 OceanCyan  0x20 0x800
      var pwmOceanCyanLum64 = new Tuple<int, int, int>(16, 0x40, 0x400); //Row16 OceanCyan 0x40 0x400
      var pwmOceanCyanLum128 = new Tuple<int, int, int>(16, 0x80, 0x200); //Row16 OceanCyan 0x80 0x200

      // Entries run from row 13 to row 16, and within each row the second value rises 0x10, 0x20,
      // 0x40, 0x80, giving 16 entries in total.
      List<Tuple<int, int, int>> pwm = new List<Tuple<int, int, int>>() { pwmRedLum16, pwmRedLum32, pwmRedLum64, pwmRedLum128, pwmGreenLum16, pwmGreenLum32, pwmGreenLum64, pwmGreenLum128, pwmBlueLum16, pwmBlueLum32, pwmBlueLum64, pwmBlueLum128, pwmOceanCyanLum16, pwmOceanCyanLum32, pwmOceanCyanLum64, pwmOceanCyanLum128 };
      return pwm;
    }

    /// <summary>
    /// No bounds check is made on index here. Each color field is passed to SetBitsValue with 15
    /// and 0, matching the 16-bit width of the ushort argument, and the result replaces the stored
    /// field.
    /// </summary>
    private void SetRegDefaultValue(ReceiverCardConstData constData, int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue)
    {
      constData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[index].Red, 15, 0, redRegValue);
      constData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[index].Green, 15, 0, greenRegValue);
      constData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[index].Blue, 15, 0, blueRegValue);
    }
  }
}
