/*
 * A label-based button that, when clicked, hands its action handler to whoever subscribed through
 * IActionsControl.StartActions. The constructor wires the click only when a handler is given, and
 * the click raises the event only when that handler holds at least one action.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseActionsButton : BlaiseLabel, IActionsControl, IHasActions, IHasMeasuredControl, ICalculatesSize, IHasSizeConstraints, ICalculatesTextSize, IContainsRichText, IMediaControl
  {
    public event EventHandler<ActionsEventArgs> HandleEvent;
    private ActionsEventHandler _onActionHandler;

    public BlaiseActionsButton(Context context, ActionsEventHandler actionEventHandler, IBaseControl baseControl ) : base(context, baseControl)
    {
      if (null != actionEventHandler)
      {
        // Without a handler no click listener is attached here, so subclasses that pass null get
        // no action events from this class.
        this.Click += this_Click;
        this.OnActionHandler = actionEventHandler;
      }

      Gravity = GravityFlags.Center;     
    }

    public ActionsEventHandler OnActionHandler
    {
      get
      {
        return _onActionHandler;
      }

      set
      {
        _onActionHandler = value;
      }
    }

    public override void CreateView()
    {
      base.CreateView();
    }

    private void this_Click(object sender, EventArgs e)
    {
      try
      {
        // Fires only when someone subscribed, a handler is set and its Actions is non-null and
        // non-empty; any exception from these checks or from a subscriber is caught and dropped.
        if (null != HandleEvent && null != OnActionHandler)
        {
          if (null != OnActionHandler.Actions)
          {
            if (OnActionHandler.Actions.Count() > 0)
            {
              HandleEvent(this, new ActionsEventArgs(OnActionHandler));
            }
          }
        }
      }
      catch (System.Exception)
      {
      }
    }

    /// <summary>
    /// Explicit interface event that forwards every subscription and unsubscription to HandleEvent.
    /// </summary>
    event EventHandler<ActionsEventArgs> IActionsControl.StartActions
    {
      add
      {
        this.HandleEvent += value;
      }
      remove
      {
        this.HandleEvent -= value;
      }
    }

    #region IHasID Members

    public string ID
    {
      get { return _measuredControl.BaseControl.ID; }
    }

    #endregion

  }
}
