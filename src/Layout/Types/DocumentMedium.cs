/*
 * A Medium whose MediumType is Document; the serialization constructor passes the stored data
 * straight to the base class.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types {
	[System.Serializable]
	public class DocumentMedium: Medium {
		public DocumentMedium() {
		}

		public DocumentMedium(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt) {
		}

		public override MediumType MediumType {
			get {
				return MediumType.Document;
			}
		}
	}
}
