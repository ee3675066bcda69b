/*
 * A tree item that carries no data and passes null to its base.
 */
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.Model
{
    public class Separator : BookmarkItem
    {
        public Separator() : base(null)
        { }
    }
}
