/*
 * Pairs a settable InstrumentSettings201606 member with the inherited accessor that returns
 * settings as IInstrumentSettings.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasInstrumentSettings201606 : IHasGetInstrumentSettings
	{
		InstrumentSettings201606 InstrumentSettings { get; set; }
	}
}
