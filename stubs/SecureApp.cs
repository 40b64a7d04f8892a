// Stand-in for the sign-in and access service that the chart manager asks at start. The real
// service belongs to the host software and can't be had here: the local user counts as logged
// on and every enquiry is granted.
namespace MassLynxSecurity
{
    using System;

    public class SecureApp
    {
        public SecureApp(string applicationName)
        {
        }

        public bool LoggedOn()
        {
            return true;
        }

        /// <summary>
        /// Would keep the application's main window in the list of windows locked with the
        /// session; there is no session to lock here.
        /// </summary>
        public void AddWindowToMassLynxLockList()
        {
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
