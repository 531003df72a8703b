/*
 * Holds a list of layout sets together with the currently chosen one. The list is created here and
 * has no setter, so callers fill it in place. ActualLayoutSet is set independently and is not
 * checked against the list.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class LayoutSetGroupInfo : BaseInfo
    {
        List<LayoutSetInfo> _layoutSets;

        public LayoutSetGroupInfo()
        {
            _layoutSets = new List<LayoutSetInfo>();
        }

        public LayoutSetInfo ActualLayoutSet { get; set; }

        public List<LayoutSetInfo> LayoutSets
        {
            get
            {
                return _layoutSets;
            }
        }

        public override DataKind Kind
        {
            get
            {
                return DataKind.LayoutSetGroupInfo;
            }
        }
    }
}
