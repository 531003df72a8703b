/*
 * Holds runtime name expressions and builds them from model name expressions or from XML. Each
 * Init overload passes every model item to the single-item Init. That Init converts the item using
 * this collection's MetaEntity and ObjectScope, so both must be set before any Init call. A
 * conversion that does not give a NameExpression is skipped silently. The items' text can be
 * folded into a checksum.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using blaise = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class NameExpressionCollection : GenericExpressionCollection<NameExpression, INameExpression>, INameExpressionCollection
    {
        #region Xml

        protected override NameExpression GetNextItem(XmlReader reader)
        {
            // The expression reader picks the concrete type from the element ahead. Any element
            // that is not a name expression comes back as null here.
            return Expression.GetExpressionAhead(reader) as NameExpression;
        }

        protected override string XmlStartElementName { get {return nameof(NameExpressionCollection); } }

        #endregion Xml

        internal void Init(PritaNor.Blaise.Meta.Model.INameExpressionCollection fieldNames)
        {
            foreach (blaise.INameExpression item in fieldNames)
            {
                Init(item);
            }
        }

        internal void Init(blaise.INameExpression nameExpression)
        {
            // Conversion runs in two steps: Convert builds the runtime expression, then
            // GetExpression resolves it in the scope. The `as` cast gives null for any other
            // expression kind, which the check below drops instead of adding.
            NameExpression expression = Expression.Convert(nameExpression, this.MetaEntity, this.ObjectScope).GetExpression(this.ObjectScope) as NameExpression;
            if (expression != null)
            {
                this.Add(expression);
            }
        }

        internal void Init(IList<blaise.INameExpression> names)
        {
            for (int counter = 0; counter < names.Count; counter++)
            {
                Init(names[counter]);
            }
        }

        internal void UpdateChecksum(Checksum checksum)
        {
            foreach (NameExpression item in this)
            {
                // Only each item's ToString text feeds the checksum, in collection order.
                // Reordering the same names gives a different checksum.
                checksum.Next(item.ToString());
            }
        }

        #region INameExpressionCollection Members

        /// <summary>
        /// Explicit implementations expose the items as INameExpression without hiding the typed
        /// members of the base collection.
        /// </summary>
        int INameExpressionCollection.Count
        {
            get { return this.Count; }
        }

        INameExpression INameExpressionCollection.this[int index]
        {
            get { return this[index]; }
        }
        #endregion
    }
}
