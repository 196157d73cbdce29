namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A collector's progress report: the progress reached (-1 when it carries only a chart
    /// point or a message), a message to show and an optional value such as a chart point.
    /// </summary>
    public class ProcessDataModel
    {
        public int ProcessValue { get; set; }

        public string ProcessMsg { get; set; }

        public object Value { get; set; }
    }
}
