namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// The information of a check whose role texts can differ by mode.
    /// </summary>
    public interface IMultiModeCheckInformation : ICheckInformation, IHasModeRoleTexts
    {
    }
}
