namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// An editable classification field.
    /// </summary>
    public class ClassificationField : DataField
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="ClassificationField"/> class.
      /// </summary>
      /// <param name="name">The name of the field.</param>
      /// <param name="isCritical">A value indicating whether the field is critical or not.</param>
      /// <param name="valueType">The type of the field.</param>
      /// <param name="isRequired">A value indivating whether the field needs to be answered.</param>
        public ClassificationField(string name, PritaNor.Blaise.Meta.ValueTypes.ValueType valueType, bool isCritical, bool isRequired, ObjectDefinitions.FieldOrigin origin = ObjectDefinitions.FieldOrigin.Route)
            : base(name, valueType, isCritical, isRequired, origin)
        {
        }
    }
}
