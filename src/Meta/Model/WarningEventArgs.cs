/*
 * Event data for a validation warning. It holds the meta object the warning concerns, fixed at
 * construction, plus a message, translation key and parameters that are filled in through internal
 * setters.
 */
using System;

using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    public class WarningEventArgs : EventArgs, IValidationMessage
    {
        private string _message;
        private string _textKey;
        private readonly IMetaObject _metaObject;
        public object[] _params;

        /// <summary>
        /// Only code in this assembly can create it, and the message, key and parameters stay null
        /// until they are set.
        /// </summary>
        internal WarningEventArgs(IMetaObject metaObject)
        {
            _metaObject = metaObject;
        }

        public string TextKey
        {
            get { return _textKey; }
            internal set { _textKey = value; }
        }

        public object[] Params
        {
            get { return _params; }
            internal set { _params = value; }
        }

        public string Message
        {
            get { return _message; }
            internal set { _message = value; }
        }

        public IMetaObject MetaObject
        {
            get { return _metaObject; }
        }
    }
}
