using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using ChartManager.Properties;

namespace ChartManager
{
    // <summary>
    // This class gives the form and the selection control their workspace: the reports, the
    // imported files and their items, all kept by DataContoller in the current SQLite file.
    // Creating one opens nothing, so it is cheap; Reset opens the workspace.
    // </summary>
    internal class WorkspaceManager
    {
        private Reports reports = new Reports();

        internal Reports Reports
        {
            get { return reports; }
        }

        // <summary>
        // Opens the workspace last chosen (or the default one), creating its tables, and loads
        // its reports. A workspace without reports gets a selected default report.
        // </summary>
        internal void Reset()
        {
            Settings.Default.CurrentConnectionString = (string)Application.UserAppDataRegistry.GetValue(
                "ConnectionString", Settings.Default.CurrentConnectionString);

            DataContoller.CreateDatabase();

            reports = new Reports();
            DataContoller.GetReports(ref reports);

            if (reports.Count == 0)
            {
                Report report = new Report();
                reports.Add(report);
                reports.SetSelected(report);
                SaveReports();
            }
        }

        internal void LoadItems(ref QLDItems items)
        {
            items = new QLDItems();
            DataContoller.GetItems(ref items);
        }

        internal void LoadItemSelections(QLDItems items)
        {
            DataContoller.GetItemSelections(items);
        }

        internal void SaveItemSelections(QLDItems items)
        {
            DataContoller.SetItemSelections(items);
        }

        internal void SaveItemSelection(QLDItem item)
        {
            DataContoller.SetItemSelection(item);
        }

        internal void SaveReports()
        {
            DataContoller.SetReports(reports);
        }

        // <summary>
        // Extracts the items' values again for the selected report, after its source changed.
        // </summary>
        internal void UpdateItems(QLDItems items)
        {
            DataContoller.UpdateItems(reports.GetSelected(), items);
        }

        internal void GetXValues(ref List<string> itemIDs, ref List<string> xValues)
        {
            DataContoller.GetXValues(reports.GetSelected(), ref itemIDs, ref xValues);
        }

        internal void GetYValues(string group, List<string> itemIDs, ref PointPairList values)
        {
            DataContoller.GetYValues(reports.GetSelected(), group, itemIDs, ref values);
        }

        internal string[] GetValuesOfType(QLDItem.Types type)
        {
            return DataContoller.GetValuesOfType(type);
        }

        // <summary>
        // Returns whether a file is to be imported: a new file is, and one already in the
        // workspace only when the user agrees to replace it.
        // </summary>
        internal bool CheckForImport(string filename)
        {
            if (!CheckForFile(filename))
            {
                return true;
            }

            return MessageBox.Show(filename + " is already in the workspace.\nDo you wish to replace it?",
                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        internal bool CheckForFile(string filename)
        {
            return DataContoller.IsFileInDatabase(filename);
        }

        internal bool ImportFile(string filename)
        {
            String xml = "";
            IDataImporter importer = new QLDImporter();

            if (!importer.ImportFile(filename, ref xml))
            {
                return false;
            }

            DataContoller.AddFile(reports.GetSelected(), filename, xml);
            return true;
        }

        internal bool RemoveFile(string filename)
        {
            return DataContoller.RemoveFile(filename);
        }
    }
}
