using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  /// <summary>
  /// Fill value for an enumeration answer; it carries its own nested text fills so the
  /// enumeration's text can have placeholders filled too.
  /// </summary>
  internal class EnumerationFillValue : FillValue
  {
    private FillValueDictionary _textFills;

      /// <summary>
      /// The nested dictionary is created up front so TextFills is never null and callers can add
      /// to it directly.
      /// </summary>
      public EnumerationFillValue()
      {
          _textFills = new FillValueDictionary();
      }

    /// <summary>
    /// Value = the enumerationValue
    /// </summary>
    public IntegerAnswerValue Value { get; set; }

    /// <summary>
    /// Dictionary containing the text fills
    /// </summary>
    public FillValueDictionary TextFills { get { return _textFills; } }
    
    /// <summary>
    /// TypeName of the enumeration
    /// </summary>
    public string TypeName { get; set; }
    
    /// <summary>
    /// Filename of the enumeration type
    /// </summary>
    public string FileName { get; set; }
  }
}
