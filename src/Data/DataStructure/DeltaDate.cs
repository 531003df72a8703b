namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A difference between two dates in years, months and days
  /// </summary>
  public class DeltaDate
  {
    /// <summary>
    /// Internal constructor, so only this assembly creates these; the fields start at zero.
    /// </summary>
    internal DeltaDate()
    {
    }

    public int Years { get; set; }

    public int Months { get; set; }

    public int Days { get; set; }
  }
}
