/*
 * A plain data holder that pairs a manufacturer name with a numeric ID.
 */
namespace CloudConfigManager
{
    /// <summary>
    /// 厂商信息
    /// </summary>
    public class Manufacturer
    {
        public string Name { get; set; }

        public int ID { get; set; }
    }
}
