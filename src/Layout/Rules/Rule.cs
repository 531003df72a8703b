/*
 * Base class for layout rules. Relevance defaults to the RefersToField flag, which is not stored
 * in XML, and subclasses may widen it.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Rules {
    public abstract class Rule {
        [XmlIgnore]
        public bool RefersToField { get; set; }

        public virtual bool IsRelevant {
            get {
                return RefersToField;
            }
        }
    }
}
