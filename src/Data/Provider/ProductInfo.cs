namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// The product version the XML data files name in their header comments: the version of this
  /// assembly.
  /// </summary>
  internal static class ProductInfo
  {
    internal static string Version
    {
      get { return typeof(ProductInfo).Assembly.GetName().Version.ToString(); }
    }
  }
}
