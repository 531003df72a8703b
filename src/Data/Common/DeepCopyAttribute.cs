/*
 * Marker attribute with no state; ObjectCloner deep-copies properties whose type carries it.
 */
using System;

namespace PritaNor.Blaise.Data.Common {
	
	public class DeepCopyAttribute : Attribute { 
		public DeepCopyAttribute ( ) {	}  
	}
}
