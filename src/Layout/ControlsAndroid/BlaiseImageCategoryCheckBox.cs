using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  /// <summary>
  /// A category shown as a check box image beside its text: a click answers it as the category button
  /// does (sets the enumeration's code, or adds or removes the code in a set), and it shows checked while
  /// the field holds the code.
  /// </summary>
  public class BlaiseImageCategoryCheckBox : BlaiseCategoryButton
  {
    private readonly BaseCategory _category;

    public BlaiseImageCategoryCheckBox(Context context, BaseCategory category, IBaseControl baseControl) : base(context, category, baseControl)
    {
      _category = category;
      Text = category.Text;
    }

    public bool Checked
    {
      get { return _category.IsSelected; }
    }
  }
}
