/*
 * Lets a reusable object be reset and rebound to another base control.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.Measurement
{
    public interface IPoolable
    {
        void SetBaseControl(IBaseControl baseControl);
        void Reset();
    }
}
