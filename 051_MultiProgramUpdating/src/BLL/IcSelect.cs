/*
 * Removes entries from a caller's list of chip sources in place. RemoveChipWithoutDll builds the
 * set of chip types that ChipDataMaker reports with a type below Unknown. It then drops every
 * one-byte chip type outside that set. ChangeChipListWithConfig drops every entry whose type is
 * not a key in the used-chips dictionary from ChipConfigHelper.
 */
using SyveTra.GigabitSystem;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Common.Chip;
using SyveTra.GigabitSystem.ChipMaker;
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTra.GigabitSystem.ChipDataClass.ChipCommonData;

namespace MultiProgramUpdating.BLL
{
    public class IcSelect
    {
        public void RemoveChipWithoutDll(List<ChipSource> chipList)
        {
            List<ChipType> allChips = new List<ChipType>();
            List<ChipType> chips = new List<ChipType>();
            foreach (ChipSource chip in chipList)
            {
                allChips.Add(chip.ChipType);
            }
            // Only types ordered below ChipType.Unknown count as available, so Unknown and
            // anything after it never protect a one-byte chip from removal.
            foreach (ChipInfoBase chipInfo in ChipDataMaker.GetChipInfoBaseList())
            {
                if (chipInfo.ChipType < ChipType.Unknown)
                {
                    chips.Add(chipInfo.ChipType);
                }
            }
            List<ChipType> oneByteChip = ChipDataMaker.GetOneByteChips();
            List<ChipType> temp = new List<ChipType>();
            foreach (ChipType chip in oneByteChip)
            {
                if (!chips.Contains(chip))
                    temp.Add(chip);
            }
            foreach (ChipType item in temp)
            {
                // Find returns the first entry of that type and Remove deletes just that one, so a
                // second entry of the same type stays in the list.
                chipList.Remove(chipList.Find(r => r.ChipType == item));
            }
        }

        public void ChangeChipListWithConfig(List<ChipSource> list)
        {
            Dictionary<int, string> usedChips = ChipConfigHelper.GetChipsUsed(false);
            List<ChipType> allChips = new List<ChipType>();
            foreach (ChipSource chip in list)
            {
                allChips.Add(chip.ChipType);
            }
            // A null or empty configuration leaves the list untouched, rather than removing
            // everything.
            if (usedChips != null && usedChips.Count > 0)
            {
                List<ChipType> rightType = new List<ChipType>();
                foreach (ChipType chipType in allChips)
                {
                    // Dictionary keys are the enum's integer values, so a chip whose (int)ChipType
                    // is 5 survives only if key 5 is present.
                    if (!usedChips.ContainsKey((int)chipType))
                    {
                        rightType.Add(chipType);
                    }
                }
                rightType.ForEach(l => list.Remove(list.Find(r => r.ChipType == l)));
            }
        }
    }
}
