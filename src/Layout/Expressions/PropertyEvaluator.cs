/*
 * Resolves properties by reflection to find their types, read their values, or try to read them.
 * All three public methods locate the property through GetPropertyInfo. The methods are virtual so
 * that a subclass can change how types are reported or values are fetched.
 */
using System;
using System.Reflection;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class PropertyEvaluator
	{
		/// <summary>
		/// Returns false, with the lookup's message, when no matching property exists.
		/// </summary>
		public virtual bool GetPropertyType( Type parentType, string propertyName, out Type type,  out string message )
		{
			PropertyInfo meth = GetPropertyInfo(parentType, propertyName, out message);
			if ( meth != null ) 
			{
				type = meth.PropertyType;
			}
			else
			{
				type = null;
			}
			return type != null;
		}
		
		/// <summary>
		/// Throws on a null parent, and lets exceptions from the getter propagate. A missing
		/// property returns null, which looks the same as a property whose value is null; only the
		/// message tells them apart.
		/// </summary>
		public virtual object EvalProperty( object parent, string propertyName, out string message )
		{	
			if ( parent == null ) 
				throw new ArgumentNullException("parent");
			PropertyInfo meth = GetPropertyInfo(parent.GetType(), propertyName, out message);
			if ( meth != null ) 
			{
				message = null;
				return parent.GetType().InvokeMember(meth.Name,
				                              BindingFlags.GetProperty,
				                              null,
				                              parent,
				                              new object[]{});
			}
			else 
			{
				return null;
			}
		}
		
		/// <summary>
		/// Unlike EvalProperty, this never throws for a null parent or a failing getter. Failures
		/// become false, using the inner exception's message when reflection wrapped one.
		/// </summary>
		public virtual bool TryEvalProperty( object parent, string propertyName, out string message, out object result )
		{	
			result = null;
			if ( parent == null ) 
			{
				message = "Parent null";
				return false;
			}
			PropertyInfo meth = GetPropertyInfo(parent.GetType(), propertyName, out message);
			if ( meth != null ) 
			{
				message = null;
				try 
				{
					result = parent.GetType().InvokeMember(meth.Name,
					                              BindingFlags.GetProperty,
					                              null,
					                              parent,
					                              new object[]{});
					return true;
				}
				catch ( Exception ex ) 
				{
					message = ex.Message;
					if ( ex.InnerException != null ) 
					{
						message = ex.InnerException.Message;
					}
					return false;
				}
			}
			else 
			{
				return false;
			}
		}
		
		/// <summary>
		/// Lookup order is: an exact case-sensitive public property, then, for interfaces, each
		/// inherited interface, then a case-insensitive scan of public properties. For example,
		/// "name" finds "Name" in the last step. The message is set only when every step fails.
		/// </summary>
		protected internal static PropertyInfo GetPropertyInfo( Type parentType, string propertyName, out string message )
		{
			message = null;
			PropertyInfo meth = parentType.GetProperty(propertyName);
			if ( meth == null ) 
			{
				if ( parentType.IsInterface )
				{
					Type []ifaces = parentType.GetInterfaces();
					foreach ( Type iface in ifaces ) 
					{
						meth = GetPropertyInfo(iface, propertyName, out message);
						if ( meth != null ) 
						{
							return meth;
						}
					}
				}
				PropertyInfo[] pis = parentType.GetProperties();
				foreach ( PropertyInfo pi in pis ) 
				{
					if ( StringComparer.OrdinalIgnoreCase.Equals(pi.Name, propertyName) )
					{
						return pi;
					}
				}
				message = "Invalid Property " + propertyName;
			}

			return meth;
		}
	}
}
