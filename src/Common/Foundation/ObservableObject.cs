/*
 * Base class that raises PropertyChanged for view bindings, either by name or from a property
 * expression.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Common.Foundation
{
    /// <summary>
    /// Base of the view models: tells the view which property changed.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // cause a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The lambda must name a member: () =&gt; this.Title yields "Title", and any other body
        /// fails the cast.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            this.RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
