namespace ChartManager.Properties
{
    using System.Configuration;

    /// <summary>
    /// The workspace settings: the default workspace and the one in use.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Data Source=Workspace.db3")]
        public string ConnectionString
        {
            get { return (string)this["ConnectionString"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Data Source=Workspace.db3")]
        public string CurrentConnectionString
        {
            get { return (string)this["CurrentConnectionString"]; }
            set { this["CurrentConnectionString"] = value; }
        }
    }
}
