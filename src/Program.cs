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
                    // Index 1 is assumed to be the other copy, but process order is not guaranteed
                    // and may pick this process. 9 is SW_RESTORE, which restores a minimized
                    // window.
                    if (namedProcesses.Length > 1 && Controls.NativeMethods.ShowWindowAsync(
                        namedProcesses[1].MainWindowHandle, 9) /* SW_RESTORE */)
                    {
                        Controls.NativeMethods.SwitchToThisWindow(namedProcesses[1].MainWindowHandle, false);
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
