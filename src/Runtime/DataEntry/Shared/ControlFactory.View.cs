using PritaNor.Blaise.Runtime.DataEntry.Shared.View;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared
{
  /// <summary>
  /// The view side of the factory: where the created root control is drawn, and the platform
  /// context the native controls are created in.
  /// </summary>
  public abstract partial class ControlFactory
  {
    public IPlaceHolder PlaceHolder { get; set; }

    public object Context { get; set; }

    /// <summary>
    /// The shared factory has nothing to check; platform factories override this.
    /// </summary>
    public virtual void Validate()
    {
    }
  }
}
