using System;

namespace ChartManager
{
    // <summary>
    // An importer turns a data file into the XML that the workspace stores.
    // </summary>
    internal interface IDataImporter
    {
        bool ImportFile(String filename, ref String xml);
    }
}
