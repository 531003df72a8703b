/*
 * A serializable paragraph with indent level, alignment, tab count and a list of Run4 runs, all
 * data members, read through GetRuns and GetAlignment.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace="http://www.blaise.com/common/2014/03")]
    public class Paragraph4 : IParagraph, IRichTextElement, IHasGetAlignment
    {
        [DataMember]
        public int IndentLevel { get; set; }
        [DataMember]
        public HorizontalAlignment Alignment { get; set; }
        [DataMember]
        public int TabCount { get; set; }
        [DataMember]
        public List<Run4> Runs { get; set; }


        public IEnumerable<IRun> GetRuns()
        {
            // Hands back the list itself, not a copy, and returns null if Runs is unset.
            return Runs;
        }

        /// <summary>
        /// Wraps the non-nullable Alignment, so the result is never null.
        /// </summary>
        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }
    }
}
