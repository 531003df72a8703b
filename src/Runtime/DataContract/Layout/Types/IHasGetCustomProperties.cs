/*
 * Types that hand out their custom properties as ICustomProperty items, each of which can be
 * inspected by its type tag.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface IHasGetCustomProperties
    {
        IEnumerable<ICustomProperty> GetCustomProperties();
    }
}
