/*
 * Shows the first relevant error of a route item collection as label text, optionally limited to
 * certain error kinds. Update attaches to the collection's error list, and the text changes only
 * when that list raises PropertyChanged. The constructor calls Update but sets no text of its own.
 */
using System.Collections.Generic;
using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class RouteItemsErrorTextControl : BlaiseLabel
    {
        private RouteItemCollection _routeItems;
        private GroupErrorCollection _errors;
        private List<ErrorKind> _errorFilter;
        private string _routeErrorText;
        private Error _activeError;
        private bool _includeGroupErrors;

        public RouteItemsErrorTextControl(Context context, RouteItemCollection routeItems, IBaseControl baseControl, bool includeGroupErrors = true, List<ErrorKind> filter = null)
            : base(context, baseControl) {
            Update(routeItems, includeGroupErrors, filter);
        }

        public string RouteErrorText {
            get { return _routeErrorText; }
            set { _routeErrorText = value; }
        }

        public void Update(RouteItemCollection routeItems, bool includeGroupErrors = true, List<ErrorKind> filter = null) {
            // Detaching first stops an earlier collection from still driving this label after a
            // swap.
            if (_errors != null) {
                _errors.PropertyChanged -= Errors_PropertyChanged;
            }
            _includeGroupErrors = includeGroupErrors;
            if (filter != null && filter.Count > 0) {
                // The filter is copied, so later edits to the caller's list have no effect; an
                // empty list means no filtering.
                _errorFilter = new List<ErrorKind>();
                foreach (ErrorKind error in filter) {
                    _errorFilter.Add(error);
                }
            }
            else {
                _errorFilter = null;
            }
            _routeItems = routeItems;
            // Clearing the active error makes the next change notification able to rewrite the
            // text.
            _activeError = null;
            if (_routeItems != null) {
                _errors = _routeItems.GetErrors(_includeGroupErrors);
                _errors.PropertyChanged += Errors_PropertyChanged;
            }
        }

        private void Errors_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            var errorToActivate = _errors.FirstRelevant;
            // A first relevant error of an excluded kind blanks the text rather than falling
            // through to a later error.
            if (_errorFilter != null && errorToActivate != null && !_errorFilter.Contains(errorToActivate.ErrorKind)) {
                errorToActivate = null;
            }
            // Text is rewritten only when the chosen error differs from the active one.
            if (errorToActivate != _activeError) {
                _activeError = errorToActivate;
                if (errorToActivate != null) {
                    string txt = errorToActivate.Text;
                    if (errorToActivate.ErrorKind == ErrorKind.Route && !string.IsNullOrEmpty(RouteErrorText)) {
                        txt = RouteErrorText;
                    }
                    // An error with empty text still becomes the active error but leaves the
                    // previous label text in place.
                    if (!string.IsNullOrEmpty(txt)) {
                        Text = txt;
                    }
                    return;
                }
                Text = string.Empty;
            }
        }
    }
}
