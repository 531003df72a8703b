/*
 * Brush that shades between StartPoint and EndPoint along its GradientStops. The stops list has
 * its own setter, so it can be replaced whole, and each point can be set independently.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ILinearGradientBrush : IBrush
    {
        Point StartPoint
        {
            get;
            set;
        }

        Point EndPoint
        {
            get;
            set;
        }

        List<GradientStop> GradientStops
        {
            get;
            set;
        }
    }
}
