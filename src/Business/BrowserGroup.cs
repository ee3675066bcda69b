using System.Collections.Generic;
using VALMEBEX.Client.ViewModels;

namespace VALMEBEX.Client.Business
{
    /// <summary>
    /// A titled list of browsers on the start page.
    /// </summary>
    public class BrowserGroup
    {
        public string Name { get; set; }

        public List<BrowserViewModel> Browsers { get; set; }
    }
}
