/*
 * Holds function results by name and creates each one from its definition; Init clears every
 * result already created.
 */
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class IdentifiableFunctionResultCollection :
     NamedDataObjectCollection<FunctionResult>
  {
    protected override FunctionResult CreateItem(IObjectDefinition definition, CheckMode mode)
    {
      return new FunctionResult(definition as IFunctionResultDefinition);
    }

	internal void Init()
	{
	  foreach (FunctionResult result in this)
	  {
	    result.Clear();
	  }
	}
  }
}
