/*
 * Holds one reported finding as a code, a message text and the bookmark it concerns. All three are
 * plain settable values with no checks, so each stays null or default until a caller assigns it,
 * and nothing here ties the message to the code.
 */
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Engine
{
    public class Violation
    {
        ViolationCode code;
        public ViolationCode Code
        {
            get
            {
                return this.code;
            }
            set
            {
                this.code = value;
            }
        }

        string message;
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        private Bookmark _bookmark;
        public Bookmark Bookmark
        {
            get
            {
                return this._bookmark;
            }
            set
            {
                this._bookmark = value;
            }
        }
    }


}
