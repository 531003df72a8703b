/*
 * Contract for an action that runs and returns its result of type S.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    public interface IDoAction<S> : IHasDisalllowLocalservices, IHasUserNamePassword
    {
        S ExecuteAction();
    }
}
