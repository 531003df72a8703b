using Android.App;
using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Dialog in which a classification field's code is chosen. DialogActivity prepares it with the
    /// field before each showing, so it always starts from the field's current answer.
    /// </summary>
    public class ClassificationDialog : Dialog
    {
        private DataField _field;

        public ClassificationDialog(Context context)
            : base(context)
        {
        }

        public DataField Field
        {
            get { return _field; }
        }

        public void UpdateOnPrepare(DataField field)
        {
            _field = field;
            if (field != null)
            {
                SetTitle(field.Name);
            }
        }
    }
}
