/*
 * Declares one abstract event-handler base for each contract namespace; each base holds only a
 * serialized Name and registers its actions-handler subclass as a known type.
 */
using System;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  /// <summary>
  /// KnownType lets the serializer accept an ActionsEventHandler5 wherever EventHandler5 is the
  /// declared type; without it, that derived type would be rejected.
  /// </summary>
  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  [KnownType(typeof(ActionsEventHandler5))]
  public abstract class EventHandler5 : IEventHandler
  {
    /// <summary>
    /// Name is the only data each handler base declares, and it stays null if its element is
    /// absent.
    /// </summary>
    [DataMember]
    public string Name { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  [KnownType(typeof(ActionsEventHandler6))]
  public abstract class EventHandler6 : IEventHandler
  {
    [DataMember]
    public string Name { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  [KnownType(typeof(ActionsEventHandler201511))]
  public abstract class EventHandler201511 : IEventHandler
  {
    [DataMember]
    public string Name { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  [KnownType(typeof(ActionsEventHandler201603))]
  public abstract class EventHandler201603 : IEventHandler
  {
    [DataMember]
    public string Name { get; set; }
  }

  /// <summary>
  /// The 2016/06 base follows the same pattern, registering ActionsEventHandler201606 as its known
  /// subtype.
  /// </summary>
  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  [KnownType(typeof(ActionsEventHandler201606))]
  public abstract class EventHandler201606 : IEventHandler
  {
    [DataMember]
    public string Name { get; set; }
  }
}
