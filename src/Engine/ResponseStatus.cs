using System.Net;

namespace VALMEBEX.Client.Engine
{
    /// <summary>
    /// What a request for a bookmark's address answered.
    /// </summary>
    public class ResponseStatus
    {
        public HttpStatusCode Code { get; set; }

        public string Message { get; set; }
    }
}
