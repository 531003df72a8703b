/*
 * Provides a button that, when clicked, writes its special answer's name into the data value of
 * the field that the answer refers to; the Field property exposes that same field.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseSpecialAnswerButton : BlaiseActionsButton, IHasMeasuredControl, IHasSizeConstraints, ICalculatesTextSize, IContainsRichText, ICalculatesSize
  {
    private GradientDrawable _background;
    private MeasuredControl _measuredControl;

    public SpecialAnswer SpecialAnswer { get; set; }

    /// <summary>
    /// Passes null as the base button's second argument and attaches the click handler once.
    /// </summary>
    public BlaiseSpecialAnswerButton(Context context, SpecialAnswer specialAnswer, IBaseControl baseControl) : base(context,null,baseControl) {
      this.SpecialAnswer = specialAnswer;
      Click += BlaiseSpecialAnswerButton_Click;
    }

    /// <summary>
    /// Enumeration and set values are cast to their own interfaces so that their SpecialAnswer
    /// member receives the name; any other value uses the member on the general data value.
    /// SpecialAnswer and its Field must be set before a click.
    /// </summary>
    void BlaiseSpecialAnswerButton_Click(object sender, EventArgs e) {
      if (SpecialAnswer.Field.DataValue is IEnumerationValue)
        (SpecialAnswer.Field.DataValue as IEnumerationValue).SpecialAnswer = SpecialAnswer.AnswerName;
      else if (SpecialAnswer.Field.DataValue is ISetValue)
        (SpecialAnswer.Field.DataValue as ISetValue).SpecialAnswer = SpecialAnswer.AnswerName;
      else
        SpecialAnswer.Field.DataValue.SpecialAnswer = SpecialAnswer.AnswerName;
    }

    #region IHasMeasuredControl Members

    public PritaNor.Blaise.Layout.RenderInformation.Field Field {
      get { return SpecialAnswer.Field; }
    }

    #endregion
  }
}
