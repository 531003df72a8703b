/*
 * Holds the views of one survey list row together with the survey shown in it. It derives from
 * Java.Lang.Object so that it can be stored in a View's Tag.
 */
using Android.Widget;
using Java.Lang;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public class SurveyInfoViewHolder : Object
    {
        public TextView NameTextView;
        public ImageView ImageView;
        public TextView UrlTextView;
        public TextView ServerParkTextView;
        public TextView SurveyDetailsTextView;

        public Button ContextMenuButton;

        public SurveyInfo SurveyInfo { get; set; }
    }
}
