/*
 * Finds bookmarks that share a name or an address. A checker derives from BookmarkChecker, fills a
 * ValidationResult supplied by the caller and reports progress through ProgressChanged.
 * DuplicatesChecker groups each bookmark twice, once by name and once by URL, in dictionaries
 * keyed by that value. It then turns every group of two or more into a DuplicateViolation. It
 * keeps as valid only the bookmarks that are alone in both groupings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Engine
{
    public class ValidationResult
    {
        /// <summary>
        /// Gets one entry per duplicate group, so one bookmark can appear in both a name violation
        /// and an address violation.
        /// </summary>
        public Collection<Violation> Violations = new Collection<Violation>();
        public List<Bookmark> ValidBookmarks = new List<Bookmark>();
    }

    public class DuplicateViolation : Violation
    {
        public DuplicateViolation()
        {
            this.Duplicates = new List<Bookmark>();
        }

        public List<Bookmark> Duplicates { get; set; }
    }

    public abstract class BookmarkChecker
    {
        /// <summary>
        /// This is a public delegate field, not an event, so outside code can assign it directly as
        /// well as add handlers with +=.
        /// </summary>
        public EventHandler<ValidationProgressChangedEventArgs> ProgressChanged;

        public abstract void Validate(List<Bookmark> bookmarks, ValidationResult result);

        public virtual void CancelValidate()
        {
            
        }

        protected void RaiseProgressChanged(int persentage, Bookmark bookmark)
        {
            // Copying to a local first means a handler removed between the null check and the call
            // cannot cause a null dereference.
            EventHandler<ValidationProgressChangedEventArgs> handler = this.ProgressChanged;

            if (handler != null)
            {
                handler(this, new ValidationProgressChangedEventArgs() {  Bookmark = bookmark, Persentage = persentage});
            }
        }
    }

    public class DuplicatesChecker : BookmarkChecker
    {
        public override void Validate(List<Bookmark> bookmarks, ValidationResult result)
        {
            Dictionary<string, List<Bookmark>> nameMap = new Dictionary<string, List<Bookmark>>();
            Dictionary<string, List<Bookmark>> urlMap = new Dictionary<string, List<Bookmark>>();

            for (int i = 0; i < bookmarks.Count; i++)
            {
                Bookmark bookmark = bookmarks[i];

                this.ProcessBookmark(bookmark, bookmark.Name, nameMap);
                this.ProcessBookmark(bookmark, bookmark.Url, urlMap);

                // Integer division: with 4 bookmarks this reports 0, 25, 50 and 75. An empty list
                // never enters the loop, so there is no division by zero.
                this.RaiseProgressChanged(i * 100 / bookmarks.Count, bookmark);
            }

            this.PopulateResult(result, nameMap, urlMap);
        }

        private void PopulateResult(ValidationResult result, Dictionary<string, List<Bookmark>> nameMap, Dictionary<string, List<Bookmark>> urlMap)
        {
            List<Bookmark> validBookmarksByName = new List<Bookmark>();
            // Both grouping passes write into the same result, name groups first and then address
            // groups.
            this.PopulateFromMap(result, validBookmarksByName, nameMap, ViolationCode.NameDuplicates, (b) => b.Name);

            List<Bookmark> validBookmarksByUrl = new List<Bookmark>();
            this.PopulateFromMap(result, validBookmarksByUrl, urlMap, ViolationCode.AddressDuplicates, (b) => b.Url);

            // A bookmark is valid only if it is unique on both keys. Intersect keeps items found
            // in both lists and drops repeats, using the default equality of Bookmark.
            result.ValidBookmarks.AddRange(validBookmarksByName.Intersect<Bookmark>(validBookmarksByUrl));
        }

        private void PopulateFromMap(ValidationResult result, List<Bookmark> validBookmarks, Dictionary<string, List<Bookmark>> map, ViolationCode code, Func<Bookmark, string> nessageBuilder)
        {
            foreach (KeyValuePair<string, List<Bookmark>> byKey in map)
            {
                // Each group has at least one entry, because ProcessBookmark creates a list only
                // in order to add to it.
                if (byKey.Value.Count == 1)
                {
                    validBookmarks.Add(byKey.Value[0]);
                    continue;
                }

                // The violation holds the map's own list rather than a copy. Its message is built
                // from the group's first bookmark.
                result.Violations.Add(new DuplicateViolation() {Code = code, Duplicates = byKey.Value, Message = nessageBuilder(byKey.Value[0])});
            }
        }

        private void ProcessBookmark(Bookmark bookmark, string value, Dictionary<string, List<Bookmark>> map)
        {
            // Dictionary keys cannot be null, so a null value is grouped with the empty string.
            // Two null URLs and one empty URL form a single group of three.
            if (value == null) value = string.Empty;

            List<Bookmark> byKeyList;
            if (!map.TryGetValue(value, out byKeyList))
            {
                byKeyList = new List<Bookmark>();
                map.Add(value, byKeyList);
            }

            byKeyList.Add(bookmark);
        }
    }

    
    public class ValidationProgressChangedEventArgs : EventArgs
    {
        public Bookmark Bookmark { get; set; }

        public int Persentage { get; set; }
    }
}
