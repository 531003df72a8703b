using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Runtime.Internal;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// The routepath consists is a collection of fields ordered in the 
	/// sequence in which they should be asked.
	/// If a block is followed by another block the fields of the first 
	/// block should be asked before the second, but the fields within a block may 
	/// be asked in any order.
	/// </summary>
	/// <remarks>Thread Safety: Thread safe</remarks>
	/// <objectmodel>Simple</objectmodel>
	internal class RoutePathCollection : RoutePathEnumerable, IAtomicRoutePathCollection
	{
		/// <summary>
		/// The locals route path in this routepath. 
		/// This could be a final path or may lead to other routepaths.
		/// </summary>
		private AtomicRoutePathCollection _localPath;

		/// <summary>
		/// Initializes a new instance of the RoutePathCollection class.
		/// </summary>
		internal RoutePathCollection(AtomicRoutePathCollection localPath)
			: base(localPath)
		{
			_localPath = localPath;
		}

		#region Public interface
		/// <summary>
		/// Gets the number of RouteNames  in this collection.
		/// </summary>
		/// <value>An integer number equal to the count of fieldnames in 
		/// this collection, or -1 as long as the enumerator has not
		/// counted them yet.</value>
		public int Count
		{
			get 
			 {
				 // The count is only known once the cached enumerator has been run to its end, and
				 // until then -1 is returned.
				 if (RoutePathEnumerator.Count.HasValue)
				 {
					 return RoutePathEnumerator.Count.Value;
				 }
				 return -1;
			}
		}

		/// <summary>
		/// Retrieves the part before '.' and sets the rest in the childPath variable.
		/// </summary>
		internal static string SplitRoutePath(string fieldName, out string childPath)
		{
			// With no dot, or a null or empty name, childPath is empty and the name comes back as
			// it was; "A.B.C" gives "A" with childPath "B.C".
			childPath = string.Empty;
			if (!string.IsNullOrEmpty(fieldName))
			{
				int index = fieldName.IndexOf('.');
				if (index >= 0)
				{	
					childPath = fieldName.Substring(index + 1);
					return fieldName.Substring(0, index);
				}
			}
			return fieldName;
		}

		/// <summary>
		/// Checks is a field is on the current route path.
		/// </summary>
		/// <remarks>Complexity:Linear</remarks>
		public bool IsOnRoute(string fieldName)
		{
			string nextPath;
			string localName = SplitRoutePath(fieldName, out nextPath);
			int index = _localPath.IndexOf(localName);
		    // For a dotted name the head must be on this path and its definition must have a route
		    // path of its own, and the rest is then checked there recursively.
		    if (!string.IsNullOrEmpty(nextPath) && index >= 0)
		    {
		        NameScopeDefinition nextPathenum =
		            _localPath.GetItem(index).GetNameScopeDefinition();
		        if (nextPathenum == null)
		        {
		            return false;
		        }
		        return (nextPathenum.GetRoutePath() as RoutePathCollection).IsOnRoute(nextPath);
		    }
			return (index >= 0);
		}

	    /// <summary>
	    /// Returns the AtomicRoutepath for the specific field. null if the 
	    /// field is not on the routepath.
	    /// </summary>
	    /// <param name="fieldName">Name of the field to get.</param>
	    /// <param name="parentIsAskable">True if the parentfield(s) are askable.</param>
	    /// <param name="parentName">Name of the parentfield.</param>
	    /// <returns>The AtomicRoutePath for the field. Or null</returns>
	    /// <remarks>Complexity:Log n</remarks>
	    internal IAtomicRoutePath GetRoutePath(string fieldName, bool parentIsAskable, string parentName)
		{
            string nextPath;
            string localName = SplitRoutePath(fieldName, out nextPath);
			int index = _localPath.IndexOf(localName);
		    if (index < 0)
		    {
		        return null;
		    }
		    IAtomicRoutePath localPath = _localPath[index];
		    if (string.IsNullOrEmpty(nextPath))
		    {
		        // A field is askable only when it and every parent above it are askable.
		        return new AtomicRoutePath(localPath.FieldName, parentIsAskable && localPath.IsAskable, parentName, localPath.UsedMethods);
		    }
            NameScopeDefinition nextPathenum =
                _localPath.GetItem(index).GetNameScopeDefinition();
			return nextPathenum == null 
				? null : (nextPathenum.GetRoutePath() as RoutePathCollection).GetRoutePath(nextPath, parentIsAskable && localPath.IsAskable, string.IsNullOrEmpty(parentName) ? localName : parentName + "." + localName);
		}

	    /// <summary>
		/// Returns true if this routepath contains at least one field that is a not 
		/// a container. When there are no data fields, the field can be completed as
		/// most users see containers as part of the definition and not as data to actually 
		/// enter.
		/// </summary>
		/// <param name="mustBeAskable">Only fields that are askable are counted as a data field.
		/// E.g. In a table there could just be computed columns that are not askable while there
		/// more elements in the page that could be entered.</param>
		internal bool ContainsDataField(bool mustBeAskable)
		{
			bool result = false;
			List<NameScopeDefinition> childDeffinitions = new List<NameScopeDefinition>();
			// The loop stops at the first data field; containers met on the way are saved to be
			// searched only when no local data field is found.
			for (int i = 0; !result && i < _localPath.Count; i++)
			{
				AtomicRoutePath localPath = _localPath.GetItem(i);
				if (!mustBeAskable || localPath.IsAskable)
				{
					result = localPath.IsDataField;
					if (!result)
					{
						NameScopeDefinition nextPathenum = localPath.GetNameScopeDefinition();
						if (nextPathenum != null)
						{
							childDeffinitions.Add(nextPathenum);
						}
					}
				}
			}
			if (!result)
			{
				foreach (NameScopeDefinition def in childDeffinitions)
				{
					RoutePathCollection routePath =
						def.GetRoutePath(true, false) as RoutePathCollection;
					if (routePath != null)
					{
						result = result || routePath.ContainsDataField(mustBeAskable);
					}
				}
			}
			return result;
		}
		#endregion Public interface
		#region IAtomicRoutePathCollection implementation
		/// <summary>
		/// Searches for a specific fieldname in the RoutePathCollection
		/// </summary>
		/// <param name="fieldName">Name of the field to look for.</param>
		/// <returns>The route path of the field. null if not found.</returns>
		/// <remarks>Complexity: log n</remarks>
		/// <remarks>Thread Safety: Thread safe</remarks>
		/// <objectmodel>Simple</objectmodel>
		public IAtomicRoutePath GetRoutePath(string fieldName)
		{
			return GetRoutePath(fieldName,  true, null);
		}

		/// <summary>
		/// Compares the order of RouteNames within this RouteNameCollection.
		/// </summary>
		/// <param name="fieldName1">RouteName to compare against
		/// <c>routeName2</c>.</param>
		/// <param name="fieldName2">RouteName to compare against
		/// <c>routeName1</c>.</param>
		/// <returns>-1 if <c>routeName1</c> comes before
		/// <c>routeName2</c> in the ordered collection. 1 if
		/// <c>routeName1</c> comes after <c>routeName2</c> and 0 if
		/// both arguments are equal (will only happen if they are the same object).</returns>
		/// <remarks>Complexity: Log n</remarks>
		/// <remarks>Thread Safety: Thread safe</remarks>
		/// <objectmodel>Simple</objectmodel>
		/// <exception cref="ArgumentException">
		/// Thrown when either argument is null.
		/// Thrown when a name is not defined within this RouteNameCollection.</exception>
		public int Compare(string fieldName1, string fieldName2)
		{
			CheckNameNotEmpty(fieldName1);
			CheckNameNotEmpty(fieldName2);
			return Compare(fieldName1, fieldName2, null);
		}



		/// <summary>
		/// Does the actual comparing.
		/// </summary>
		internal int Compare(string fieldName1, string fieldName2, string parentName)
		{
			string childPath1;
			string localName1 = SplitRoutePath(fieldName1, out childPath1);
			int onlocalpath1 = _localPath.IndexOf(localName1);
			AtomicRoutePathCollection.CheckFieldIndex(onlocalpath1, CombineName(parentName, localName1));
			string childPath2;
			string localName2 = SplitRoutePath(fieldName2, out childPath2);
			int onlocalpath2 = _localPath.IndexOf(localName2);
			AtomicRoutePathCollection.CheckFieldIndex(onlocalpath2, CombineName(parentName, localName2));
			// Fields under different local entries are ordered by their index here, so the result
			// is the index difference and can be any signed number, not just -1 or 1.
			if (onlocalpath1 != onlocalpath2)
			{
				return onlocalpath1 - onlocalpath2;
			}
			// When the first name ends at the shared entry, it is the container of the second and
			// comes first, so -1 is returned when the second is on the route below it, and 0 when
			// both are the same field.
			if (string.IsNullOrEmpty(childPath1))
			{
				return CheckOnRoute(childPath2, localName2, parentName, -1, onlocalpath2);				
			}
			if (string.IsNullOrEmpty(childPath2))
			{
				return CheckOnRoute(childPath1, localName1, parentName, 1, onlocalpath1);
			}
            // Both names go down into the same child, so the comparison repeats there with the
            // rest of each path.
            return GetChildRoutePath(onlocalpath1, parentName, localName1).Compare(childPath1, childPath2, CombineName(parentName, localName1));
		}

	    private RoutePathCollection GetChildRoutePath(int index, string parentName, string localName)
		{
			NameScopeDefinition nextPathenum = _localPath.GetItem(index).GetNameScopeDefinition();
			if (nextPathenum == null)
			{
				throw new ArgumentException(string.Format("Field {0} does not have a route path", CombineName(parentName, localName)));
			}
			return nextPathenum.GetRoutePath() as RoutePathCollection;
		}

		/// <summary>
		/// Returns compareResult when the child is on the route under the entry at localIndex, and
		/// 0 for an empty child; otherwise it throws.
		/// </summary>
		private int CheckOnRoute(string childName, string localname, string parentName, int compareResult, int localIndex)
		{
			if (string.IsNullOrEmpty(childName))
			{
				return 0;
			}
			if (GetChildRoutePath(localIndex, parentName, localname).IsOnRoute(childName))
			{
				return compareResult;
			}
			throw new ArgumentException(string.Format("Field {0} is not on route", CombineName(CombineName(parentName, localname), childName)));

		}

		private void CheckNameNotEmpty(string fieldName)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw new ArgumentException("Empty fieldname not allowed");
			}
		}

		private static string CombineName(string parentName, string localName)
		{
			if (string.IsNullOrEmpty(parentName))
			{
				return localName;
			}
			return parentName + "." + localName;
		}

	    /// <summary>
	    /// A route path can be nested, so access by position or by index is not supported.
	    /// </summary>
	    public IAtomicRoutePath this[int index]
	    {
	        get
	        {
                throw new NotSupportedException("Indexed access is not supported on a route path.");
	        }
	    }

		public int IndexOf(string fieldName)
		{
			throw new NotSupportedException("IndexOf is not supported on a route path.");
		}

		public int IndexOf(INameExpression fieldName)
		{
			throw new NotSupportedException("IndexOf is not supported on a route path.");
		}

		public string GetChecksum()
		{
				return null;
		}
		#endregion IAtomicRoutePathCollection implementation
	}
}
