/*
 * Carries an attempt count and a reason text for an event that signals a login is needed.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using System;

  public class LoginRequiredEventArgs : EventArgs
  {
    public int Attempt { get; set; }
    public string Reason { get; set; }
  }
}
