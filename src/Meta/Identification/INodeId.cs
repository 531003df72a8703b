/*
 * Contract for a settable Guid identifier with a Renew operation.
 */
using System;

namespace PritaNor.Blaise.Meta.Identification
{
	public interface INodeId
	{
		Guid Id { get; set; }

		void Renew();
	}
}
