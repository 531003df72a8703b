namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// An enumeration type whose kind of category texts can differ by mode.
    /// </summary>
    public interface IMultiModeEnumerationType : IEnumerationType, IHasGetTextType
    {
    }
}
