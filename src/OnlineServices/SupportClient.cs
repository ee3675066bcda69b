using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using VALMEBEX.Common;

namespace VALMEBEX.Client.OnlineServices
{
    /// <summary>
    /// Talks to the support server that the program's settings name; a failed call throws.
    /// </summary>
    public class SupportClient
    {
        private readonly string address = ConfigurationManager.AppSettings["SupportServer"];

        public void ReportError(ErrorInfo info)
        {
            this.Post("errors", info);
        }

        public void SendFeedback(FeedbackInfo info)
        {
            this.Post("feedback", info);
        }

        /// <summary>
        /// The latest version of the program, such as "1.2.0.0".
        /// </summary>
        public string GetLatestVersion()
        {
            using (var web = new WebClient())
                return web.DownloadString(this.address + "version").Trim();
        }

        private void Post(string path, object info)
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                web.UploadString(this.address + path, JsonConvert.SerializeObject(info));
            }
        }
    }
}
