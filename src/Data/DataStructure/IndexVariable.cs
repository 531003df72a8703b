/*
 * A name and integer value pair. The copy constructor takes both from another instance, or keeps
 * the defaults when given null.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
  public class IndexVariable
  {
    internal IndexVariable()
    {
    }

    internal IndexVariable(IndexVariable other)
    {
      if (other != null)
      {
        this.Name = other.Name;
        this.Value = other.Value;
      }
    }

    public int Value { get; set; }
    public string Name { get; set; }
  }
}
