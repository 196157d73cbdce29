using System.Collections.Generic;

namespace ICUpdateServer.ModeData
{
    /// <summary>
    /// 网关返回的软件类型列表
    /// </summary>
    public class ProductInfo
    {
        public List<Product> ProductList { get; set; } = new List<Product>();
    }

    public class Product
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
