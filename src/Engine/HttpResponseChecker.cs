using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Engine
{
	/// <summary>
	/// Checks validity of bookmark using HTTP requests
	/// </summary>
	public class HttpResponseChecker : BookmarkChecker
	{
		private bool cancelRequested;

		#region Public Methods

		/// <summary>
		/// Throws all the bookmarks in a separate threads
		/// </summary>
		public override void Validate(List<Bookmark> bookmarks, ValidationResult result)
		{
			// Ten worker tasks pull from one shared list until it is empty or cancellation is
			// requested.
			int threadCount = 10;
			cancelRequested = false;

			// Workers remove items from this copy, so the caller's list is left untouched.
			var allBookmarks = new List<Bookmark>(bookmarks);
			int bookmarksCount = allBookmarks.Count;
			int bookmarkIndex = 0;

			var progressSynch = new object();

			// Begin Parallel
			Task[] tasks = new Task[threadCount];
			for (int i = 0; i < threadCount; i++)
			{
				tasks[i] = Task.Factory.StartNew(() =>
				{
					while (allBookmarks.Count > 0 && !cancelRequested)
					{
						Bookmark bookmark;
						
						lock (allBookmarks)
						{
							// Checked again under the lock, because another worker may take the
							// last item between the loop test and this point.
							if (allBookmarks.Count <= 0)
							{
								break;
							}

							// Taking from the end means RemoveAt shifts no elements.
							int lastIndex = allBookmarks.Count - 1;
							bookmark = allBookmarks[lastIndex];
							allBookmarks.RemoveAt(lastIndex);
						}

						var code = ValidateAddress(bookmark.Url);
						if (code != null)
							lock (result.Violations)
								result.Violations.Add(new Violation { Bookmark = bookmark, Code = code });
						else
							lock (result.ValidBookmarks)
								result.ValidBookmarks.Add(bookmark);

						lock (progressSynch)
						{
							bookmarkIndex++;
							// Percent of checked bookmarks: 7 done of 20 gives 35. bookmarksCount
							// is never zero here, because an empty list never enters the loop.
							RaiseProgressChanged((bookmarkIndex * 100) / bookmarksCount, bookmark);
						}
					}
				}
					); 
			}

			// Set up waiting, Wait for all tasks to finish before continuing
			Task.WaitAll(tasks);
			// End parallel
		}

		public override void CancelValidate()
		{
			cancelRequested = true;
		}
		#endregion

		#region private methods

		private static ResponseStatus GetStatusCode(Uri uri)
		{
			try
			{
				// Create and configure webRequest
				var webRequest = WebRequest.Create(uri);

				if (webRequest is HttpWebRequest)
				// Http protocol return code processing
				{
					var httpWebRequest = (HttpWebRequest)webRequest;
					// Redirects are not followed, so a 3xx status is reported as it is returned.
					httpWebRequest.AllowAutoRedirect = false;
					// 120000 ms is two minutes per request.
					httpWebRequest.Timeout = 120000;
					using (var response = (HttpWebResponse) GetResponse(httpWebRequest))
					{
						// A failure that carried no response at all is reported as a gateway
						// timeout.
						if (response == null)
						{
							return new ResponseStatus { Code = HttpStatusCode.GatewayTimeout, Message = "Gateway Timeout" };
						}

						var status = new ResponseStatus { Code = response.StatusCode, Message = response.StatusDescription };
						response.Close();
						return status;
					}
				}
				if (webRequest is FileWebRequest)
				// File Protocol processing errors
				{
					try
					{
						using (webRequest.GetResponse())
							return new ResponseStatus {Code = HttpStatusCode.OK};
					}
					// The request wraps a missing file or folder in a WebException.
					catch (Exception ex) when (ex.GetBaseException() is System.IO.FileNotFoundException || ex.GetBaseException() is System.IO.DirectoryNotFoundException)
					{
						return new ResponseStatus {Code = HttpStatusCode.NotFound};
					}
					catch (WebException)
					{
						return new ResponseStatus { Code = HttpStatusCode.RequestTimeout };
					}
				}
			}
			catch (NotSupportedException)
			// Unknown protocol returned support errors
			{
				;
			}
			catch (SecurityException)
			// User restricted information protocol
			{
				;
			}
			// Unknown protocol, do not consider the error
			return new ResponseStatus { Code = HttpStatusCode.OK };
		}

		private static WebResponse GetResponse(WebRequest request)
		// Get webResponse and support errors
		{	
			try
			{
				return request.GetResponse();
			}
			catch (WebException ex)
			{
				// Error statuses such as 404 arrive as a WebException, and its Response still
				// holds the status code.
				return ex.Response;
			}
		}

		private ViolationCode ValidateAddress(string address)
		{
			Uri uri;
			// Relative or malformed addresses are rejected here and never reach the network.
			if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
			{
				return ViolationCode.InvalidAddress;
			}
		
			var status = GetStatusCode(uri);
			return ViolationCode.Find(status.Code);
		}
		#endregion
	}
}
