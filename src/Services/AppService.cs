/*
 * Supplies the program's AppInfo for reports. It is built on first access from resources, the
 * assembly version and a per-user instance id kept in the registry.
 */
using System;
using Microsoft.Win32;
using VALMEBEX.Client.Properties;
using VALMEBEX.Common;

namespace VALMEBEX.Client.Services
{
    public static class AppService
    {
        /// <summary>
        /// Path under the current user's registry hive.
        /// </summary>
        private const string SettingsKey = @"Software\VALMEBEX\Bookmark Checker";
        private static AppInfo currentApp;

        public static AppInfo CurrentApp
        {
            get
            {
                if (currentApp == null)
                {
                    currentApp = new AppInfo
                    {
                        DisplayName = Resources.App_Title,
                        Version = typeof(AppService).Assembly.GetName().Version.ToString(),
                        InstanceId = GetInstanceId()
                    };
                }
                return currentApp;
            }
        }

        /// <summary>
        /// Made at the first start and kept in the current user's settings.
        /// </summary>
        private static string GetInstanceId()
        {
            // CreateSubKey opens the key or creates it. The first start writes a new GUID, and
            // later starts read the same one back; if the value is deleted, a new id is made.
            using (var key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                var id = key.GetValue("InstanceId") as string;
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                    key.SetValue("InstanceId", id);
                }
                return id;
            }
        }
    }
}
