/*
 * Common brush contract whose BrushType lets callers tell solid, gradient and image brushes apart
 * before casting.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface IBrush
    {
        BrushType BrushType
        {
            get;
        }
    }
}
