/*
 * Shows a button that suppresses the check behind the first relevant error of a route item
 * collection, and hides the button when there is nothing to suppress. Update binds to the
 * collection's error list and applies its current first error at once. Each later change reassigns
 * Error, which rebuilds the button's single action and re-subscribes to the error's check. The
 * parameterless Update then sets visibility from that check's state.
 */
using Android.Content;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class RouteItemsSuppressButtonControl : BlaiseActionsButton
    {
        
        private RouteItemCollection _routeItems;
        private Error _activeError;
        private GroupErrorCollection _errors;
        private bool _includeGroupErrors;
        private UpdateCheck _updateCheck;

        public RouteItemsSuppressButtonControl(Context context, ActionsEventHandler eventHandler, IBaseControl baseControl, 
                                               RouteItemCollection routeItems, bool includeGroupErrors = true)
            : base(context, eventHandler, baseControl)
        {
            // This control fills the new handler's action list itself whenever the error changes.
            OnActionHandler = new ActionsEventHandler();
            _routeItems= routeItems;
            _includeGroupErrors = includeGroupErrors;
            Update(_routeItems, _includeGroupErrors);
        }

        public void Update(RouteItemCollection routeItems, bool includeGroupErrors = true) {
            if (_errors != null)
                _errors.PropertyChanged -= Errors_PropertyChanged;
            _includeGroupErrors = includeGroupErrors;
            _routeItems = routeItems;
            _activeError = null;
            if (_routeItems != null)
            {
                _errors = _routeItems.GetErrors(_includeGroupErrors);
                // The current error is applied before subscribing, so the button is already
                // correct straight after binding.
                UpdateError();
                _errors.PropertyChanged += Errors_PropertyChanged;
            }
        }

        private void Errors_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateError();
        }

        private void UpdateError() {
            Error = _errors.FirstRelevant;
        }

        public Error Error
        {
            set
            {
                if (_updateCheck != null) {
                    // Detaching from the old check stops its Changed events from toggling this
                    // button after the error has moved on.
                    _updateCheck.Changed -= _updateCheck_Changed;
                }
                if (value != null) {
                    _updateCheck = value.UpdateCheck;
                    if (_updateCheck != null) {
                        // The single action carries the check's name, which ties it to exactly
                        // this error's check.
                        var suppressSignalAction = new SuppressSignalAction();
                        suppressSignalAction.CheckName.SetTypedExplicit(_updateCheck.Name);
                        OnActionHandler.Actions = new ActionCollection();
                        OnActionHandler.Actions.Add(suppressSignalAction);
                        _updateCheck.Changed += _updateCheck_Changed;
                    }
                    else
                    {
                        OnActionHandler.Actions = null;
                    }
                }
                else
                {
                    OnActionHandler.Actions = null;
                    // A null error leaves no check, so Update below hides the button.
                    _updateCheck = null;
                }

                Update();
            }
        }

        void _updateCheck_Changed(object sender, UpdateCheckEventArgs e) {
            Update();
        }

        private void Update() {
            // Hidden when there is no check, its error is no longer relevant, or it is already
            // suppressed. Both the layout model's visibility and the native view are set, so
            // measurement and display agree.
            if (_updateCheck == null || !_updateCheck.Error.IsRelevant || _updateCheck.IsSuppressed) {
                ((IBaseControl)MeasuredControl).Visibility = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility.Collapsed;
                this.SetVisibility(false);
            }
            else
            {
                ((IBaseControl)MeasuredControl).Visibility = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility.Visible;
                this.SetVisibility(true);
            }
        }
    }
}
