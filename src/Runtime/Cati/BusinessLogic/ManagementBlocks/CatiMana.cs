/*
 * Groups the appointment, call and slice management views over one data record; CallMana and
 * SliceMana read that record on each access, so the views see its current values.
 */
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
    public class CatiMana : ICatiMana
    {
        public CatiMana(IDataRecord dataRecord)
        {
            this.CatiAppoint = new AppMana(dataRecord);
            this.CallMana = new CallMana(dataRecord);
            this.SliceMana = new SliceMana(dataRecord);
        }

        public IAppMana CatiAppoint { get; private set; }

        public ICallMana CallMana { get; private set; }

        public ISliceMana SliceMana { get; private set; }
    }
}
