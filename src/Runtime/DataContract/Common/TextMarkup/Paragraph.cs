/*
 * A serializable paragraph with indent level, alignment, tab count and a list of Run runs, all
 * data members, read through GetRuns and GetAlignment.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class Paragraph : IParagraph, IRichTextElement, IHasGetAlignment
    {
        [DataMember]
        public int IndentLevel { get; set; }
        [DataMember]
        public HorizontalAlignment Alignment { get; set; }
        [DataMember]
        public int TabCount { get; set; }
        [DataMember]
        public List<Run> Runs { get; set; }


        public IEnumerable<IRun> GetRuns()
        {
            // Hands back the list itself as IEnumerable<IRun>, not a copy, and returns null if
            // Runs was never set.
            return Runs;
        }

        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }
    }
}
