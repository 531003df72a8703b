/*
 * Message described by a text key and its parameters, together with its message text.
 */
using System.Resources;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IValidationMessage
  {
    string TextKey
    {
      get;
    }
    object[] Params
    {
      get;
    }
    string Message
    {
      get;
    }
  }
}
