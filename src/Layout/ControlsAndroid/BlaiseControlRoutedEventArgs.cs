/*
 * Event data naming a field by index and name together with the input control that raised it;
 * IsAllowed starts true and is the one writable member, so handlers can set it to false.
 */
using System;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseControlRoutedEventArgs : EventArgs
  {
    private readonly int _blaiseFieldIndex;
    private readonly string _fieldname;
    private readonly IBlaiseInputControl _inputControl;

    public BlaiseControlRoutedEventArgs(int index, string fieldname, IBlaiseInputControl inputControl)
    {
      _blaiseFieldIndex = index;
      _fieldname = fieldname;
      IsAllowed = true;
      _inputControl = inputControl;
    }

    public int BlaiseFieldIndex
    {
      get
      {
        return _blaiseFieldIndex;
      }
    }

    public string FieldName
    {
      get
      {
        return _fieldname;
      }
    }

    public bool IsAllowed { get; set; }

    public IBlaiseInputControl InputControl
    {
      get
      {
        return _inputControl;
      }
    }
  }
}
