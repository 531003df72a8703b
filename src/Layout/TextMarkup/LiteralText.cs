/*
 * Gathers a chunk of literal text piece by piece in a StringBuilder created on first use, then
 * copies the result into Text when Close is called.
 */
using System.Text;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// Represents a handle to a chunk of text.
    /// </summary>
    public class LiteralText : TextElement
    {
        private StringBuilder _builder = null;

        public override ElementKind Kind
        {
            get { return ElementKind.Literal; }
        }

        public LiteralText()
        {
        }

        internal void Close()
        {
            // If Builder was never read, Close leaves Text unchanged. Calling Close again
            // reassigns Text from the same accumulated content.
            if (_builder != null)
            {
                this.Text = _builder.ToString();
            }
        }

        internal StringBuilder Builder
        {
            get
            {
                // The builder is created on first access and then reused, so text appended across
                // calls accumulates.
                if (_builder == null)
                    _builder = new StringBuilder();
                return _builder;
            }
        }
    }
}
