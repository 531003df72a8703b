/*
 * Mixin contract that exposes a mutable list of FieldMapping entries.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;

    public interface IHasFieldMappings
    {
        List<FieldMapping> FieldMappings { get; set; }
    }
}
