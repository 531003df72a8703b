/*
 * A serializable paragraph on RichTextElement with indent level, alignment and a list of Run5 runs
 * as data members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace="http://www.blaise.com/common/2014/06")]
    public class Paragraph5 : RichTextElement, IParagraph, IRichTextElement, IHasGetAlignment
    {
        [DataMember]
        public int IndentLevel { get; set; }
        [DataMember]
        public HorizontalAlignment Alignment { get; set; }
        [DataMember]
        public List<Run5> Runs { get; set; }


        public IEnumerable<IRun> GetRuns()
        {
            // Hands back the list itself, not a copy, and returns null if Runs is unset.
            return Runs;
        }


        /// <summary>
        /// Not a DataMember and always 0, so this version neither stores nor reads a tab count.
        /// </summary>
        public int TabCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Alignment is not nullable, so this never returns null.
        /// </summary>
        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }
    }
}
