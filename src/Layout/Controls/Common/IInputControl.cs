namespace PritaNor.Blaise.Layout.Controls.Common
{
    /// <summary>
    /// A native input control, bound to a field by its name.
    /// </summary>
    public interface IInputControl
    {
        string FieldName { get; }
    }

    /// <summary>
    /// A native input control that may be bound to a field property (its value or its category)
    /// instead of to the field itself.
    /// </summary>
    public interface IInputControl2 : IInputControl
    {
        string FieldPropertyName { get; }

        InputControlTarget2 Target2 { get; }
    }

    /// <summary>
    /// What an input control is bound to.
    /// </summary>
    public enum InputControlTarget2
    {
        Field,
        FieldPropertyValue,
        FieldPropertyCategory,
    }
}
