/*
 * Builds in code the row view for the category drop-down: a LinearLayout filling its parent that
 * holds one left-aligned TextView tagged "description", which the adapter finds by that tag to set
 * the text.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	internal static class LayoutHelper
	{
		internal static LinearLayout CreateCategoryDropDownListItem()
		{
			LinearLayout listItem = new LinearLayout(Helper.Context);
			listItem.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			TextView descriptionView = CreateDescriptionTextView();
			listItem.AddView(descriptionView, ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.MatchParent);

			return listItem;
		}

		internal static TextView CreateDescriptionTextView()
		{
			TextView txtDescription = new TextView(Helper.Context);            
			txtDescription.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.MatchParent);
			// FieldPropertyCategoryAdapter looks this view up by this exact tag, so both must stay
			// the same.
			txtDescription.Tag = "description";
			txtDescription.Gravity = GravityFlags.Left;
			return txtDescription;
		}



	}
}
