/*
 * Kinds of definition as single-bit values from 1 to 8192, so each member has its own bit, though
 * no Flags attribute is declared.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum DefinitionStructure
    {
        Type = 1,
        Block = 2,
        Field = 4,
        Check = 8,
        Local = 16,
        Parameter = 32,
        External = 64,
        Procedure = 128,
        Group = 256,
        File = 512,
        Datamodel = 1024,
        Constant = 2048,
        // Names the prepared (runtime) model converts from.
        Record = 4096,
        Archetype = 8192
    }
}
