using System.Windows.Input;
using Common.Foundation;

namespace VALMEBEX.Client.ViewModels
{
    /// <summary>
    /// Definition of view for curent route.
    /// </summary>
    public class SettngsSecondaryViewModel : ObservableObject
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        private ObservableObject content;
        /// <summary>
        /// Content for this route.
        /// </summary>
        public ObservableObject Content
        {
            get { return content; }
            // This setter only stores the value and raises no change notification, so assign it
            // before the view reads it.
            set { content = value; }
        }
        
        private string name;
        /// <summary>
        /// Name of page.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private ICommand back;
        /// <summary>
        /// Go to previous page.
        /// </summary>
        public ICommand Back
        {
            get { return back; }
            set { back = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettngsSecondaryViewModel" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="backCommand">Back commad.</param>
        public SettngsSecondaryViewModel(string name, ICommand backCommand)
        {
            // Neither argument is checked, so a null name or command is kept as given.
            Back = backCommand;
            Name = name;
        }
    }
}
