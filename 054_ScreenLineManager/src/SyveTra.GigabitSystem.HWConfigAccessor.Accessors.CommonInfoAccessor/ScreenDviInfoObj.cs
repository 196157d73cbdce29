using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor
{
    /// <summary>
    /// A screen configuration as its file holds it (XML, root ScreenConfig): the input picture
    /// size and the screens with their scan boards. The sending card stores the same text.
    /// </summary>
    [XmlRoot("ScreenConfig")]
    public class ScreenDviInfoObj
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ScreenDviInfoObj));

        public GraphicsDVIPortInfo Graphics { get; set; } = new GraphicsDVIPortInfo();

        [XmlElement("Screen")]
        public List<LEDDisplayInfo> Screens { get; set; } = new List<LEDDisplayInfo>();

        [XmlIgnore]
        public List<ILEDDisplayInfo> DisplayInfoList
        {
            get { return Screens.ConvertAll(s => (ILEDDisplayInfo)s); }
        }

        public byte[] ToBytes()
        {
            var stream = new MemoryStream();
            Serializer.Serialize(stream, this);
            return stream.ToArray();
        }

        /// <summary>The configuration in stream; null when it is not one.</summary>
        public static ScreenDviInfoObj FromStream(Stream stream)
        {
            try
            {
                return (ScreenDviInfoObj)Serializer.Deserialize(stream);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
