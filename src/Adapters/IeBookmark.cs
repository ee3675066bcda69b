/*
 * Bookmark built on an Internet Explorer storage that drops its grouped name-value data whenever
 * its URL is assigned.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace VALMEBEX.Client.Adapters
{
	#region " IeBookmark "

	class IeBookmark : Client.Model.Bookmark
	{
		private string url;

		/// <summary>
		/// constructor
		/// </summary>
		public IeBookmark(InternetExplorerStorage storage) : base(storage) { }

		public Dictionary<string, NameValueCollection> Groups { get; set; }

		public override string Url
		{
			get { return url; }
			set
			{
				url = value;
				// Runs on every assignment, even of an unchanged URL, so Groups reads null until
				// it is set again.
				this.Groups = null;
			}
		}

		public string Path { get; set; }
	}
	#endregion
}
