using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// An error message for a field.
    /// </summary>
    public class Error : IDataObject, IName , IText, IHasRoleTexts
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        public Error()
        {
            this.Name = string.Empty;
            // The stored relevance is only a fallback. It is read when no Field is set or the kind
            // is not Route, Signal or Check.
            IsRelevant = true;
            _isSuppressed = false;
            _involvedFields = new InvolvedFieldCollection();
            // Role keys are compared ordinal and case-insensitive.
            _roleTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the structure kind.
        /// </summary>
        [DisallowInExpression]
        public DataKind Kind
        {
            get { return DataKind.Error; }
        }

        /// <summary>
        /// The message of the error.
        /// </summary>
        /// <remarks>
        /// The error message is retrieved in the following order:
        /// 1. error text for role "Message".
        /// 2. error signal name;
        /// </remarks>
        public string Text
        {
            get { return Message; }
        }
        
        /// <summary>
        /// Gets or sets the field to which this error pertains.
        /// </summary>
        public DataField Field
        {
            get
            {
                return _field;
            }
            // ErrorCollection.Add and Insert set this, so an error gets its field when it joins a
            // field's collection.
            internal set
            {
                _field = value;
            }
        }

        /// <summary>
        /// Returns the check for this error when it is of signal error kind; null otherwise.
        /// The underlying signal check is created when it does not exist for the specified check name.
        /// </summary>
        public UpdateCheck UpdateCheck
        {
            get
            {
                // the update check is here for convenience
                return (this.ErrorKind == ErrorKind.Signal && this.Field != null) ? this.Field.UpdateChecks.GetCheck(this) : null;
            }
        }

        /// <summary>
        /// Gets or sets the kind of error.
        /// </summary>
        public ErrorKind ErrorKind { get;  set; }

        /// <summary>
        /// The name of the error.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// A collection of all fields and blocks that cause the error to be relevant or not.
        /// </summary>
        public InvolvedFieldCollection InvolvedFields
        {
            get { return _involvedFields; }
        }
        /// <summary>
        /// Gets the text collection of the object.
        /// </summary>
        [DisallowInExpression]
        public System.Collections.Generic.Dictionary<string, string> RoleTexts
        {
            get
            {
                return _roleTexts;
            }
        }

        /// <summary>
        /// Gets the text for role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>The role text if it exists; string.Empty otherwise.</returns>
        [AllowInExpression]
        public string GetRoleText(string role)
        {
            string result = String.Empty;
            if (!String.IsNullOrEmpty(role) && this.RoleTexts.ContainsKey(role))
                result = this.RoleTexts[role];
            return result;
        }

        /// <summary>
        /// Returns a value indicating whether role text exists.
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        [AllowInExpression]
        public bool RoleTextExists(string role)
        {
            return (!String.IsNullOrEmpty(role) && this.RoleTexts.ContainsKey(role));
        }


        /// <summary>
        /// Gets or sets the message of the error.
        /// </summary>
        public string Message
        {
            get
            {
                // Name is used only when no "Message" role text exists. An empty message still
                // replaces the name.
                string text = Name;
                if (RoleTexts.ContainsKey("Message"))
                    text = this.GetRoleText("Message");
                return text;
            }
            set
            {
                // Null is ignored, so the message cannot be cleared back to the name through this
                // setter.
                if (value != null)
                {
                    _roleTexts["Message"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the error message relevant.
        /// </summary>
        public bool IsRelevant
        {
            get
            {
                if ((Field != null))
                {
                    // For these kinds, relevance is computed from visit state and the value
                    // assigned through the setter is not used.
                    switch (ErrorKind)
                    {
                        // A route error applies only after the field is visited and while its
                        // value is still Empty.
                        case ErrorKind.Route: return (Field.IsVisited) && (Field.DataValue.AnswerStatus == AnswerStatus.Empty);
                        case ErrorKind.Signal:
                        case ErrorKind.Check:
                            // The field and every involved field must be visited. With no involved
                            // fields, the error is relevant as soon as the field is visited.
                            if (Field.IsVisited)
                            {
                                foreach (InvolvedField involvedField in this.InvolvedFields)
                                {
                                    if (!involvedField.IsVisited)
                                    {
                                        return false;
                                     }
                                }
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                    }
                }
                // Reached when there is no field, or for kinds such as RangeCheck that the switch
                // does not handle.
                return _isRelevant;
            }
            set
            {
                _isRelevant = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the signal message is relevant for the field when relevant for a signal error.
        /// </summary>
        /// <value>
        /// True if the signal has been disabled/suppressed; false otherwise
        /// </value>
        public bool IsSuppressed
        {
            get
            {
                // Kinds other than Signal never report suppressed, even when the flag was set.
                return (ErrorKind == ErrorKind.Signal) && _isSuppressed;
            }
            set
            {
                _isSuppressed = value;
            }
        }

        private bool _isSuppressed;
        private DataField _field;
        private bool _isRelevant;
        private InvolvedFieldCollection _involvedFields;

        /// <summary>
        /// The roletexts of the error
        /// </summary>
        private Dictionary<string, string> _roleTexts;

    }
}
