namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// This is an internal class and should not be used in api code.
  /// </summary>
  internal class FunctionResultDefinition : TypedObjectDefinition, IFunctionResultDefinition
  {
    /// <summary>
    /// A function result has no per-index information, so callers must handle null.
    /// </summary>
    public override TypedObjectInformation GetObjectInformation(int index)
    {
      return null;
    }

    public override ObjectStructure ObjectStructure
    {
      get { return ObjectStructure.FunctionResult; }
    }
  }
}
