using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SyveTra.GigabitSystem.ChipDataClass.ChipCommonData;
using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.ChipMaker
{
    /// <summary>
    /// Makes the chip data of the chips whose DLLs the program has loaded.
    /// </summary>
    public static class ChipDataMaker
    {
        /// <summary>
        /// One instance of each chip data class (ChipInfoBase) in the assemblies loaded so far that
        /// build on this one.
        /// </summary>
        public static List<ChipInfoBase> GetChipInfoBaseList()
        {
            string framework = typeof(ChipInfoBase).Assembly.GetName().Name;
            List<ChipInfoBase> list = new List<ChipInfoBase>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == framework)))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types.Where(IsChipData))
                {
                    list.Add((ChipInfoBase)Activator.CreateInstance(type));
                }
            }
            return list;
        }

        /// <summary>A type that cannot load here (its fields need an assembly that is not installed) is none.</summary>
        private static bool IsChipData(Type type)
        {
            try
            {
                return typeof(ChipInfoBase).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>Every chip type with a one-byte code (those below Unknown).</summary>
        public static List<ChipType> GetOneByteChips()
        {
            return Enumerable.Range(0, (int)ChipType.Unknown).Select(code => (ChipType)code).ToList();
        }

        /// <summary>The loaded chip data classes: the types a scan board's ChipPropey may hold, for serializers.</summary>
        public static Type[] GetExtendPropertyTypeArr()
        {
            return GetChipInfoBaseList().Select(chip => chip.GetType()).ToArray();
        }
    }
}
