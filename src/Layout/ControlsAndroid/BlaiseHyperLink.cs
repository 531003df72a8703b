/*
 * Label that starts its configured actions when clicked. A click raises HandleEvent only when it
 * has a subscriber and the action handler holds at least one action. The explicit StartActions
 * event adds and removes handlers on HandleEvent, so subscribers through IActionsControl get the
 * same event.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Text;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;
using EventHandler = System.EventHandler;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseHyperLink : BlaiseLabel, IActionsControl
    {
        private string _href;
        public event EventHandler<ActionsEventArgs> HandleEvent;

        #region Interface IActionsControl

        public ActionsEventHandler OnActionHandler { get; set; }

        #endregion

        public BlaiseHyperLink(Context context, ActionsEventHandler actionEventHandler, IBaseControl baseControl)
            : base(context, baseControl)
        {
           
            Click += new EventHandler(BlaiseHyperLink_Click);
            OnActionHandler = actionEventHandler;
            // Assigned after the base constructor, so this is the measured control that ID reads.
            _measuredControl = new MeasuredControl(this, baseControl);
        }

        private void BlaiseHyperLink_Click(object sender, EventArgs e)
        {
            // A click does nothing when there is no subscriber, no handler, a null action list or
            // an empty action list.
            if (HandleEvent != null && OnActionHandler != null && OnActionHandler.Actions != null && OnActionHandler.Actions.Count() > 0)
                HandleEvent(this, new ActionsEventArgs(OnActionHandler));
        }

        event EventHandler<ActionsEventArgs> IActionsControl.StartActions
        {
            add { HandleEvent += value; }
            remove { HandleEvent -= value; }
        }

        #region IHasMeasuredControl Members

        public string ID
        {
            get { return _measuredControl.ID; }
        }

        #endregion
    }
}
