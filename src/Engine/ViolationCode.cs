/*
 * Defines the kinds of problem found in bookmarks and maps HTTP status codes to them. Instances
 * are made only inside this class, so codes can be compared by reference. Find returns a fixed
 * instance for four statuses and null for success. Every other status gets one shared instance per
 * status.
 */
using System.Collections.Concurrent;
using System.Net;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.Engine
{
    /// <summary>
    /// The kind of problem found in a bookmark, with the texts that describe it.
    /// </summary>
    public class ViolationCode
    {
        /// <summary>
        /// InvalidAddress, NameDuplicates and AddressDuplicates are never returned by Find.
        /// </summary>
        public static readonly ViolationCode InvalidAddress = new ViolationCode(Resources.InvalidAddress_Message, Resources.InvalidAddress_Explanation);
        public static readonly ViolationCode NameDuplicates = new ViolationCode(Resources.NameDuplicates_Message, Resources.NameDuplicates_Explanation);
        public static readonly ViolationCode AddressDuplicates = new ViolationCode(Resources.AddressDuplicates_Message, Resources.AddressDuplicates_Explanation);
        public static readonly ViolationCode BadRequest = new ViolationCode(Resources.BadRequest_Message, Resources.BadRequest_Explanation);
        public static readonly ViolationCode Forbidden = new ViolationCode(Resources.Forbidden_Message, Resources.Forbidden_Explanation);
        public static readonly ViolationCode NotFound = new ViolationCode(Resources.NotFound_Message, Resources.NotFound_Explanation);
        public static readonly ViolationCode MovedPermanently = new ViolationCode(Resources.MovedPermanently_Message, Resources.MovedPermanently_Explanation);

        // One code per other status, so that the bookmarks with the same status share it.
        private static readonly ConcurrentDictionary<HttpStatusCode, ViolationCode> others = new ConcurrentDictionary<HttpStatusCode, ViolationCode>();

        private ViolationCode(string message, string explanation)
        {
            this.Message = message;
            this.Explanation = explanation;
        }

        public string Message { get; private set; }

        public string Explanation { get; private set; }

        /// <summary>
        /// Null where the status says that the page is there (2xx).
        /// </summary>
        public static ViolationCode Find(HttpStatusCode status)
        {
            // The four statuses with their own texts are checked before the success range.
            switch (status)
            {
                case HttpStatusCode.MovedPermanently:
                    return MovedPermanently;
                case HttpStatusCode.BadRequest:
                    return BadRequest;
                case HttpStatusCode.Forbidden:
                    return Forbidden;
                case HttpStatusCode.NotFound:
                    return NotFound;
            }

            if ((int)status >= 200 && (int)status < 300)
                return null;

            // Example: 500 gives a code with Message "InternalServerError" and an empty
            // Explanation, and later calls return the same instance. A status outside the enum
            // uses its number, such as "599". Codes from 1xx, and from 3xx other than 301, also
            // land here.
            return others.GetOrAdd(status, s => new ViolationCode(s.ToString(), string.Empty));
        }
    }
}
