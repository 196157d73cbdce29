using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Nova.Lct.Framework.Common.Config
{
    /// <summary>
    /// Settings kept in an XML file as &lt;Config Key="…" Value="…" /&gt; lines; a key the file
    /// lacks has the default given with it. SetValue writes the file at once.
    /// </summary>
    public abstract class BaseConfig
    {
        private readonly string _xmlPath;
        private readonly Dictionary<string, string> _defaults = new Dictionary<string, string>();
        private Dictionary<string, string> _values;

        /// <param name="configArray">Rows of {key, default value}.</param>
        protected BaseConfig(string xmlPath, string[,] configArray)
        {
            _xmlPath = xmlPath;
            for (int i = 0; i < configArray.GetLength(0); i++)
            {
                _defaults[configArray[i, 0]] = configArray[i, 1];
            }
            _RefreshConifgs();
        }

        protected string GetValue(string key)
        {
            return _values.TryGetValue(key, out string value) ? value : null;
        }

        protected void SetValue(string key, string value)
        {
            _values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(_xmlPath));
            new XElement("Configs", _values.Select(pair => new XElement("Config", new XAttribute("Key", pair.Key), new XAttribute("Value", pair.Value))))
                .Save(_xmlPath);
        }

        /// <summary>
        /// Reads the file again.
        /// </summary>
        protected void _RefreshConifgs()
        {
            _values = new Dictionary<string, string>(_defaults);
            if (File.Exists(_xmlPath))
            {
                foreach (XElement config in XElement.Load(_xmlPath).Elements("Config"))
                {
                    _values[(string)config.Attribute("Key")] = (string)config.Attribute("Value");
                }
            }
        }
    }
}
