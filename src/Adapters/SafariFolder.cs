/*
 * Safari folder bound to Safari storage, holding a type string and a nullable file version.
 */
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    class SafariFolder : Folder
    {
        public SafariFolder(SafariStorage storage) : base(storage) { }
        public string WebBookmarkType;
        public int? WebBookmarkFileVersion;
    }
}
