/*
 * Body of an error report: the message plus the program's AppInfo.
 */
namespace VALMEBEX.Common
{
    public class ErrorInfo
    {
        public AppInfo App { get; set; }

        public string Message { get; set; }
    }
}
