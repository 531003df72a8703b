/*
 * Wraps a computed enumeration fill for the rules-engine side. It adds the enumeration's type
 * name, file name and its own nested text fills to the common fill data that the FillInfo base
 * reads.
 */
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class EnumerationFillInfo : FillInfo, IEnumerationFillInfo
    {
        private IComputedEnumerationFill _fill;
        private FillInfoCollection _textFills;

        internal EnumerationFillInfo(IComputedEnumerationFill fill)
            : base(fill)
        {
            _fill = fill;
            // The nested text fills are wrapped once, here, so TextFills returns the same wrapper
            // on every read.
            _textFills = new FillInfoCollection(_fill.TextFills);
        }
        public string TypeName
        {
            get { return _fill.TypeName; }
        }

        public IFillInfoCollection TextFills
        {
            get { return _textFills; }
        }

        public string FileName
        {
            get { return _fill.FileName; }
        }
    }
}
