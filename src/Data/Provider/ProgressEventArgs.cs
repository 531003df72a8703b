/*
 * Event data for progress reports, holding a current step, a total step count and a message. The
 * values are set once in the constructor and exposed only through read-only properties.
 */
using System;

namespace PritaNor.Blaise.Data.Provider
{
  public class ProgressEventArgs : EventArgs
  {
    private int _currentStep;
    private int _maxSteps;
    private string _progressMessage;

    public ProgressEventArgs(int currentStep, int maxSteps, string progressMessage)
    {
      _currentStep = currentStep;
      _maxSteps = maxSteps;
      _progressMessage = progressMessage;
    }

    public int CurrentStep
    {
      get
      {
        return _currentStep;
      }
    }

    public int MaxSteps
    {
      get
      {
        return _maxSteps;
      }
    }

    public string ProgressMessage
    {
      get
      {
        return _progressMessage;
      }
    }
  }
}
