// Stand-in for the exporter of the host software that writes the quantitation result files.
// The real exporter turns a result file into XML; here the file already holds that XML, and is
// read as it is. An unreadable file throws, as a failed export does.
namespace TargetLynx
{
    using System.IO;

    public class TargetAutoClass
    {
        public void ExportXML(string filename, ref string xml)
        {
            xml = File.ReadAllText(filename);
        }
    }
}
