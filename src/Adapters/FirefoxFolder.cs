/*
 * Firefox-specific folder on the shared storage-backed model, with an optional last-modified
 * timestamp that stays null until set.
 */
using System;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    class FirefoxFolder : Folder
    {
        public FirefoxFolder(FirefoxStorage storage) : base(storage) { }

        private DateTime? modified;
        public DateTime? Modified { get { return modified; } set { modified = value; } }
    }
}
