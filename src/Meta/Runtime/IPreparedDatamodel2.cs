namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// A prepared datamodel, or the view of one mode of it, with its special answer settings.
    /// </summary>
    public interface IPreparedDatamodel2 : IPreparedDatamodel, IHasSpecialAnswerDictionary
    {
    }
}
