namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	/// <summary>
	/// The validation message.
	/// </summary>
	public class ValidationMessage
	{
		#region Fields

		/// <summary>
		/// The _message.
		/// </summary>
		private string _message;

		/// <summary>
		/// The _item type.
		/// </summary>
		private InvolvedItemType _itemType;

		/// <summary>
		/// The message type.
		/// </summary>
		private MessageType _messageType = MessageType.Error;

		/// <summary>
		/// The _involved object.
		/// </summary>
		private object _involvedObject;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationMessage"/> class.
		/// </summary>
		/// <param name="itemType">
		/// The item type.
		/// </param>
		/// <param name="messageType">
		/// The message type.
		/// </param>
		/// <param name="message">
		/// The message.
		/// </param>
		/// <param name="involvedObject">
		/// The involved object.
		/// </param>
		public ValidationMessage(InvolvedItemType itemType, MessageType messageType, string message,
			object involvedObject = null)
		{
			// All four values are fixed here, and the class exposes only getters, so a message
			// cannot change after it is created.
			this._itemType = itemType;
			this._messageType = messageType;
			this._message = message;
			this._involvedObject = involvedObject;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the message.
		/// </summary>
		public string Message
		{
			get
			{
				return this._message;
			}
		}

		/// <summary>
		/// Gets the message type.
		/// </summary>
		public MessageType MessageType
		{
			get
			{
				return this._messageType;
			}
		}

		/// <summary>
		/// Gets the item type.
		/// </summary>
		public InvolvedItemType InvolvedItem
		{
			get
			{
				return this._itemType;
			}
		}

		/// <summary>
		/// Gets the involved object. This can be a table or index etc. The involved object is used in data grid situations.
		/// </summary>
		public object InvolvedObject
		{
			// This is null when the creator left out the optional argument, which
			// TableMapping.Validate always does, so grid code must handle a missing object.
			get
			{
				return this._involvedObject;
			}
		}
		#endregion

	}
}
