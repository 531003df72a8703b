/*
 * Base for alien definitions, where Kind tells which concrete kind an instance is, such as a WCF
 * service.
 */
namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    public interface IAlienDefinition
    {
        AlienKind Kind { get; }
    }
}
