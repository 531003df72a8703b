/*
 * Defines named groups of layout sets in two contract versions, 2013/03 and 2016/06, where the
 * 2016/06 version holds layout sets that carry conditions. Both versions implement
 * ILayoutSetGroup, so a reader gets the list and the actual layout set through the same two
 * getters whichever version was deserialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;

namespace PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup
{
    public interface ILayoutSetGroup
    {
        string Name { get; set; }
        IEnumerable<ILayoutSet> GetLayoutSets();
        ILayoutSet GetActualLayoutSet();
    }

    /// <summary>
    /// A group of layout sets and the one in use.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class LayoutSetGroup : ILayoutSetGroup
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ArrayOfLayoutSet LayoutSets { get; set; }

        /// <summary>
        /// Written as LayoutSet.LayoutSet because the bare name LayoutSet resolves first to the
        /// sibling namespace Common.LayoutSet inside this namespace, before the using directive is
        /// consulted.
        /// </summary>
        [DataMember]
        public LayoutSet.LayoutSet ActualLayoutSet { get; set; }

        /// <summary>
        /// Returns the list itself, not a copy, so changes made through it reach this group; it is
        /// null when LayoutSets is unset.
        /// </summary>
        public IEnumerable<ILayoutSet> GetLayoutSets()
        {
            return LayoutSets;
        }

        public ILayoutSet GetActualLayoutSet()
        {
            return ActualLayoutSet;
        }
    }

    /// <summary>
    /// A group of conditional layout sets and the one in use.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class LayoutSetGroup201606 : ILayoutSetGroup
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ArrayOfLayoutSet201606 LayoutSets { get; set; }

        [DataMember]
        public LayoutSet201606 ActualLayoutSet { get; set; }

        public IEnumerable<ILayoutSet> GetLayoutSets()
        {
            return LayoutSets;
        }

        public ILayoutSet GetActualLayoutSet()
        {
            return ActualLayoutSet;
        }
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ArrayOfLayoutSetGroup : List<LayoutSetGroup>
    {
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class ArrayOfLayoutSetGroup201606 : List<LayoutSetGroup201606>
    {
    }
}
