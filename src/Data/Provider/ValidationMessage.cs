using System.Xml.Serialization;

using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// An immutable validation entry. All values are fixed by the constructor.
    /// </summary>
    public class ValidationMessage
    {
        // Backing fields...
        private string _message;
        private InvolvedItemType _itemType;
        private object _involvedObject;
        /// <summary>
        /// Error is the initial value, but the constructor always overwrites it with the value
        /// passed in.
        /// </summary>
        private MessageType _messageType = MessageType.Error;

        /// <summary>
        /// involvedObject is optional and may stay null when no specific item is involved.
        /// </summary>
        public ValidationMessage(InvolvedItemType itemType, MessageType messageType, string message, object involvedObject = null)
        {
            this._itemType       = itemType;
            this._messageType    = messageType;
            this._message        = message;
            this._involvedObject = involvedObject;
        }

        /// <summary>
		/// The actual problem message corresponding with this message
		/// entry.
		/// </summary>
        public string Message
        {
            get
            {
                return this._message;
            }
        }

		/// <summary>
		/// The type of message to display.
		/// </summary>
        public MessageType MessageType
        {
            get
            {
                return this._messageType;
            }
        }
		
		/// <summary>
		/// Gets the type of item the problem message corresponds to.
		/// </summary>
        public InvolvedItemType InvolvedItem
        {
            get
            {
                return _itemType;
            }
        }
		
		/// <summary>
		/// The object the problem message corresponds to. This is for
		/// example a reference to a control on a form or an object in
		/// the Tree View.
		/// </summary>
		/// <remarks>If you store an object here that cannot be saved for future reference,
		/// use the Key Property instead.</remarks>
        public object InvolvedObject
        {
            get
            {
                return _involvedObject;
            }
        }
    }
}
