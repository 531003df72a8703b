namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Interface for objects wanting a binding to an IDataObject.
    /// </summary>
    public interface IBindToDataObject
    {
        /// <summary>Indicate what kind of IDataObject this binds to.</summary>
        DataKind DataKind { get; }

        /// <summary>Set the actual IDataObject.</summary>
        IDataObject DataObject { set; }
    }
}
