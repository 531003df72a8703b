using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
	/// <summary>
	/// Class defines a set of Key Assignments.
	/// </summary>
	class KeyAssignmentCollection : IdentifiableSerializableMetaEntityScopeCollection<KeyAssignment, IKeyAssignment>, IKeyAssignmentCollection
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the KeyAssigmentCollection class.
		/// </summary>
		internal KeyAssignmentCollection()
			: base()
		{
		}

		#endregion

		#region KeyAssignmentCollection specific members.
		/// <summary>
		/// Get the next item to be deserialized.
		/// </summary>
		/// <param name="reader">The XmlReader for this deserialization.</param>
		/// <returns>The next KeyAssignment</returns>
		protected override KeyAssignment GetNextItem(XmlReader reader)
		{
			// The reader must be positioned on a key assignment element; the returned instance is
			// then filled by the base collection's ReadXml.
			return KeyAssignment.KeyAssignmentAhead(reader);
		}

		/// <summary>
		/// Starting element for deserialization.
		/// </summary>
		protected override string XmlStartElementName
		{
			get
			{
				return "KeyAssignmentCollection";
			}
		}

		/// <summary>
		/// Initializes this KeyAssignmentCollection from an old statement definition.
		/// </summary>
		/// <param name="oldDefinitions">Old KeyAssignmentCollection</param>
		/// <param name="externalModel">External Datamodel for which these KeyAssignments hold.</param>
		internal void Init(Model.IKeyAssignmentCollection oldDefinitions, IPreparedDatamodel externalModel)
		{
			// A null old collection leaves this collection empty and never touches externalModel.
			if (oldDefinitions != null)
			{
				if (oldDefinitions.Count > 0)
				{
					foreach (Model.IKeyAssignment oldDefinition in oldDefinitions)
					{
						// MetaEntity and ObjectScope are set before Init so the converted key
						// expressions resolve in this statement's scope.
						KeyAssignment keyAssignment = new KeyAssignment();
						keyAssignment.MetaEntity = this.MetaEntity;
						keyAssignment.ObjectScope = this.ObjectScope;
						keyAssignment.Init(oldDefinition);
						this.Add(keyAssignment);
					}
				}
				else
				{
					// With no explicit assignments, one empty assignment is made for every
					// secondary or trigram key of the external datamodel; externalModel must then
					// be non-null.
					bool secondaryKeysFound = false;
					foreach (IKeyDefinition keydef in externalModel.Keys)
					{
						switch (keydef.Kind)
						{
							case KeyKind.Secondary:
							case KeyKind.Trigram:
								KeyAssignment keyAssignment = new KeyAssignment();
								keyAssignment.MetaEntity = this.MetaEntity;
								keyAssignment.ObjectScope = this.ObjectScope;
								keyAssignment.KeyName = keydef.Name;
								this.Add(keyAssignment);
								secondaryKeysFound = true;
								break;
						}
					}
					// Only when no secondary or trigram key exists does the PRIMARY key get an
					// assignment, and only if the model defines it; otherwise the collection stays
					// empty.
					if (!secondaryKeysFound)
					{
						if (externalModel.Keys.IndexOf("PRIMARY") > -1)
						{
							KeyAssignment keyassignment = new KeyAssignment();
							keyassignment.MetaEntity = this.MetaEntity;
							keyassignment.ObjectScope = this.ObjectScope;
							keyassignment.KeyName = "PRIMARY";
							this.Add(keyassignment);
						}
					}
				}
			}
		}
		#endregion 

		#region IKeyAssignmentCollection Members

		int IKeyAssignmentCollection.Count
		{
			get { return base.Count; }
		}

		IKeyAssignment IKeyAssignmentCollection.this[int index]
		{
			get { return base[index]; }
		}
		#endregion
	}
}
