/*
 * Carries a validation message, its severity and location to event handlers, taken either from an
 * ANTLR token or from a line, column and optional file name. The shorter constructors default the
 * kind to Error and the file name to empty. Line and CharPositionInLine read from the token when
 * one is held, else from the stored numbers. A token can be attached later, which then overrides
 * the stored location.
 */
using System;
using Antlr.Runtime;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class ValidationMessageEventArgs : EventArgs
    {
        #region private fields

        private string _message;
        private IToken _token;
        private int _line;
        private int _column;
        private MessageKind _kind;
        private string _fileName;

        #endregion

        #region constructors

        /// <summary>
        /// Line and column stay 0 and the file name stays null, so a null token gives a location of
        /// (0,0) and a null FileName.
        /// </summary>
        public ValidationMessageEventArgs(string message, IToken token, MessageKind kind)
        {
            _message = message;
            _token = token;
            _kind = kind;
        }

        public ValidationMessageEventArgs(string message, int line, int column, MessageKind kind, string fileName)
        {
            _message = message;
            _line = line;
            _column = column;
            _kind = kind;
            _fileName = fileName;
        }

        public ValidationMessageEventArgs(string message, int line, int column, MessageKind kind)
            : this(message, line, column, kind, string.Empty)
        { }

        public ValidationMessageEventArgs(string message, int line, int column)
            : this(message, line, column, MessageKind.Error)
        { }

        public ValidationMessageEventArgs(string message, IToken token)
            : this(message, token, MessageKind.Error)
        { }

        /// <summary>
        /// The cast selects the token overload, so a bare message gets a null token and kind Error.
        /// </summary>
        public ValidationMessageEventArgs(string message)
            : this(message, (IToken)null)
        { }

        #endregion

        public string Message => _message;

        /// <summary>
        /// While the token is still null, any value, including null, is accepted. Once a non-null
        /// token is held, it cannot be replaced.
        /// </summary>
        public IToken Token
        {
            get => _token;
            set
            {
                // property can be set only once
                if (_token == null)
                    _token = value;
            }
        }

        public MessageKind Kind => _kind;

        public int Line
        {
            get
            {
                if (this._token != null)
                    return this._token.Line;
                else
                    return this._line;
            }
        }

        public int CharPositionInLine
        {
            get
            {
                if (this._token != null)
                    return this._token.CharPositionInLine;
                else
                    return this._column;
            }
        }

        /// <summary>
        /// An empty file name on the token is returned as is, with no fallback to the stored name.
        /// </summary>
        public string FileName
        {
            get
            {
                // With a FileNameToken, the file name comes from that token.
                if (this._token is FileNameToken fileNameToken)
                    return fileNameToken.FileName;
                else
                    return _fileName;
            }
        }
    }
}
