namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of the 'DataContract.Common.TextMarkup'.'EllipseElement' element.
    /// </summary>
    public interface IEllipseElement : IShapeElement, IHasGetBackground
    {
    }
}
