/*
 * Contract for an action that fills a response of type S supplied by the caller.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    public interface IDoAction2<S> : IHasDisalllowLocalservices, IHasUserNamePassword
    {
        void ExecuteAction(S response);
    }
}
