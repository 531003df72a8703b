namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// An item whose role texts can be grouped under a group header template; it is the variable
    /// that the ApplyAutomatically condition of a group defining template is evaluated on.
    /// </summary>
    public interface IGroupableRoleTextsItem
    {
    }
}
