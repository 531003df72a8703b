/*
 * Adds a settable InstrumentSettings2 member to the inherited interface-typed
 * GetInstrumentSettings accessor.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasInstrumentSettings2 : IHasGetInstrumentSettings
	{
		InstrumentSettings2 InstrumentSettings { get; set; }
	}
}
