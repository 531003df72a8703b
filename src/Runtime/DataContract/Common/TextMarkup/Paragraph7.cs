/*
 * A serializable paragraph whose content comes either from a list of Run7 runs or from a single
 * SimpleText string. Maximize turns the string form into the run form and then maximizes every
 * run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
    public class Paragraph7 : RichTextElement3, IParagraph, IRichTextElement, IHasGetAlignment, IHasSimpleText
    {
        [DataMember]
        public int IndentLevel { get; set; }

        /// <summary>
        /// Nullable here, so GetAlignment can return null.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? Alignment { get; set; }

        [DataMember]
        public List<Run7> Runs { get; set; }

        [DataMember]
        public string SimpleText { get; set; }


        public IEnumerable<IRun> GetRuns()
        {
            return Runs;
        }

        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }


        /// <summary>
        /// Declared with new, so only access through a Paragraph7 reference gets this 0.
        /// </summary>
        public new int TabCount
        {
            get { return 0; }
        }

        public override void Maximize()
        {
            // Non-empty SimpleText discards any existing runs. For example, SimpleText "Hi" with
            // three runs leaves one Run7 whose SimpleText is "Hi", and SimpleText itself is kept.
            if (!String.IsNullOrEmpty(SimpleText))
            {
                Runs = new List<Run7>();
                var run = new Run7 { SimpleText = SimpleText };
                Runs.Add(run);
            }

            // This runs after the rebuild, so the new run is maximized too; nothing happens when
            // there is neither text nor a list.
            if (Runs != null)
            {
                foreach (var r in Runs)
                {
                    r.Maximize();
                }
            }
        }
    }
}
