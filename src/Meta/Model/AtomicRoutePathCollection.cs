/*
 * Keeps an ordered list of atomic route paths for one block type and answers name lookups, order
 * comparisons, a checksum and XML output over it. Add stamps each path with the collection's block
 * type name before storing it. IndexOf does all name matching, and IsOnRoute, GetRoutePath and
 * Compare are built on it. The checksum and the XML output both walk the concrete items in list
 * order through GetItem, handing each path to its own UpdateChecksum or WriteXml.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// A collection containing block route path items of an Atomic type.
    /// See <see cref="AtomicRoutePath"/>
    /// </summary>
    internal class AtomicRoutePathCollection : IAtomicRoutePathCollection
    {
        #region field
        /// <summary>
        /// The inner list stores concrete AtomicRoutePath items but exposes them as
        /// IAtomicRoutePath; GetItem reaches the concrete items, which carry the internal
        /// UpdateChecksum.
        /// </summary>
        private InterfaceCollection<AtomicRoutePath, IAtomicRoutePath> _list;
        private string _blockTypeName;
        #endregion

        #region Constructors

        /// <summary>
        /// Every added path is stamped with this block type name.
        /// </summary>
        internal AtomicRoutePathCollection(string blockTypeName)
        {
            _blockTypeName = blockTypeName;
            _list = new InterfaceCollection<AtomicRoutePath, IAtomicRoutePath>(new List<AtomicRoutePath>());
        }

        #endregion

        #region IRoutePathCollection interface

        public int Count
        {
            get
            {
                return (_list.Count);
            }
        }

        public IAtomicRoutePath this[int index]
        {
            get
            {
               return (_list[index]);
            }
        }

        internal AtomicRoutePath GetItem(int index)
        {
            return _list.Items[index];
        }

        /// <summary>
        /// Items that are not AtomicRoutePath are silently ignored and never added.
        /// </summary>
        internal void Add(IAtomicRoutePath value)
        {
            AtomicRoutePath item = value as AtomicRoutePath;
            if (item != null)
            {
                // Setting the name here overwrites whatever the path already carried, so a path
                // object added to two collections keeps the block type name of the last one.
                item.BlockTypeName = _blockTypeName;
                _list.Add(value);
            }
        }

        public string GetChecksum()
        {
            Checksum checksum = new Checksum();
            // A fresh Checksum is filled from every path in order, so two collections give the
            // same string only when their paths, order and types hash alike.
            UpdateChecksum(checksum);
            return checksum.ToString();
        }

        /// <summary>
        /// Order-sensitive: the checksum changes if the route order changes.
        /// </summary>
        internal void UpdateChecksum(Checksum checksum)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Each path hashes its full dotted name and then its type, so a route reordering
                // or a type change both alter the result.
                this.GetItem(i).UpdateChecksum(checksum);
            }
        }
       
        public int IndexOf(INameExpression fieldName)
        {
            if (fieldName != null)
            {
                // Matching uses the expression's ToString text, so two different expression
                // objects with the same text find the same path.
                return (IndexOf(fieldName.ToString()));
            }
            return (-1);
        }

        /// <summary>
        /// Case-insensitive linear search that returns the first match. Returns -1 for null, empty
        /// or whitespace-only names.
        /// </summary>
        public int IndexOf(string fieldName)
        {
            if (!String.IsNullOrWhiteSpace(fieldName))
            {
                int index = -1;
                for (int i = 0; ((i < Count) && (index < 0)); ++i)
                {
                    if ((this[i].FieldName != null) && 
                        (StringComparer.InvariantCultureIgnoreCase.Equals(fieldName, this[i].FieldName.ToString())))
                    {
                        index = i;
                    }
                }
                return (index);
            }
            return (-1);
        }
        #endregion

        #region IXmlSerializable interface
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(XmlStartName);
            // Paths are written in route order, the same order the checksum hashes and Compare
            // relies on.
            for (int i = 0; i < this.Count; i++)
            {
                this.GetItem(i).WriteXml(writer);
            }
            writer.WriteEndElement();
        }


        internal const string XmlStartName = "RoutePathCollection";
        #endregion

       
        public IEnumerator<IAtomicRoutePath> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }

        public bool IsOnRoute(string fieldName)
        {
            // A blank or unknown name gives false here instead of throwing, unlike Compare.
            return (IndexOf(fieldName) >= 0);
        }

        public IAtomicRoutePath GetRoutePath(string fieldName)
        {
            int index = IndexOf(fieldName);
            if (index >= 0)
            {
                // With duplicate names the first path in route order is returned, since IndexOf
                // stops at the first match.
                return (this[index]);
            }
            return (null);
        }

        internal static void CheckFieldIndex(int index, string fieldName)
        {
            if (index < 0)
            {
                // The message uses the name as passed, so a null name shows as an empty field
                // name.
                throw new ArgumentException(string.Format("Field {0} is not on route", fieldName));
            }
        }

        /// <summary>
        /// Throws ArgumentException if either field is off the route. A negative result means
        /// fieldName1 comes before fieldName2. For example, indexes 2 and 5 give -3.
        /// </summary>
        public int Compare(string fieldName1, string fieldName2)
        {
            int index1 = IndexOf(fieldName1);
            CheckFieldIndex(index1, fieldName1);
            int index2 = IndexOf(fieldName2);
            CheckFieldIndex(index2, fieldName2);
            // When both names resolve to the same path, as with "Age" and "AGE", the result is
            // zero.
            return index1 - index2;
        }
    }
}
