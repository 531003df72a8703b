/*
 * Presents a wrapped classification type, passing its settings and set id to WrappedValueType and
 * forwarding every classification member to the original.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class WrappedClassificationType : WrappedValueType, IClassificationType
  {
    internal WrappedClassificationType(IClassificationType other, ISpecialAnswerSettingCollection settings, string specialAnswerSetId)
      : base(other, settings, specialAnswerSetId)
    {
    }

    private IClassificationType OriginalClas
    {
      get { return Original as IClassificationType; }
    }

    public int? DynamicLength
    {
      get { return OriginalClas.DynamicLength; }
    }

    public IClassificationDepth RequiredDepth
    {
      get { return OriginalClas.RequiredDepth; }
    }

    public IClassificationLevelCollection Levels
    {
      get { return OriginalClas.Levels; }
    }

    public IClassificationItemCollection Items
    {
      get { return OriginalClas.Items; }
    }

    public IClassificationItem GetItem(string code)
    {
      return OriginalClas.GetItem(code);
    }

    public int KeyLength
    {
      get { return OriginalClas.KeyLength; }
    }

    /// <summary>
    /// Validation and key conversion go straight to the original and do not consult the settings
    /// given to this wrapper.
    /// </summary>
    public bool IsValid(string value)
    {
      return OriginalClas.IsValid(value);
    }

    public string ToKeyValue(string value)
    {
      return OriginalClas.ToKeyValue(value);
    }
  }
}
