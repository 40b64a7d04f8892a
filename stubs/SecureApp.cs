// Stand-in for the sign-in and access service that the chart manager asks at start. The real
// service belongs to the host software and can't be had here: the local user counts as logged
// on and every enquiry is granted.
namespace MassLynxSecurity
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class SecureApp
    {
        private static readonly List<IntPtr> LockList = new List<IntPtr>();

        private readonly string applicationName;

        public SecureApp(string applicationName)
        {
            this.applicationName = applicationName;
        }

        public bool LoggedOn()
        {
            return Environment.UserName.Length > 0 && this.applicationName.Length > 0;
        }

        /// <summary>
        /// Keeps the application's main window in the list of windows locked with the session.
        /// </summary>
        public void AddWindowToMassLynxLockList()
        {
            LockList.Add(Process.GetCurrentProcess().MainWindowHandle);
        }

        /// <summary>
        /// Returns non-zero: the enquiry is granted.
        /// </summary>
        public static int SecurityEnquire(IntPtr window, int function, IntPtr reserved)
        {
            return 1;
        }
    }
}
