using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{ 
	/// <summary>
	/// Tag object used in the generic ProductUpdate.
	/// </summary>
	public class TagObject : Dictionary<string, object>
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TagObject"/> class.
		/// </summary>
		public TagObject() 
			:base(StringComparer.OrdinalIgnoreCase)
		{ 
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines whether the tag contains the specified key.
		/// </summary>
		/// <param name="key">The key to seek.</param>
		/// <returns>true if the key occurs in the tag; otherwise, false.</returns>
		public bool Contains( string key )
		{
			return ContainsKey(key);
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		public object Get(string key)
		{
			// A missing key returns null rather than throwing, so a key stored with a null value
			// looks the same.
			if ( this.ContainsKey(key)  )
			{
				return this[key];
			}
			else
			{ 
				return null;
			}
		}

		/// <summary>
		/// Unlike Add, a duplicate key replaces the value; keys differing only in case count as
		/// duplicates.
		/// </summary>
		public void AddOrReplace(string key, object value)
		{
			if (this.ContainsKey(key))
			{
				this[key] = value;
			}
			else
			{
				this.Add(key, value);
			}
		}
		#endregion
	}
}
