using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  /// <summary>
  /// A special answer shown as a check box image: a click gives the field this special answer, as the
  /// special answer button does, and it shows checked while the field holds it.
  /// </summary>
  public class BlaiseImageSpecialAnswerCheckBox : BlaiseSpecialAnswerButton
  {
    public BlaiseImageSpecialAnswerCheckBox(Context context, SpecialAnswer specialAnswer, IBaseControl baseControl) : base(context, specialAnswer, baseControl)
    {
    }

    public bool Checked
    {
      get { return SpecialAnswer.IsSelected; }
    }
  }
}
