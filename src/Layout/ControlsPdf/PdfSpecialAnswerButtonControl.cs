/*
 * Holds the special answer tied to a special-answer button in the PDF. It overrides no drawing, so
 * the base control renders it and SpecialAnswer is only stored.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfSpecialAnswerButtonControl : PdfBaseControl<ISpecialAnswerButton>
    {
        #region Constructors

        public PdfSpecialAnswerButtonControl(ISpecialAnswerButton control, SpecialAnswer specialAnswer, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
            SpecialAnswer = specialAnswer;
        }

        #endregion

        #region Properties

        public SpecialAnswer SpecialAnswer { get; set; }

        #endregion
    }
}
