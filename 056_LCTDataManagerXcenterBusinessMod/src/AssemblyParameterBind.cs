namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// 绑定参数组装信息
    /// </summary>
    public class AssemblyParameterBind
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string Filename { get; set; }
        /// <summary>
        /// Xcenter的Node
        /// </summary>
        public string Node { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Holds the file name, node and credentials later assembled into a bind request.
        /// </summary>
        public AssemblyParameterBind(string filename, string node, string username, string password)
        {
            Filename = filename;
            Node = node;
            Username = username;
            Password = password;
        }
    }
}
