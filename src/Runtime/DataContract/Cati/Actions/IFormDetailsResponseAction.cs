/*
 * Management action tagged by FormDetailsResponseActionKind, whose only member is
 * GetDefaultFormDetails.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface IFormDetailsResponseAction : ICatiManagementAction
    {
        FormDetailsResponseActionKind Kind { get; }
    }
}
