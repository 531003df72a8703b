/*
 * Returns instrument settings through IInstrumentSettings, independent of the concrete settings
 * type.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasGetInstrumentSettings
	{
		IInstrumentSettings GetInstrumentSettings();
	}
}
