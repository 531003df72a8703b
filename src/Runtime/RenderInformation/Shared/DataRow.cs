namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;

    using Blaise.Data.DataValues;
    using Blaise.Data.Shared;

    /// <summary>
    /// Data row.
    /// </summary>
    internal class DataRow : List<IDataValue>, IDataRow
    {
    }
}
