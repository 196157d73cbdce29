using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Nova.Xml
{
    /// <summary>
    /// An XML file read as a tree of levels ("scales"). Level 0 is the root element; an element at
    /// level n is found by its index among the elements named ScaleNames[n] under the element at
    /// level n - 1, the indexes of the path in scaleIndex[1..n]. An element's fields are its
    /// attributes, in order. A note is a child element named by its title whose "field"
    /// attribute holds the value: &lt;Ver field="1.0.0.0" /&gt;. Changes are saved at once.
    /// </summary>
    public abstract class XmlFile
    {
        public enum XmlFileFlag
        {
            /// <summary>Open a file that exists; it fails when the file is missing or its root is another.</summary>
            Open = 0
        }

        private const string NoteField = "field";

        private readonly string _fileName;
        private readonly string[] _scaleNames;
        private readonly XDocument _document;

        protected XmlFile(string fileName, XmlFileFlag flag, string[] scaleNames, out bool isOK)
        {
            _fileName = fileName;
            _scaleNames = scaleNames;
            isOK = false;
            try
            {
                _document = XDocument.Load(fileName);
                isOK = _document.Root.Name.LocalName == scaleNames[0];
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
            }
        }

        /// <summary>The element at the level, or null when the path leads nowhere.</summary>
        private XElement GetScale(int level, int[] scaleIndex)
        {
            XElement element = _document == null ? null : _document.Root;
            for (int n = 1; n <= level && element != null; n++)
            {
                element = element.Elements(_scaleNames[n]).ElementAtOrDefault(scaleIndex[n]);
            }
            return element;
        }

        /// <summary>How many elements of the next level the element at the level holds.</summary>
        protected int GetXmlScaleChildCount(int level, int[] scaleIndex)
        {
            XElement element = GetScale(level, scaleIndex);
            if (element == null || level + 1 >= _scaleNames.Length)
            {
                return 0;
            }
            return element.Elements(_scaleNames[level + 1]).Count();
        }

        /// <summary>The fields (attribute names and values) of the element at the level.</summary>
        protected bool GetXmlScaleElement(int level, int[] scaleIndex, ref int fieldCount, ref string[] field, ref string[] value)
        {
            XElement element = GetScale(level, scaleIndex);
            if (element == null)
            {
                return false;
            }
            XAttribute[] attributes = element.Attributes().ToArray();
            fieldCount = attributes.Length;
            field = attributes.Select(a => a.Name.LocalName).ToArray();
            value = attributes.Select(a => a.Value).ToArray();
            return true;
        }

        /// <summary>Puts a new element with count fields at the level, at the index scaleIndex[level].</summary>
        protected bool AddXmlScaleElement(int level, int[] scaleIndex, int count, string[] field, string[] value)
        {
            XElement parent = GetScale(level - 1, scaleIndex);
            if (parent == null || field == null || value == null)
            {
                return false;
            }
            XElement element = new XElement(_scaleNames[level]);
            for (int i = 0; i < count; i++)
            {
                element.SetAttributeValue(field[i], value[i]);
            }
            XElement next = parent.Elements(_scaleNames[level]).ElementAtOrDefault(scaleIndex[level]);
            if (next != null)
            {
                next.AddBeforeSelf(element);
            }
            else
            {
                parent.Add(element);
            }
            return Save();
        }

        protected bool RemoveXmlScaleElement(int level, int[] scaleIndex)
        {
            XElement element = GetScale(level, scaleIndex);
            if (element == null || level == 0)
            {
                return false;
            }
            element.Remove();
            return Save();
        }

        /// <summary>The value of the note titled title on the element at the level.</summary>
        protected bool GetCommonNote(int level, int[] scaleIndex, string title, ref string value)
        {
            XElement element = GetScale(level, scaleIndex);
            XAttribute field = element == null ? null : element.Element(title)?.Attribute(NoteField);
            if (field == null)
            {
                return false;
            }
            value = field.Value;
            return true;
        }

        protected bool SetCommonNote(int level, int[] scaleIndex, string title, string value)
        {
            XElement element = GetScale(level, scaleIndex);
            if (element == null)
            {
                return false;
            }
            XElement note = element.Element(title);
            if (note == null)
            {
                note = new XElement(title);
                element.AddFirst(note);
            }
            note.SetAttributeValue(NoteField, value);
            return Save();
        }

        private bool Save()
        {
            try
            {
                _document.Save(_fileName);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
