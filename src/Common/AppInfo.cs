namespace VALMEBEX.Common
{
    /// <summary>
    /// The program's own information, sent with every report.
    /// </summary>
    public class AppInfo
    {
        public string DisplayName { get; set; }

        public string Version { get; set; }

        public string InstanceId { get; set; }
    }
}
