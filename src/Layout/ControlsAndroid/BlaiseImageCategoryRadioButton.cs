using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  /// <summary>
  /// A category shown as a radio button image; it answers and shows its state as the image check box
  /// does.
  /// </summary>
  public class BlaiseImageCategoryRadioButton : BlaiseImageCategoryCheckBox
  {
    public BlaiseImageCategoryRadioButton(Context context, BaseCategory category, IBaseControl baseControl) : base(context, category, baseControl)
    {
    }
  }
}
