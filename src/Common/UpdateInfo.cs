/*
 * Holds the texts about an available update and the page to download it from.
 */
using System;
using System.Configuration;

namespace VALMEBEX.Common
{
    public class UpdateInfo
    {
        /// <summary>
        /// Read from the DownloadPage app setting at construction; if that setting is missing, new
        /// Uri throws and no UpdateInfo can be made.
        /// </summary>
        private Uri downloadLink = new Uri(ConfigurationManager.AppSettings["DownloadPage"]);

        public string Title { get; set; }

        public string Suggestion { get; set; }

        public string Prompt { get; set; }

        public string Heading { get; set; }

        /// <summary>
        /// The download page, from the program's settings.
        /// </summary>
        public Uri DownloadLink
        {
            get { return this.downloadLink; }
            set { this.downloadLink = value; }
        }
    }
}
