using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// used for the <code>WarningFound</code> event
    /// </summary>
    public class WarningEventArgs : EventArgs, IValidationMessage
    {
        /// <summary>
        /// Source of the warning; the other fields are filled afterwards through internal setters.
        /// </summary>
        private IMetaEntityItem _metaObject;
        private string _message;
        private string _textKey;
        /// <summary>
        /// Public field backing Params; it can also be set directly from outside.
        /// </summary>
        public object[] _params;

        /// <summary>
        /// Only the meta object is given here; TextKey, Params and Message stay null until set.
        /// </summary>
        internal WarningEventArgs(IMetaEntityItem metaObject)
        {
            _metaObject = metaObject;
        }

        /// <summary>
        /// Text key of what caused the message to appear
        /// </summary>
        public string TextKey
        {
            get { return _textKey; }
            internal set { _textKey = value; }
        }

        /// <summary>
        /// Parameters that were used to set the TextKey
        /// </summary>
        public object[] Params
        {
            get { return _params; }
            internal set { _params = value; }
        }

        /// <summary>
        /// The text describing the concerning the metaobject originally<see cref="MetaObject" />.
        /// </summary>
        public string Message
        {
            get { return _message; }
            internal set { _message = value; }
        }
        
        /// <summary>
        /// The meta object that caused this event
        /// </summary>
        public IMetaEntityItem MetaObject
        {
            get
            {
                return _metaObject;
            }
        }
    }
}
