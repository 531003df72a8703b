/*
 * Typed InstrumentSettings3 member, settable, alongside the inherited interface-typed settings
 * accessor.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasInstrumentSettings3 : IHasGetInstrumentSettings
	{
		InstrumentSettings3 InstrumentSettings { get; set; }
	}
}
