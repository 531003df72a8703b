/*
 * Brush that fills with a single Color, read and written through SolidColor.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ISolidColorBrush :
                     IBrush
    {
        Color SolidColor
        {
            get;
            set;
        }
    }
}
