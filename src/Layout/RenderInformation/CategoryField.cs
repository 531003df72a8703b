namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// An editable field of a particular type.
    /// </summary>
    public class CategoryField : DataField
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="CategoryField"/> class.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="valueType">The type of the field.</param>
        /// <param name="isCritical">A value indicating whether the field is critical.</param>
        /// <param name="isRequired">A value indicating whether the field must be answered.</param>
        public CategoryField(string name, PritaNor.Blaise.Meta.ValueTypes.ValueType valueType, bool isCritical, bool isRequired, ObjectDefinitions.FieldOrigin origin = ObjectDefinitions.FieldOrigin.Route) : base(name, valueType, isCritical, isRequired, origin)
        {
        }
    }
}
