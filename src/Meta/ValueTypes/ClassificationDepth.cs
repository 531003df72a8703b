/*
 * Holds a classification depth as a kind plus a level, which start as Any and 1; the level setter
 * keeps the level at one or more.
 */
using PritaNor.Blaise.Layout.Shared;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class ClassificationDepth : IClassificationDepth
  {
    private int _value;
    
    public ClassificationDepth()
    {
      Kind = ClassificationDepthKind.Any;
      Value = 1;
    }
    
    [DataMember]public ClassificationDepthKind Kind { get; set; }

    [DataMember]public int Value 
    { 
      get {return _value;} 
      set 
      {
        // Values below 1 are ignored silently, so setting 0 or -3 leaves the previous level in
        // place.
        if (value >= 1)
        {
          _value = value;
        }
      } 
    }
  }
}
