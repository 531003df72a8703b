/*
 * Both tests load the main layout into a fresh Activity before any lookup. The theory checks that
 * each id resolves to a view of the exact expected type, and the fact inflates the context menu
 * into the survey toolbar and checks that every listed item exists.
 */
using System;
using Android.App;
using Android.Widget;
using Xunit;
using Resource = PritaNor.Blaise.Runtime.DepAndroid2.Resource;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace PritaNor.Blaise.Tests.Stubs
{
    /// <summary>
    /// The Android stand-in inflates the app's own main layout and menu into the views and items that
    /// MainActivity.OnCreate and its survey toolbar look up.
    /// </summary>
    public class AndroidLayoutTests
    {
        /// <summary>
        /// Each InlineData row runs as its own case, pairing one resource id with one view type.
        /// </summary>
        [Theory]
        [InlineData(Resource.Id.toolbar, typeof(Toolbar))]
        [InlineData(Resource.Id.toobar_surveyInContext, typeof(Toolbar))]
        [InlineData(Resource.Id.mylistview, typeof(ListView))]
        [InlineData(Resource.Id.progressBar, typeof(ProgressBar))]
        public void MainLayoutHoldsEachViewMainActivityLooksUp(int id, Type viewType)
        {
            var activity = new Activity();
            activity.SetContentView(Resource.Layout.main);

            var view = activity.FindViewById(id);

            Assert.NotNull(view);
            // IsType demands the exact runtime type, so a subclass of the expected view fails.
            Assert.IsType(viewType, view);
        }

        [Fact]
        public void ContextMenuHoldsEachItemTheSurveyToolbarShows()
        {
            var activity = new Activity();
            activity.SetContentView(Resource.Layout.main);
            var toolbar = activity.FindViewById<Toolbar>(Resource.Id.toobar_surveyInContext);

            // Menu holds no items until this inflation runs.
            toolbar.InflateMenu(Resource.Menu.context_menu);

            foreach (var id in new[] { Resource.Id.menu_InstallSurvey, Resource.Id.menu_StartSurvey, Resource.Id.menu_UploadSurvey,
                Resource.Id.menu_DeleteSurveyData, Resource.Id.menu_DownloadData, Resource.Id.menu_RemoveSurvey,
                Resource.Id.menu_browse_instrument, Resource.Id.menu_SurveyDetails })
            {
                // Only presence is checked, not item order or visibility.
                Assert.NotNull(toolbar.Menu.FindItem(id));
            }
        }
    }
}
