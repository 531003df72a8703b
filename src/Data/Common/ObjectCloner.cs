/*
 * Copies an object by reflection. Clone builds a new instance of the prototype's runtime type,
 * then copies each writable public property. It recurses through Clone where the property's type
 * carries DeepCopyAttribute and shares the reference otherwise. A null prototype returns null.
 */
using System;
using System.Reflection;

namespace PritaNor.Blaise.Data.Common {
	
	public class ObjectCloner {
		public ObjectCloner ( )
		{
		}

		public object Clone( object prototype ) {  
			object result = null;
			if( prototype != null) {  
				result = CreateNewInstance(prototype.GetType() );
				CopyPropertyValuesFromPrototype( result , prototype );
			}  
			return result; 
		}
		
		/// <summary>
		/// Private Function CreateNewInstance
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private object CreateNewInstance(System.Type type) { 
			// Needs a public parameterless constructor; without one, GetConstructor returns null
			// and Invoke throws NullReferenceException.
			return type.GetConstructor(new Type[0]).Invoke(new object[0]);
		}
		
		/// <summary>
		/// Private argument IsPropertyDeepCopied
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		private bool IsPropertyDeepCopied(PropertyInfo property) { 
			// Checks the property's declared type, not the value's runtime type; inherit true also
			// matches the attribute on a base class.
			return ( property.PropertyType.GetCustomAttributes( 
				typeof(DeepCopyAttribute), true).Length > 0);
		}
		/// <summary>
		/// Private Function CopyPropertyValuesFromPrototype
		/// </summary>
		/// <param name="clone"></param>
		/// <param name="prototype"></param>
		private void CopyPropertyValuesFromPrototype( object clone, object prototype ) {  
			foreach( PropertyInfo property in prototype.GetType().GetProperties()) {  
				// Read-only properties are skipped, so the clone keeps whatever its constructor
				// set.
				if( property.CanWrite) {  
					if( IsPropertyDeepCopied( property)) {  
						object value = property.GetValue( prototype, null);    
						object newClonedValue = Clone( value);   
						property.SetValue(clone, newClonedValue, null); 
					} else {  
						property.SetValue(clone, property.GetValue(prototype, null), null);
					} 
				} 
			} 
		}      
	}
}
