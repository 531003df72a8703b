namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// The definition of a check whose role texts can differ by mode.
    /// </summary>
    public interface IMultiModeCheckDefinition : ICheckDefinition, IHasModeRoleTexts
    {
    }
}
