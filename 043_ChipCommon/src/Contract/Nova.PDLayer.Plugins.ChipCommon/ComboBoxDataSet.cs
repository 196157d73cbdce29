namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// One choice of a chip page's drop-down list: the text shown and the value it stands for.
    /// </summary>
    public class ComboBoxDataSet
    {
        public ComboBoxDataSet()
        {
        }

        public ComboBoxDataSet(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// The value under the name some pages give it.
        /// </summary>
        public object Data
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
