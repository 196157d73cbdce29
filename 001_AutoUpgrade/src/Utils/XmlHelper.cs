/*
 * Wraps XmlSerializer to read and write objects as XML to files or byte arrays, turning any
 * exception into a false or null result instead of throwing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
namespace AutoUpgrade.Utils
{
public static class XmlHelper
{
public static Boolean DeSerializeData<T>(string path, ref T param)
{
try
{
// The serializer is built from the runtime type of the passed-in instance, so callers must supply
// a non-null object; a null param fails here and returns false.
Type cType = param.GetType();
XmlSerializer x = new XmlSerializer(cType);

using (FileStream fStream = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
{
param = (T)x.Deserialize(fStream);
}
}
catch (Exception e)
{
return false;
}
return true;
}

public static Boolean DeSerializeData<T>(byte[] data, ref T param)
{
try
{
Type cType = param.GetType();
XmlSerializer x = new XmlSerializer(cType);

using (var fStream = new MemoryStream(data))
{
param = (T)x.Deserialize(fStream);
}
}
catch (Exception e)
{
return false;
}
return true;
}

public static Boolean SerializeData<T>(string path, T param)
{
try
{
var fileInfo = new DirectoryInfo(Path.GetDirectoryName(path));
if (!fileInfo.Exists)
{
fileInfo.Create();
}

Type cType = param.GetType();
XmlSerializer x = new XmlSerializer(cType);

// FileMode.Create truncates an existing file, so its previous contents are replaced rather than
// appended to.
using (FileStream fStream = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
{
x.Serialize(fStream, param);
}
}
catch (Exception e)
{
return false;

}
return true;
}

public static byte[] SerializeData<T>(T param)
{
byte[] ret = null;
try
{
Type cType = param.GetType();
XmlSerializer x = new XmlSerializer(cType);

using (var memory = new MemoryStream())
{
x.Serialize(memory, param);
ret = memory.ToArray();
}
}
catch (Exception e)
{
return null;
}
return ret;
}
}
}
