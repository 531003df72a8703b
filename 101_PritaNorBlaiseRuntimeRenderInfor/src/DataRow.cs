namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;

    using Data.DataValues;
    using Data.Shared;

    /// <summary>
    /// Data row.
    /// </summary>
    internal class DataRow : List<IDataValue>, IDataRow
    {
    }
}
