using System.ComponentModel;
using JavaObject = Java.Lang.Object;

namespace Dalvoza.Android {
    /// <summary>
    /// Base class for a binding view holder. This class formats views to correctly bind to '/Dalvoza'/Common controls so
    /// that they don't have to be set on scroll.
    /// </summary>
    internal class BoundViewHolder : JavaObject
    {
        /// <summary>
        /// The currently bound contact.
        /// </summary>
        protected INotifyPropertyChanged BoundContact;

        public BoundViewHolder()
        {

        }

        protected void Bind (INotifyPropertyChanged contact, PropertyChangedEventHandler handler)
        {
            // stop receiving events from the previously bound contact
            if (BoundContact != null)
            {
                BoundContact.PropertyChanged -= handler;
            }

            // care about changes to new contact
            contact.PropertyChanged += handler;

            // save for next bind
            BoundContact = contact;
        }
    }
}
