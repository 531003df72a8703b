/*
 * Abstract base for the values stored in a FillValueDictionary.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  internal abstract class FillValue
  {
    protected FillValue() 
    {
    }
  }

}
