namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Definition of a field property
    /// </summary>
    public interface IFieldPropertyDefinition : IObjectDefinition, IObjectInformation
    {
        /// <summary>
        /// Kind if data of the field porperty
        /// </summary>
        FieldPropertyDataKind DataKind { get; }

        /// <summary>
        /// Type name of the field property value
        /// </summary>
        IBaseTypeName TypeName { get; }
    }
}
