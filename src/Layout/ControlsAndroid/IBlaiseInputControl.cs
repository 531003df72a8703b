using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// An input control bound to a field: it reports whether the user changed its value and, when
    /// AutoEnter is set, raises ValueComplete once the answer is complete.
    /// </summary>
    public interface IBlaiseInputControl
    {
        DataField Field { get; }

        DataKind DataKind { get; }

        bool AutoEnter { get; }

        bool Changed { get; }

        void ClearChanged();

        event BlaiseControlRoutedEventHandler ValueComplete;
    }
}
