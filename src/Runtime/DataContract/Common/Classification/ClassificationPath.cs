#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.Common.Classification {
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.interview-engine.example/common/2013/03")]
	public class ClassificationDepth : object {
		/// <summary>
		/// An unset depth keeps the default 0 here, which matches no named member, since the enum
		/// starts at 1.
		/// </summary>
		private PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationDepthKind KindField;
		
		private int ValueField;
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationDepthKind Kind {
			get {
				return this.KindField;
			}
			set {
				this.KindField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Value {
			get {
				return this.ValueField;
			}
			set {
				this.ValueField = value;
			}
		}
	}
	
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.interview-engine.example/common/2013/03")]
	public class ClassificationPath : object {
		private int CodeField;
		
		/// <summary>
		/// A path of n levels serializes as n nested elements, one per ancestor reached through
		/// Parent.
		/// </summary>
		private PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationPath ParentField;
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Code {
			get {
				return this.CodeField;
			}
			set {
				this.CodeField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationPath Parent {
			get {
				return this.ParentField;
			}
			set {
				this.ParentField = value;
			}
		}
	}
	
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.interview-engine.example/common/2013/03")]
	public enum ClassificationDepthKind {
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Any = 1,
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Minimum = 2,
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Complete = 4,
	}
}
#pragma warning restore 1591
