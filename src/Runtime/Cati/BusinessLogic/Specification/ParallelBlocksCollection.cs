/*
 * Holds the parallel block list and a flag that disables the appointment dialog; the empty
 * constructor leaves ParallelBlocks null until it is assigned.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class ParallelBlocksCollection
    {
        public ParallelBlocksCollection()
        {
            
        }

        public bool DisableAppointmentDialog { get; set; }

        public List<ParallelBlock> ParallelBlocks { get; set; }
    }
}
