using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules
{
    /// <summary>
    /// FieldName may be null, and PropertyName is null exactly when the whole field is targeted
    /// rather than one property.
    /// </summary>
    public interface IFieldAssignment : IRule
    {

        /// <summary>
        /// <para>
        /// Gets or sets the name of the field being assigned.
        /// </para><de>
        /// <para>
        /// <para>This member can be <b>null</b>.</para>
        /// </para></de>
        /// </summary>
        string FieldName
        {
            // A null FieldName is allowed, so consumers must check it before resolving the field.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the name of the DataContract property of <see cref="FieldName"/> whose
        /// value should be updated. The default value is "EditValue".
        /// </para><de>
        /// <para>This property is <b>null</b> if and only if the assignment
        /// targets the whole field.</para>
        /// </de>
        /// </summary>
        string PropertyName
        {
            // The documented default is "EditValue"; null means the assignment applies to the
            // whole field.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Gets or sets the value that the assignment will set to the <see cref="PropertyName"/> of
        /// the field named <see cref="FieldName"/>.
        /// </para><de>
        /// <para>
        /// In situations where an assignment must have legacy behaviour, this member can be <b>null</b>.
        /// </para></de>
        /// </summary>
        IExpression GetRightHandSide();

    }

}
