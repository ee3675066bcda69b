/*
 * Wraps one BookmarkChecker for display and moves its State from pending to in progress to done
 * while Run executes. Run hooks the checker's progress to an InProgressStateViewModel and
 * validates synchronously through BookmarksManager. It then replaces the state with a
 * DoneStateViewModel. Each state reads the step name and description from its owner, so every
 * state shows the same labels.
 */
using System.Collections.Generic;
using Common.Foundation; 
using VALMEBEX.Client.Engine;
using VALMEBEX.Client.Model;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.ViewModels
{
    /// <summary>
    /// One checker of a scan, shown as pending, in progress or done.
    /// </summary>
    public class BookmarkCheckerViewModel : ObservableObject
    {
        private StateViewModelBase state;

        public BookmarkCheckerViewModel(BookmarkChecker checker, string name, string description)
        {
            this.Checker = checker;
            this.Name = name;
            this.Description = description;
            // Every checker starts as pending until Run is called.
            this.State = new PendingStateViewModel(this);
        }

        public BookmarkChecker Checker { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public StateViewModelBase State
        {
            get { return this.state; }
            private set
            {
                this.state = value;
                // Raising the notification lets bindings swap to the new state object.
                this.RaisePropertyChanged("State");
            }
        }

        /// <summary>
        /// Runs the checker over the bookmarks, showing its progress.
        /// </summary>
        public ValidationResult Run(IEnumerable<BookmarkItem> bookmarks)
        {
            var progress = new InProgressStateViewModel(this);
            this.State = progress;
            // The handler captures this run's progress object. It reads e.Bookmark, so it needs a
            // non-null bookmark in every event.
            this.Checker.ProgressChanged += (s, e) =>
            {
                progress.CompletionPersentage = e.Persentage;
                progress.CurrentActionDescription = string.Format(Resources.ScanProgress_PromptFmt, e.Bookmark.Name, e.Bookmark.Url);
            };

            // Runs on the calling thread, so progress updates arrive before this call returns.
            ValidationResult result = new BookmarksManager().Validate(bookmarks, this.Checker);
            // IsSuccess is set in the initializer, before the state is published. With zero
            // violations it is true; one duplicate group makes it false.
            this.State = new DoneStateViewModel(this) { IsSuccess = result.Violations.Count == 0 };
            return result;
        }
    }

    public class StateViewModelBase : ObservableObject
    {
        private readonly BookmarkCheckerViewModel owner;

        /// <summary>
        /// The constructor is protected, so only the state subclasses create instances.
        /// </summary>
        protected StateViewModelBase(BookmarkCheckerViewModel owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Read from the owner each time, not stored in the state.
        /// </summary>
        public string StepName
        {
            get { return this.owner.Name; }
        }

        public string StepDescription
        {
            get { return this.owner.Description; }
        }
    }

    public class InProgressStateViewModel : StateViewModelBase
    {
        private string currentActionDescription;
        private int completionPersentage;

        public InProgressStateViewModel(BookmarkCheckerViewModel owner) : base(owner)
        {
        }

        /// <summary>
        /// Fed by the checker's progress events, which for DuplicatesChecker run from 0 up to below
        /// 100.
        /// </summary>
        public int CompletionPersentage
        {
            get
            {
                return this.completionPersentage;
            }
            set
            {
                this.completionPersentage = value;
                this.RaisePropertyChanged("CompletionPersentage");
            }
        }

        public string CurrentActionDescription
        {
            get
            {
                return this.currentActionDescription;
            }
            set
            {
                this.currentActionDescription = value;
                this.RaisePropertyChanged("CurrentActionDescription");
            }
        }
    }

    public class DoneStateViewModel : StateViewModelBase
    {
        public DoneStateViewModel(BookmarkCheckerViewModel owner) : base(owner)
        {
        }

        /// <summary>
        /// A plain auto-property with no change notification, so it should be set before the object
        /// is bound.
        /// </summary>
        public bool IsSuccess { get; set; }
    }

    public class PendingStateViewModel : StateViewModelBase
    {
        public PendingStateViewModel(BookmarkCheckerViewModel owner) : base(owner)
        {

        }
    }
}
