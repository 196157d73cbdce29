namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// One data group of a module: its index in the module, its index in the cabinet and where it
    /// joins the run line.
    /// </summary>
    public class ModuleGroupInfo
    {
        public int DataGroupIndex { get; set; }

        public int DataGroupInCabinet { get; set; }

        public int ConnectIndex { get; set; }

        public int ConnectIndexOfRunLine { get; set; }
 
        /// <summary>The cabinet data group of the module's data group dataGroupIndex; -1 when the module has none such.</summary>
        public static int GetDataGroupInCabinet(ModuleGroupInfo[] groups, int dataGroupIndex)
        {
            if (groups == null)
            {
                return -1;
            }
            foreach (ModuleGroupInfo group in groups)
            {
                if (group.DataGroupIndex == dataGroupIndex)
                {
                    return group.DataGroupInCabinet;
                }
            }
            return -1;
        }
    }
}
