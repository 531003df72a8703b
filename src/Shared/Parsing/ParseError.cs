/*
 * Describes one parse message with its severity and location, built either from an explicit line
 * and column or from an ANTLR token. When a token is held, every position property reads through
 * to it. Otherwise, Line and CharPositionInLine use the stored numbers, StartIndex, StopIndex and
 * TokenType give -1, and TokenText gives an empty string. FileName prefers a non-empty name
 * carried by a FileNameToken over the name passed in.
 */
using System;
using Antlr.Runtime;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class ParseError
    {
        #region private fields

        private string _message;
        private string _fileName;
        private IToken _token;
        private int _line;
        private int _column;
        private MessageKind _kind;

        #endregion

        #region constructors

        /// <summary>
        /// No token is stored, so the location comes only from line and column, and the index and
        /// token properties fall back to -1 or empty.
        /// </summary>
        public ParseError(string message, int line, int column, MessageKind kind, string fileName)
        {
            _message = message;
            _line = line;
            _column = column;
            _kind = kind;
            _fileName = fileName;
        }

        /// <summary>
        /// Line and column are set to -1. They are read only if the token is null, in which case
        /// Line and CharPositionInLine both report -1.
        /// </summary>
        public ParseError(string message, IToken token, MessageKind kind, string fileName)
        {
            _message = message;
            _token = token;
            _line = -1;
            _column = -1;
            _kind = kind;
            _fileName = fileName;
        }

        #endregion

        public string FileName
        {
            get
            {
                // A null or empty name on the token falls back to the constructor's file name.
                // ValidationMessageEventArgs, by contrast, returns the token's name even when it
                // is empty.
                if (this._token is FileNameToken)
                {
                    string tokenFileName = (this._token as FileNameToken).FileName;
                    if (!System.String.IsNullOrEmpty(tokenFileName))
                        return tokenFileName;
                }
                return _fileName;
            }
        }

        public string Message => _message;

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
        /// Character offsets come only from a token; a message built from line and column has none
        /// to report.
        /// </summary>
        public int StartIndex
        {
            get
            {
                if (this._token != null)
                    return this._token.StartIndex;
                else
                    return -1;
            }
        }

        public int StopIndex
        {
            get
            {
                if (this._token != null)
                    return this._token.StopIndex;
                else
                    return -1;
            }
        }

        public int TokenType
        {
            get
            {
                if (this._token != null)
                    return this._token.Type;
                else
                    return -1;
            }
        }

        public string TokenText
        {
            get
            {
                if (this._token != null)
                    return this._token.Text;
                else
                    return "";
            }
        }
    }
}
