/*
 * Handler signature for routed control events, such as an input control's ValueComplete.
 */
namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public delegate void BlaiseControlRoutedEventHandler(object sender, BlaiseControlRoutedEventArgs e);
}
