using System.Collections.Generic;

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// A driver chip by its chip code, as the receiving card reports it, with its chip name
    /// ("Chip_XXX"), which names the chip's plug-in folder (through ChipNameHelper). The named chips
    /// below are those the program refers to by name and, from 0x011F, the installed driver-chip
    /// plug-ins (skipping 0x0127 and 0x012C, other chips' codes that 049 reads); their codes are
    /// this program's own numbering and match the chip list (Config\ChipConfig.xml). A code
    /// without a name converts to "Chip_" and its code.
    /// </summary>
    public class ModuleChipType
    {
        /// <summary>
        /// This must stay declared above the chip fields. Static initialisers run in text order,
        /// and each field's constructor writes here.
        /// </summary>
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        /// <summary>
        /// Each code must appear only once. A repeated code replaces the earlier name here without
        /// error.
        /// </summary>
        public static readonly ModuleChipType Chip_ICNX = new ModuleChipType(0x0100, "Chip_ICNX");
        public static readonly ModuleChipType Chip_ICN2038 = new ModuleChipType(0x0101, "Chip_ICN2038");
        public static readonly ModuleChipType Chip_ICND1069 = new ModuleChipType(0x0102, "Chip_ICND1069");
        public static readonly ModuleChipType Chip_ICND2076 = new ModuleChipType(0x0103, "Chip_ICND2076");
        public static readonly ModuleChipType Chip_ICND2165 = new ModuleChipType(0x0104, "Chip_ICND2165");
        public static readonly ModuleChipType Chip_CFD535A = new ModuleChipType(0x0105, "Chip_CFD535A");
        public static readonly ModuleChipType Chip_CFD555B = new ModuleChipType(0x0106, "Chip_CFD555B");
        public static readonly ModuleChipType Chip_MBI5754B = new ModuleChipType(0x0107, "Chip_MBI5754B");
        public static readonly ModuleChipType Chip_MBI5756 = new ModuleChipType(0x0108, "Chip_MBI5756");
        public static readonly ModuleChipType Chip_MBI5762A = new ModuleChipType(0x0109, "Chip_MBI5762A");
        public static readonly ModuleChipType Chip_MBI5850 = new ModuleChipType(0x010A, "Chip_MBI5850");
        public static readonly ModuleChipType Chip_MBI5864 = new ModuleChipType(0x010B, "Chip_MBI5864");
        public static readonly ModuleChipType Chip_MY9758 = new ModuleChipType(0x010C, "Chip_MY9758");
        public static readonly ModuleChipType Chip_MY9758A = new ModuleChipType(0x010D, "Chip_MY9758A");
        public static readonly ModuleChipType Chip_MY9862 = new ModuleChipType(0x010E, "Chip_MY9862");
        public static readonly ModuleChipType Chip_MY9868 = new ModuleChipType(0x010F, "Chip_MY9868");
        public static readonly ModuleChipType Chip_MY9868A = new ModuleChipType(0x0110, "Chip_MY9868A");
        public static readonly ModuleChipType Chip_NT27002S = new ModuleChipType(0x0111, "Chip_NT27002S");
        public static readonly ModuleChipType Chip_SM16207S = new ModuleChipType(0x0112, "Chip_SM16207S");
        public static readonly ModuleChipType Chip_SM16227 = new ModuleChipType(0x0113, "Chip_SM16227");
        public static readonly ModuleChipType Chip_SM16237 = new ModuleChipType(0x0114, "Chip_SM16237");
        public static readonly ModuleChipType Chip_SM16389SF = new ModuleChipType(0x0115, "Chip_SM16389SF");
        public static readonly ModuleChipType Chip_TBS3267A = new ModuleChipType(0x0116, "Chip_TBS3267A");
        public static readonly ModuleChipType Chip_TBS5268A = new ModuleChipType(0x0117, "Chip_TBS5268A");
        public static readonly ModuleChipType Chip_XM10480G = new ModuleChipType(0x0118, "Chip_XM10480G");
        public static readonly ModuleChipType Chip_XM10486G = new ModuleChipType(0x0119, "Chip_XM10486G");
        public static readonly ModuleChipType Chip_XM11202G = new ModuleChipType(0x011A, "Chip_XM11202G");
        /// <summary>
        /// These four names lack the "Chip_" prefix; ToString returns them as they stand.
        /// </summary>
        public static readonly ModuleChipType CFML1207NDPRO = new ModuleChipType(0x011B, "CFML1207NDPRO");
        public static readonly ModuleChipType XZ017B = new ModuleChipType(0x011C, "XZ017B");
        public static readonly ModuleChipType XZ017C = new ModuleChipType(0x011D, "XZ017C");
        public static readonly ModuleChipType XZ8040 = new ModuleChipType(0x011E, "XZ8040");
        public static readonly ModuleChipType Chip_C8485 = new ModuleChipType(0x011F, "Chip_C8485");
        public static readonly ModuleChipType Chip_CFD325E = new ModuleChipType(0x0120, "Chip_CFD325E");
        public static readonly ModuleChipType Chip_CFD455C_ND = new ModuleChipType(0x0121, "Chip_CFD455C_ND");
        public static readonly ModuleChipType Chip_CFD8385_ND = new ModuleChipType(0x0122, "Chip_CFD8385_ND");
        public static readonly ModuleChipType Chip_CFD977B = new ModuleChipType(0x0123, "Chip_CFD977B");
        public static readonly ModuleChipType Chip_DP3365S_CBB = new ModuleChipType(0x0124, "Chip_DP3365S_CBB");
        public static readonly ModuleChipType Chip_DP3366S_CBB = new ModuleChipType(0x0125, "Chip_DP3366S_CBB");
        public static readonly ModuleChipType Chip_DP3367S_CBB = new ModuleChipType(0x0126, "Chip_DP3367S_CBB");
        public static readonly ModuleChipType Chip_DP3368_CBB = new ModuleChipType(0x0128, "Chip_DP3368_CBB");
        public static readonly ModuleChipType Chip_DP3370S = new ModuleChipType(0x0129, "Chip_DP3370S");
        public static readonly ModuleChipType Chip_FM6565E_ND = new ModuleChipType(0x012A, "Chip_FM6565E_ND");
        public static readonly ModuleChipType Chip_ICND1065S_ND = new ModuleChipType(0x012B, "Chip_ICND1065S_ND");
        public static readonly ModuleChipType Chip_ICND2055 = new ModuleChipType(0x012D, "Chip_ICND2055");
        public static readonly ModuleChipType Chip_ICND2069S = new ModuleChipType(0x012E, "Chip_ICND2069S");
        public static readonly ModuleChipType Chip_ICND2153S_ND = new ModuleChipType(0x012F, "Chip_ICND2153S_ND");
        public static readonly ModuleChipType Chip_ICND2153U = new ModuleChipType(0x0130, "Chip_ICND2153U");
        public static readonly ModuleChipType Chip_ICND2163S = new ModuleChipType(0x0131, "Chip_ICND2163S");
        public static readonly ModuleChipType Chip_ICND3065_ND = new ModuleChipType(0x0132, "Chip_ICND3065_ND");
        public static readonly ModuleChipType Chip_ICND3069_ND = new ModuleChipType(0x0133, "Chip_ICND3069_ND");
        public static readonly ModuleChipType Chip_ICND3150S = new ModuleChipType(0x0134, "Chip_ICND3150S");
        public static readonly ModuleChipType Chip_MBI5251_ND = new ModuleChipType(0x0135, "Chip_MBI5251_ND");
        public static readonly ModuleChipType Chip_MBI5253NewB_ND = new ModuleChipType(0x0136, "Chip_MBI5253NewB_ND");
        public static readonly ModuleChipType Chip_MBI5264 = new ModuleChipType(0x0137, "Chip_MBI5264");
        public static readonly ModuleChipType Chip_MBS7252 = new ModuleChipType(0x0138, "Chip_MBS7252");
        public static readonly ModuleChipType Chip_MBS7253 = new ModuleChipType(0x0139, "Chip_MBS7253");
        public static readonly ModuleChipType Chip_MBS7264_ND = new ModuleChipType(0x013A, "Chip_MBS7264_ND");
        public static readonly ModuleChipType Chip_MBS7264 = new ModuleChipType(0x013B, "Chip_MBS7264");
        public static readonly ModuleChipType Chip_SM16330 = new ModuleChipType(0x013C, "Chip_SM16330");
        public static readonly ModuleChipType Chip_SM16380SH = new ModuleChipType(0x013D, "Chip_SM16380SH");
        public static readonly ModuleChipType Chip_SM16519S = new ModuleChipType(0x013E, "Chip_SM16519S");
        public static readonly ModuleChipType Chip_ICND1069L = new ModuleChipType(0x013F, "Chip_ICND1069L");

        /// <summary>
        /// Any code makes an instance, named or not. The name comes from the shared table, so this
        /// instance equals, and prints like, the field with the same code.
        /// </summary>
        public ModuleChipType(int chipCode)
        {
            this.ChipCode = chipCode;
        }

        /// <summary>
        /// Only the static fields use this. Their names are registered while the type initialises,
        /// before any instance can call ToString.
        /// </summary>
        private ModuleChipType(int chipCode, string name) : this(chipCode)
        {
            _names[chipCode] = name;
        }

        public int ChipCode { get; }

        /// <summary>
        /// Gives the chip id and group number the chip list uses for a chip id and group number read
        /// from a module board. Boards report the chip list's own ids here, so they pass unchanged.
        /// </summary>
        public static void ConvertGroupChipId(int driverChipType, byte driverTypePro, out int newDriverChipType, out byte newDriverTypePro)
        {
            newDriverChipType = driverChipType;
            newDriverTypePro = driverTypePro;
        }

        public override string ToString()
        {
            // Codes are shown in decimal: an unnamed 0x0200 gives "Chip_512". A named code gives
            // its name even on an instance made from an int.
            return _names.TryGetValue(this.ChipCode, out string name) ? name : "Chip_" + this.ChipCode;
        }

        public override bool Equals(object obj)
        {
            // Equality is by code alone; null or another type gives false. Compare chips with ==
            // or Equals, never by reference.
            return obj is ModuleChipType other && other.ChipCode == this.ChipCode;
        }

        public override int GetHashCode()
        {
            // This matches Equals: equal codes give equal hashes, so chips work as dictionary
            // keys.
            return this.ChipCode;
        }

        public static bool operator ==(ModuleChipType a, ModuleChipType b)
        {
            // "is null" does not call this operator; writing a == null here would recurse. Two
            // nulls are equal.
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(ModuleChipType a, ModuleChipType b)
        {
            return !(a == b);
        }

        public static explicit operator string(ModuleChipType chipType)
        {
            // A null chip gives a null string.
            return chipType?.ToString();
        }

        public static explicit operator int(ModuleChipType chipType)
        {
            // Unlike the string conversion, this throws on a null chip.
            return chipType.ChipCode;
        }

        public static explicit operator ModuleChipType(int chipCode)
        {
            // This always makes a new instance, never one of the fields, yet it still equals the
            // field with that code.
            return new ModuleChipType(chipCode);
        }
    }
}
