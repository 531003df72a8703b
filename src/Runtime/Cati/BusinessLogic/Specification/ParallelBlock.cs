/*
 * Plain settings for one parallel block: its name, its treatment, and whether the management
 * program uses it.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    using Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;

    public class ParallelBlock
    {
        public string Name { get; set; }

        public Treatment Treatment { get; set; }

        public bool UseInManagementProgram { get; set; }
    }
}
