/*
 * Holds one page's single content blob, the layout set, parallel and language names, and a list of
 * field names that starts out empty. PageInfoManager.Add stores Content and maps every field name
 * under LayoutSetName and ParallelName; LanguageName is not used there.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class PageInfo
    {
        private byte[] _content;
        private string _layoutSetName;
        private string _parallelName;
        private string _languageName;
        private List<string> _fieldNames;

        public PageInfo()
        {
            _fieldNames = new List<string>();
        }

        public byte[] Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string LayoutSetName
        {
            get { return _layoutSetName; }
            set { _layoutSetName = value; }
        }

        public string ParallelName
        {
            get { return _parallelName; }
            set { _parallelName = value; }
        }

        public string LanguageName
        {
            get { return _languageName; }
            set { _languageName = value; }
        }

        /// <summary>
        /// Only a getter is exposed, so callers fill the existing list rather than replace it.
        /// </summary>
        public IList<string> FieldNames
        {
            get { return _fieldNames; }
        }

    }

}
