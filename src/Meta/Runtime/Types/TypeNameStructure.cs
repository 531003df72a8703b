/*
 * Lists the six kinds of type name structure, from Datamodel through Setup.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public enum TypeNameStructure
  {
    Datamodel,
    Library,
    System,
    External,
    Extended,
	Setup
  }
}
