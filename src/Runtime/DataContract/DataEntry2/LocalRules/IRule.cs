namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules
{
    /// <summary>
    /// <para>A rule the client runs itself, without a round trip: a field assignment or a
    /// conditional rule.</para>
    /// </summary>
    public interface IRule
    {
    }
}
