/*
 * Exposes a read-write DisallowLocalServices flag inherited by both action interfaces.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    public interface IHasDisalllowLocalservices
    {
        bool DisallowLocalServices { get; set; }
    }
}
