/*
 * Holds a page's per-language contents, inherited from BasePageInfo, plus a list of field names
 * that starts out empty.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class MultiPageInfo : BasePageInfo
    {
        private List<string> _fieldNames;

        public MultiPageInfo()
        {
            _fieldNames = new List<string>();
        }

        public IList<string> FieldNames
        {
            get { return _fieldNames; }
        }

    }

}
