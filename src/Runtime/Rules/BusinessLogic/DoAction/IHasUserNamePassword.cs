/*
 * Exposes read-write user name and password strings inherited by both action interfaces.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    public interface IHasUserNamePassword
    {
        string UserName { get; set; }
        string Password { get; set; }
    }
}
