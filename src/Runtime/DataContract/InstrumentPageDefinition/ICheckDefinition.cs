namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   /// <summary>
   /// Minimal view shared by all three check versions, giving only the index range.
   /// </summary>
   public interface ICheckDefinition
   {
      int MaxIndex { get; set; }

      int MinIndex { get; set; }
   }
}
