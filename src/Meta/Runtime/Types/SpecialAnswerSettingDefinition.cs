/*
 * Describes how special answers are set for one item: either through a named special-answer set or
 * through an inline settings collection. An inline collection is kept only when no set name is
 * given and the collection is non-empty, so at most one of the two properties carries information.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class SpecialAnswerSettingDefinition : ISpecialAnswerSettingDefinition
  {
    private string _specialAnswerSetName;
    private SpecialAnswerSettingCollection _settings;

    /// <summary>
    /// Copies the inline settings of other into a new collection instead of sharing them.
    /// </summary>
    internal SpecialAnswerSettingDefinition(ISpecialAnswerSettingDefinition other)
    {
      _specialAnswerSetName = other.SpecialAnswerSetName;
      if ((_specialAnswerSetName == null) && IsRelevant(other.SpecialAnswerSettings))
      {
        _settings = new SpecialAnswerSettingCollection();
        _settings.Init(other.SpecialAnswerSettings);
      }
    }

    internal SpecialAnswerSettingDefinition(string specialAnswerName)
    {
      _specialAnswerSetName = specialAnswerName;
    }

    internal SpecialAnswerSettingDefinition(SpecialAnswerSettingCollection settings)
    {
      if (IsRelevant(settings))
      {
        _settings = settings;
      }
    }

    internal SpecialAnswerSettingDefinition(string specialAnswerName, SpecialAnswerSettingCollection settings)
    {
      _specialAnswerSetName = specialAnswerName;
      if ((specialAnswerName == null) && IsRelevant(settings))
      {
        _settings = settings;
      }
    }

    public ISpecialAnswerSettingCollection SpecialAnswerSettings { get { return _settings; } }
    public string SpecialAnswerSetName { get { return _specialAnswerSetName; } }

    /// <summary>
    /// A null name defers to the inline settings. An empty name is never relevant, and any
    /// non-empty name is.
    /// </summary>
    public static bool IsRelevant(string specialAnswerSetName, ISpecialAnswerSettingCollection settings)
    {
      if (specialAnswerSetName == null)
      {
        return IsRelevant(settings);
      }
      return specialAnswerSetName.Length > 0;
    }

    public static bool IsRelevant(ISpecialAnswerSettingCollection settings)
    {
      return (settings != null) && !settings.IsEmpty;
    }
  }
}
