/*
 * Implemented by objects that keep their role texts per mode.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IHasModeRoleTexts
    {
        IModeRoleTextsCollection ModeRoleTexts { get; }
    }
}
