using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  /// <summary>
  /// A special answer shown as a radio button image; it answers and shows its state as the image check
  /// box does.
  /// </summary>
  public class BlaiseImageSpecialAnswerRadioButton : BlaiseImageSpecialAnswerCheckBox
  {
    public BlaiseImageSpecialAnswerRadioButton(Context context, SpecialAnswer specialAnswer, IBaseControl baseControl) : base(context, specialAnswer, baseControl)
    {
    }
  }
}
