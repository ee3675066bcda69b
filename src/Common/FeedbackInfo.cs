/*
 * Body of user feedback: the message plus the program's AppInfo.
 */
namespace VALMEBEX.Common
{
    public class FeedbackInfo
    {
        public AppInfo App { get; set; }

        public string Message { get; set; }
    }
}
