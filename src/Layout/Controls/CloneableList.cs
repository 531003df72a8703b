/*
 * A List whose Clone copies each element through that element's own Clone, giving a deep copy.
 * Subclasses override Create so the copy has their type.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CloneableList<T> : List<T>, ICloneable where T : class, ICloneable
    {
        public CloneableList()
            : base()
        {}

        public virtual CloneableList<T> Create()
        {
            return new CloneableList<T>();
        }

        #region ICloneable Members

        public object Clone()
        {
            CloneableList<T> list = this.Create();
            foreach (T def in this)
            {
                // An element whose Clone returns something other than T is added as null.
                list.Add(def.Clone() as T);
            }
            return list;
        }

        #endregion
    }
}
