// Stand-in for the exporter of the host software that writes the quantitation result files.
// The real exporter turns a result file into XML; here the file already holds that XML, and is
// read as it is. A file that can't be read or is not XML throws, as a failed export does.
namespace TargetLynx
{
    using System.IO;
    using System.Xml;

    public class TargetAutoClass
    {
        public void ExportXML(string filename, ref string xml)
        {
            string text = File.ReadAllText(filename);
            new XmlDocument().LoadXml(text);
            xml = text;
        }
    }
}
