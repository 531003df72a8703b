using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;

using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using IClassificationItemCollection = PritaNor.Blaise.Meta.Model.IClassificationItemCollection;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;
using IClassificationType = PritaNor.Blaise.Meta.Model.IClassificationType;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Runtime version of blaise::Meta::Expressions::ClassificationConstant
    /// </summary>
    public class ClassificationConstantExpression : UserTypeConstantExpression<string>, IClassificationConstantExpression
    {
        /// <summary>
        /// Holds the item level to search on the next Init call; each successful Init descends one
        /// level.
        /// </summary>
        private IClassificationItemCollection _items;

        /// <summary>
        /// Implementation of TypedConstantExpression<string>.ToValue
        /// </summary>
        /// <seealso cref="TypedConstantExpression<string>.ToValue"/>
        internal override string ToValue(string value) { return value; }

        /// <summary>
        /// Implementation of TypedConstantExpression<string>.ToXml
        /// </summary>
        /// <seealso cref="TypedConstantExpression<string>.ToXml"/>
        internal override string ToXml(string value) { return value; }

        /// <summary>
        /// Implementation of IExpression.ExpressionStructure
        /// </summary>
        /// <seealso cref="IExpression.ExpressionStructure"/>
        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Classification; }
        }

        /// <summary>
        /// Implementation of IExpression.AddString
        /// </summary>
        /// <seealso cref="IExpression.AddString"/>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            builder.Append(this.Value);
        }

        /// <summary>
        /// Method called from ExpressionConverter to initialize this
        /// </summary>
        /// <remarks>
        /// oldNameExpression has attribute atomic_name of part of it, used to find a specified
        /// ClassificationItem
        /// After finding the ClassificationItem, set the collection for its children
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Exists in old version.")]
        internal void Init(Model.IAtomicNameExpression oldNameExpression)
        {
            // Only the first call determines the type and the top-level items; later calls walk
            // nested items.
            if (_items == null)
            {
                // Throws NullReferenceException if the unfolded type is not a classification type.
                IClassificationType aType = TypeUtils.Unfold(oldNameExpression.BlaiseType) as IClassificationType;
                _items = aType.Items;

                // Only a named classification type is recorded as this constant's type name.
                if (oldNameExpression.BlaiseType.TypeStructure == Meta.Model.TypeStructure.Classification)
                    ((ISetTypeName)this).SetTypeName(Types.TypeName.Convert(oldNameExpression.BlaiseType as INameType));
            }

            // Example: calling Init with "A" and then with "B" sets Value to the full code of item
            // B inside A and leaves B's children for the next call.
            int index = _items.IndexOf(oldNameExpression.Name);
            if (index >= 0)
            {
                this.Value = _items[index].FullCode;
                _items = _items[index].Items;
            }
            else
                throw new ArgumentException("ClassificationItem " + oldNameExpression + " not found");
        }

        /// <summary>
        /// Implementation of Expression.Create
        /// </summary>
        /// <seealso cref="Expression.Create"/>
        protected override Expression Create()
        {
            return new ClassificationConstantExpression();
        }
    }
}
