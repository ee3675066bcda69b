using Common.Foundation; 

namespace VALMEBEX.Client.ViewModels
{
    /// <summary>
    /// Base for the pending, in-progress and done states. Step name and description are read from
    /// the owner on every get, with no change notification here.
    /// </summary>
    public class StateViewModelBase : ObservableObject
    {
        private readonly BookmarkCheckerViewModel owner;

        protected StateViewModelBase(BookmarkCheckerViewModel owner)
        {
            this.owner = owner;
        }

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
        /// No range check is done here. Whatever the caller sets is shown.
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
                // Raised after storing, so bindings read the new value. The string must match the
                // property name exactly.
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
        /// Raises no change notification, so set it before the view binds.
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
