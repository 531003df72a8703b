/*
 * Brush that draws an image chosen by Id, with an Opacity and a Stretch mode.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface IImageBrush : IBrush
    {
        string Id { get; set; }

        double Opacity { get; set; }

        Stretch Stretch { get; set; }
    }
}
