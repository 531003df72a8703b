/*
 * Declares the custom actions of the 2016/03 and 2016/06 generations; each carries a serialized
 * array of CustomProperty2 and hands it out as ICustomProperty values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class CustomAction201603 : Action201603, ICustomAction
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.Custom; }
    }

    [DataMember]
    public CustomProperty2[] CustomProperties { get; set; }

    /// <summary>
    /// Returns the stored array itself, converted to IEnumerable of ICustomProperty. Callers
    /// therefore see the same instance, and get null when no properties were deserialized.
    /// </summary>
    public IEnumerable<ICustomProperty> GetCustomProperties()
    {
      return CustomProperties;
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class CustomAction201606 : Action201606, ICustomAction
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.Custom; }
    }

    [DataMember]
    public CustomProperty2[] CustomProperties { get; set; }

    /// <summary>
    /// Same as in the 2016/03 class: returns the array itself, or null when CustomProperties was
    /// not set.
    /// </summary>
    public IEnumerable<ICustomProperty> GetCustomProperties()
    {
      return CustomProperties;
    }
  }
}
