/*
 * Turns a finished scan's validation results into the result page: a prompt with the counts and
 * one group for each kind of problem. Assigning Results computes everything at once. It then
 * raises change notices for Prompt, Groups and HasBadBookmarks, so those have no values until it
 * is assigned. Each ResultGroupViewModel uses BookmarksOf to turn a violation into its bookmarks,
 * showing the first and keeping the rest as details. StartOver only raises ScanAgain, and whoever
 * listens decides what starting over means.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common.Foundation;
using VALMEBEX.Client.Engine;
using VALMEBEX.Client.Model;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.ViewModels
{
	/// <summary>
	/// The bad bookmarks that a scan found, grouped by the kind of problem.
	/// </summary>
	public class ScanResultAndFinishViewModel : ObservableObject
	{
		private List<ValidationResult> results;

		public ScanResultAndFinishViewModel()
		{
			this.StartOver = new DelegateCommand(this.OnStartOver);
		}

		public event EventHandler ScanAgain;

		public string Title
		{
			get { return Resources.ScanResultAndFinish_Title; }
		}

		public string Prompt { get; private set; }

		public List<ResultGroupViewModel> Groups { get; private set; }

		public bool HasBadBookmarks
		{
			get { return this.Groups.Count > 0; }
		}

		public string NoBadBookmarksText
		{
			get { return Resources.NoBadBookmarks_Text; }
		}

		public ICommand StartOver { get; private set; }

		public List<ValidationResult> Results
		{
			get { return this.results; }
			set
			{
				this.results = value;
				var violations = value.SelectMany(r => r.Violations).ToList();
				// One checker can pass a bookmark that another flags, so it can appear in several
				// results; Distinct counts each object once. Three bookmarks, two sharing a name
				// and one dead, give 3 scanned and 2 violations.
				int scanned = value.SelectMany(r => r.ValidBookmarks).Concat(violations.SelectMany(BookmarksOf)).Distinct().Count();

				this.Prompt = string.Format(Resources.ScanResultAndFinish_Prompt, scanned, violations.Count);
				// GroupBy keeps the order in which each code first appears, so the groups follow
				// the order of the results and of their violations.
				this.Groups = violations.GroupBy(v => v.Code).Select(g => new ResultGroupViewModel(g.Key, g)).ToList();
				this.RaisePropertyChanged("Prompt");
				this.RaisePropertyChanged("Groups");
				this.RaisePropertyChanged("HasBadBookmarks");
			}
		}

		internal static IEnumerable<Bookmark> BookmarksOf(Violation violation)
		{
			var duplicates = violation as DuplicateViolation;
			// A duplicate violation stands for its whole group of bookmarks; any other violation
			// stands for its single bookmark.
			return duplicates != null ? duplicates.Duplicates : new List<Bookmark> { violation.Bookmark };
		}

		private void OnStartOver()
		{
			// Copying the delegate first means a handler removed between the check and the call
			// cannot turn it into a call on null.
			EventHandler handler = this.ScanAgain;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The bad bookmarks of one kind of problem: one for each violation, a duplicate group's other
	/// bookmarks in its Details.
	/// </summary>
	public class ResultGroupViewModel : ObservableObject
	{
		public ResultGroupViewModel(ViolationCode code, IEnumerable<Violation> violations)
		{
			// Each inner list holds one violation's bookmarks: the first becomes the shown row and
			// the rest its Details, so a duplicate pair gives one row with one detail.
			var bookmarks = violations.Select(v => ScanResultAndFinishViewModel.BookmarksOf(v).ToList()).ToList();
			this.Bookmarks = bookmarks.Select(b => new BookmarkViewModel(b[0], b.Skip(1))).ToList();
			// Explanations count the bookmarks with the problem: "{0} bookmarks use the same name ...".
			string explanation = string.Format(code.Explanation, bookmarks.Sum(b => b.Count), string.Empty);
			this.Text = string.Format(Resources.ResultGroupViewModel_TextFmt, code.Message, explanation);
		}

		public string Text { get; private set; }

		public List<BookmarkViewModel> Bookmarks { get; private set; }
	}
}
