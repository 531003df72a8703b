using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Measurement
{
    /// <summary>
    /// This interface is used between measurement controls and use controls.
    /// It gives access to the underlying measurement control.
    /// </summary>
    public interface IHasMeasuredControl
    {
        // Property to store the underlying measurement control.
        IMeasuredControl MeasuredControl { get; set; }

        // Method called to create the view.
        void CreateView();

        // Method called to refresh the view.
        void RefreshView();
    }
}
