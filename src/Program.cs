namespace ChartManager
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Contains the main entry point for the chart manager application.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Mutex instanceMutex = null;
            bool initial = false;
            try
            {
                // The product name is the mutex name; initial is true only in the first running
                // copy, which then owns the mutex.
                instanceMutex = new Mutex(true, Application.ProductName, out initial);
                if (initial)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    ChartManagerForm chartManagerForm = new ChartManagerForm();
                    if (chartManagerForm.OK)
                    {
                        Application.Run(chartManagerForm);
                    }
                }
                else
                {
                    Process currentProcess = Process.GetCurrentProcess();
                    Process[] namedProcesses = Process.GetProcessesByName(currentProcess.ProcessName);
                    // The other copy is the process of that name with another ID; the order of
                    // the list is not guaranteed. 9 is SW_RESTORE, which restores a minimized
                    // window.
                    Process otherProcess = Array.Find(namedProcesses, delegate(Process process) { return process.Id != currentProcess.Id; });
                    if (otherProcess != null && Controls.NativeMethods.ShowWindowAsync(
                        otherProcess.MainWindowHandle, 9) /* SW_RESTORE */)
                    {
                        Controls.NativeMethods.SwitchToThisWindow(otherProcess.MainWindowHandle, false);
                    }
                }
            }
            finally
            {
                if (instanceMutex != null)
                {
                    // Only the owning copy may release; ReleaseMutex from a non-owner throws.
                    if (initial)
                    {
                        instanceMutex.ReleaseMutex();
                    }
                }
            }
        }
    }
}
