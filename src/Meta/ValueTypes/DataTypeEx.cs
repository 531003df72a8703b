namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Data type names beside <see cref="DataType"/>, read cast to DataType (the Layout.ControlsAndroid sliders).
    /// </summary>
    public enum DataTypeEx
    {
        /// <summary>
        /// The decimal number kind, the REAL data type.
        /// </summary>
        Decimal = DataType.Real
    }
}
