/*
 * A text box for a classification field that opens DialogActivity when clicked and relays requests
 * for child or parent classifications to its subscribers as events.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseClassificationTextBox : BlaiseTextBox, IBindToDataObject
  {
    public BlaiseClassificationTextBox(Context context, DataField field, IBaseControl baseControl) : base(context, field, baseControl, null)
    {
      this.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagAutoComplete;
      this.Click += this_Click;
    }

    private void this_Click(object sender, EventArgs e)
    {
      Intent intent = new Intent(Helper.Context, typeof(DialogActivity));
      // The data value object and this control are put on Helper before StartActivity, so they are
      // in place when the new activity starts.
      Helper.DataValueObject = _dataValueObject;
      Helper.ClassificationTextBox = this;
      Helper.Context.StartActivity(intent);  
    }

    public event EventHandler<RequestChildClassificationEventArgs> OnRequestChildClassification;

    public event EventHandler<RequestChildClassificationEventArgs> OnRequestParentClassification;

    public void RequestChildClassification(string parent, IBindToDataObject control, RetrieveClassificationsDelegate callback)
    {
      // With no subscriber the request is dropped and this method never calls the callback.
      if (null != OnRequestChildClassification)
      {
        // Args carry the parent code, this text box as the control, and the callback.
        OnRequestChildClassification(this, new RequestChildClassificationEventArgs()
        {
           ParentCode = parent,
           control = this,
           Delegate = callback
        });
      }       
    }

    public void RequestParentClassification(string parent, IBindToDataObject control, RetrieveClassificationsDelegate callback)
    {
      if (null != OnRequestParentClassification)
      {
        // The parent request reuses the child-request args type, again with this text box as the
        // control.
        OnRequestParentClassification(this, new RequestChildClassificationEventArgs()
        {
          ParentCode = parent,
          control = this,
          Delegate = callback
        });
      }       
    }

    public Dictionary<string, string> SystemTexts { get; set; }    

    public int DialogId
    {
      get 
      { 
        return 1003; 
      }
    }

    public event EventHandler<DialogEventArgs> OnStartDialog;
  }
}
