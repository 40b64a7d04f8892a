using System;
using System.Windows.Forms;

namespace ChartManager
{
    // <summary>
    // This class is for importing .QLD (Quantify) files.
    // </summary>
    internal class QLDImporter : IDataImporter
    {
        // <summary>
        // This method is called to import the data from a specified file.
        // </summary>
        // <param name="filename">
        // The full path and name of the file to import.
        // </param>
        // <param name="xml">
        // This string, once populated, contains the XML representation of the
        // imported file.
        // </param>
        // <returns>
        // Whether the import succeeded.
        // </returns>
        public bool ImportFile(String filename, ref String xml)
        {
            bool success = false;

            // Change MassLynx's registry key so that it doesn't show the splash
            // screen (we don't want to cripple the general import function
            // either) when accessing TargetLynx's functionality, as it's slow
            // enough as it is.

            try
            {
                // Opened for writing under HKEY_LOCAL_MACHINE. Lacking rights throws and ends up
                // in the catch below. A missing key returns null, which skips the import and
                // returns false with no message.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.
                    OpenSubKey("SOFTWARE\\Micromass\\MassLynx", true);

                if (regKey != null)
                {
                    // Store value of showing splashscreen
                    object preValue = regKey.GetValue("ShowSplashScreen");

                    // Set to not show on launch
                    regKey.SetValue("ShowSplashScreen", 0);
                    regKey.Flush();

                    try
                    {
                        TargetLynx.TargetAutoClass target = new TargetLynx.TargetAutoClass();
                        if (target != null)
                        {
                            // TargetLynx fills xml through the ref parameter.
                            target.ExportXML(filename, ref xml);
                        }
                    }
                    finally
                    {
                        // A null preValue means the value was absent before, so it is deleted to
                        // leave the registry as it was found, also when the export fails.
                        if (preValue == null)
                        {
                            // Registry key didn't exist until we wrote it, so
                            // delete it
                            regKey.DeleteValue("ShowSplashScreen");
                        }
                        else
                        {
                            // Re-write the original value
                            regKey.SetValue("ShowSplashScreen", preValue);
                        }

                        regKey.Flush();
                        regKey.Close();
                    }

                    // This only records that this point was reached, not whether xml holds
                    // anything.
                    success = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the block, registry errors included, shows this TargetLynx
                // message and returns false.
                MessageBox.Show("Could not communicate with TargetLynx.\n" +
                    "Please check that you have it installed.",
                    "Problem",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                Console.WriteLine(ex.Message);
            }

            return (success);
        }
    }
}
