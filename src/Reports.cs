using System;
using System.Collections.Generic;

namespace ChartManager
{
    // <summary>
    // This class provides management of a list of report objects.
    // </summary>

    internal class Reports : List<Report>
    {
        // <summary>
        // This method will set the specified report as the selected
        // report.
        // </summary>
        // <param name="newReport">
        // The report that's to be selected.
        // </param>
        internal void SetSelected(Report newReport)
        {
            // Get the selected report and deselect it
            if (newReport != null)
            {
                // At most one report should be Selected. GetSelected returns only the first match,
                // so just that one is cleared. A null report changes nothing, and reselecting the
                // current report leaves it selected.
                Report existingReport = GetSelected();
                if (existingReport != null)
                {
                    // Set current selected report to unselected
                    existingReport.Selected = false;
                }

                // Set selected property of specified report
                newReport.Selected = true;
            }
        }

        // <summary>
        // This method will set the selected report based on the
        // specified report name.
        // </summary>
        // <param name="reportName">
        // Name of the report that's to be selected.
        // </param>
        internal void SetSelected(string reportName)
        {
            // Check that supplied report name is valid
            if (reportName.Length > 0)
            {
                // An empty name changes nothing, and a null name throws on Length. If no report
                // matches, the current selection is kept.
                Predicate<Report> matchesName = MatchesName(reportName);

                // Try to find report with specified name
                Report searchReport = this.Find(matchesName);
                if (searchReport != null)
                {
                    // Get the selected report and deselect it
                    Report selectedReport = GetSelected();
                    if (selectedReport != null)
                    {
                        selectedReport.Selected = false;
                    }

                    // Set selected property of specified report
                    searchReport.Selected = true;
                }
            }
        }

        // <summary>
        // This predicate returns if a specified report name matches
        // a report's name.
        // </summary>
        // <param name="reportName">
        // The name of the report.
        // </param>
        internal static Predicate<Report> MatchesName(string reportName)
        {
            // Predicates can be constructed with anonymous methods
            return delegate(Report report)
            {
                // Exact, case-sensitive match. With duplicate names, Find returns the first in
                // list order.
                return reportName.Equals(report.Name);
            };
        }

        // <summary>
        // This method will return the currently selected report.
        // </summary>
        internal Report GetSelected()
        {
            // Find first (and should be only) report with Selected true
            return Find(MatchesSelected);
        }

        // <summary>
        // This method will return if the specified report has been selected.
        // </summary>
        // <param name="report">
        // The report to be checked.
        // </param>
        // <returns>
        // Whether the report is selected or not.
        // </returns>
        private bool MatchesSelected(Report report)
        {
            return (report.Selected);
        }

        // <summary>
        // This method will copy all properties of a Reports object.
        // </summary>
        // <param name="reports">
        // The report whose properties are to be copied.
        // </param>
        internal void Copy(Reports reports)
        {
            // This list is emptied first so it ends up with exactly the source's entries. It holds
            // new Report objects, not the source's instances.
            Clear();

            // Add new Report objects to list with properties of
            // specified report
            foreach (Report report in reports)
            {
                Add(new Report(report));
            }
        }
    }
}
