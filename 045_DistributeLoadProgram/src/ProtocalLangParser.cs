using System.Collections;
using Nova.Message.Common;

namespace Nova.Resource.Language
{
    /// <summary>
    /// The texts of the protocol for a page: request names and package results, from the table it
    /// is given; what the table lacks is given by its name.
    /// </summary>
    public class ProtocalLangParser
    {
        private readonly Hashtable _langTable;

        public ProtocalLangParser(Hashtable langTable)
        {
            _langTable = langTable ?? new Hashtable();
        }

        public string GetProtocalParseString(string name)
        {
            return _langTable.ContainsKey(name) ? (string)_langTable[name] : name;
        }

        public string GetPackageResultString(PackageResults result)
        {
            return GetProtocalParseString(result == PackageResults.Successful ? "Successful" : result.ToString());
        }
    }
}
