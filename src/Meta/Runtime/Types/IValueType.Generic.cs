namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface IValueType<T> : IValueType
  {
    bool IsValid(T value);

    /// <summary>
    /// Returns the string value representation of the specified <typeparamref name="T"/> object
    /// which is suitable for e.g. composing a key for a dictionary of the same type as this collection.
    /// </summary>
    /// <param name="value">
    /// The value to convert.
    /// </param>
    /// <returns>
    /// The string value representation of <paramref name="value"/> .
    /// </returns>
    string ToKeyValue(T value);
  }
}
