/*
 * Defines abstract data-contract base classes for input controls, plus a base class and a concrete
 * class for controls that show involved fields. Each input class derives from its matching
 * BaseControl class, has its own namespace constant, and serializes a Reference, a dictionary of
 * system texts and font info. GetDataValueReference exposes that Reference through one interface,
 * so callers can reach the bound value of any of these controls the same way. Classes further down
 * add AutoEnter, a stored horizontal alignment with get and set methods, and an OnValueChanged
 * handler returned as IHasGetActions. The involved-fields base stores no alignment and resolves it
 * from a property style looked up through its base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	#region InputControl3
	
	/// <summary>
	/// The namespace constant sets the XML namespace the data contract serializer writes and
	/// expects. Classes with identical members are therefore still distinct contracts, and changing
	/// the constant stops data written under the old namespace from being read into this class.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2013_12)]
	public abstract class InputControl3
		: BaseControl3, IInputControlExplicit, IHasGetDataValueReference, IHasFieldReference
	{

		#region IInputControl members 
		/// <summary>
		/// The bound field. The serializer does not run constructors, so a member missing from the
		/// data is left at its type's default value.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }

		/// <summary>
		/// Text entries keyed by string, serialized as one dictionary. The class never creates the
		/// dictionary itself, so callers must allow for it being unset.
		/// </summary>
		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		/// <summary>
		/// Returns Reference typed as IDataValueReference, so code that walks controls can read the
		/// reference without knowing the concrete control class.
		/// </summary>
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion
		
	}
	#endregion
	

	#region InputControl4
	
	/// <summary>
	/// Same members as InputControl3, plus AutoEnter, on BaseControl4 and under its own namespace
	/// constant.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2014_03)]
	public abstract class InputControl4
		: BaseControl4, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter, IHasFieldReference
	{

		#region IInputControl members 
		[DataMember]
		public FieldReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		/// <summary>
		/// A missing member leaves this at false after deserialization, because constructors are
		/// not run.
		/// </summary>
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion
	}
	#endregion

	#region InputControl5
	
	/// <summary>
	/// Adds a stored horizontal text alignment and an OnValueChanged handler to the members of the
	/// earlier input classes.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2014_06)]
	public abstract class InputControl5
		: BaseControl5, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter,
		IHasHorizontalTextAlignment, IHasOnValueChanged, IHasGetOnValueChanged, IHasFieldReference
	{

		#region IInputControl members 
		[DataMember]
		public FieldReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasHorizontalTextAlignment
		/// <summary>
		/// Backing value for both alignment methods below. If it is absent from the data, it holds
		/// the enum's default value.
		/// </summary>
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		/// <summary>
		/// The return type is nullable to fit the interface, but this class always wraps the stored
		/// value, so the result is never null here. This differs from
		/// BaseInvolvedFieldsControl201606, which returns null when nothing resolves.
		/// </summary>
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}
		/// <summary>
		/// Writes the same property the getter reads, so a get after a set returns the value just
		/// set.
		/// </summary>
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}
		#endregion
		
		#region IHasOnValueChanged (interface) Members
		/// <summary>
		/// Handler for value changes. This class only stores it; running the actions is left to
		/// whatever reads it through GetOnValueChanged.
		/// </summary>
		[DataMember]
		public ActionsEventHandler4 OnValueChanged { get; set; }
		#endregion
		
		#region IHasGetOnValueChanged Members
		/// <summary>
		/// Returns the handler typed as IHasGetActions, so callers can read its actions whatever
		/// concrete handler class a control uses.
		/// </summary>
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion
	

	#region InputControl6
	
	/// <summary>
	/// Member list identical to InputControl5. Only the base class and the namespace constant
	/// differ.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2014_09)]
	public abstract class InputControl6
		: BaseControl6, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter,
		IHasHorizontalTextAlignment, IHasOnValueChanged, IHasGetOnValueChanged, IHasFieldReference
	{

		#region IInputControl members 
		[DataMember]
		public FieldReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasHorizontalTextAlignment
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}
		#endregion
		
		#region IHasOnValueChanged (interface) Members
		[DataMember]
		public ActionsEventHandler4 OnValueChanged { get; set; }
		#endregion
		
		#region IHasGetOnValueChanged Members
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion
	

	#region InputControl7
	
	/// <summary>
	/// Like InputControl6, but the handler is ActionsEventHandler5 and the class implements
	/// IHasOnValueChanged2.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2014_12)]
	public abstract class InputControl7
		: BaseControl7, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter,
		IHasHorizontalTextAlignment, IHasOnValueChanged2, IHasGetOnValueChanged, IHasFieldReference
	{

		#region IInputControl members 
		[DataMember]
		public FieldReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasHorizontalTextAlignment
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}
		#endregion
		
		#region IHasOnValueChanged (interface) Members
		/// <summary>
		/// The handler type differs from the earlier classes; GetOnValueChanged still returns it as
		/// IHasGetActions.
		/// </summary>
		[DataMember]
		public ActionsEventHandler5 OnValueChanged { get; set; }
		#endregion
		
		#region IHasGetOnValueChanged Members
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion
	
	#region InputControl8
	
	/// <summary>
	/// Like InputControl7, with ActionsEventHandler6 and IHasOnValueChanged3.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2015_06)]
	public abstract class InputControl8
		: BaseControl8, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter,
		IHasHorizontalTextAlignment, IHasOnValueChanged3, IHasGetOnValueChanged, IHasFieldReference
	{

		#region IInputControl members 
		[DataMember]
		public FieldReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasHorizontalTextAlignment
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}
		#endregion
		
		#region IHasOnValueChanged (interface) Members
		[DataMember]
		public ActionsEventHandler6 OnValueChanged { get; set; }
		#endregion
		
		#region IHasGetOnValueChanged Members
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion
	#region InputControl201511
	
	/// <summary>
	/// Like InputControl8, with the ActionsEventHandler201511 handler and IHasOnValueChanged201511.
	/// </summary>
	[DataContract(Namespace=Constants.NAMESPACE_DATA_ENTRY_2015_11)]
	public abstract class InputControl201511
		: BaseControl201511, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter,
		IHasHorizontalTextAlignment, IHasOnValueChanged201511, IHasGetOnValueChanged, IHasFieldReference
	{

		#region IInputControl members 
		[DataMember]
		public FieldReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasHorizontalTextAlignment
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}
		#endregion
		
		#region IHasOnValueChanged (interface) Members
		[DataMember]
		public ActionsEventHandler201511 OnValueChanged { get; set; }
		#endregion
		
		#region IHasGetOnValueChanged Members
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion

	#region InputControl201603
	
	/// <summary>
	/// Switches the reference type to DataValueReference and implements IHasDataValueReference in
	/// place of IHasFieldReference. GetDataValueReference keeps the same signature, so callers are
	/// unaffected.
	/// </summary>
	[DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2016_03)]
	public abstract class InputControl201603
		: BaseControl201603, IInputControlExplicit, IHasGetDataValueReference, IHasAutoEnter,
		IHasHorizontalTextAlignment, IHasOnValueChanged201603, IHasGetOnValueChanged, IHasDataValueReference
	{

		#region IInputControl members 
		/// <summary>
		/// Serialized as DataValueReference, not FieldReference, so the data written for this
		/// member has a different shape from the classes above.
		/// </summary>
		[DataMember]
		public DataValueReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion
        
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font {get;set;}
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasHorizontalTextAlignment
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}
		#endregion
		
		#region IHasOnValueChanged (interface) Members
		[DataMember]
		public ActionsEventHandler201603 OnValueChanged { get; set; }
		#endregion
		
		#region IHasGetOnValueChanged Members
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion

	#region InputControl201606
	
	/// <summary>
	/// Implements IInputControl, not IInputControlExplicit, and carries no horizontal alignment
	/// members. It adds FontName and TabIndex.
	/// </summary>
	[DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2016_06)]
	public abstract class InputControl201606
		: BaseControl201606, IInputControl, IHasGetDataValueReference, IHasAutoEnter, IHasOnValueChanged201606, IHasGetOnValueChanged, IHasDataValueReference, IHasFontName, IHasTabIndex
	{

		#region IInputControl members 
		[DataMember]
		public DataValueReference Reference { get; set; }

		[DataMember]
		public Dictionary<string, string> SystemTexts { get; set; }
		#endregion

		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font { get; set; }

		/// <summary>
		/// Stored next to Font. This class does not relate the two, so both can be set
		/// independently.
		/// </summary>
		[DataMember]
		public string FontName { get; set; }
		#endregion

		#region IHasFieldReference members
		public IDataValueReference GetDataValueReference()
		{
			return this.Reference;
		}
		#endregion

		#region IHasAutoEnter members
		[DataMember]
		public bool AutoEnter { get; set; }
		#endregion

		#region IHasOnValueChanged (interface) Members
		[DataMember]
		public ActionsEventHandler201606 OnValueChanged { get; set; }

		/// <summary>
		/// Tab order value, serialized like the other members. A missing member leaves it at 0.
		/// </summary>
		[DataMember]
		public int TabIndex { get; set; }
		#endregion

		#region IHasGetOnValueChanged Members
		public IHasGetActions GetOnValueChanged()
		{
			return this.OnValueChanged;
		}
		#endregion
	}
	#endregion

    #region BaseInvolvedFieldsControl201606 (abstract)

    /// <summary>
	/// Represents a base implementation of a control that shows involved fields.
	/// </summary>
	[DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2016_06)]
	public abstract class BaseInvolvedFieldsControl201606
		: BaseControl201606, IBaseInvolvedFieldsControl, IHasGetHorizontalTextAlignment
	{
		#region IHasFont (interface) members
		[DataMember]
		public FontInfo Font { get; set; }

		[DataMember]
		public string FontName { get; set; }
		#endregion

		/// <summary>
		/// The result comes from the style, not from a stored field. The method looks up the
		/// property named "HorizontalTextAlignment" through the base class and unwraps it only if
		/// its value has the expected 201606 type. If no style is found, or its value has another
		/// type, the result is null.
		/// </summary>
		public HorizontalAlignment? GetHorizontalTextAlignment()
		{
			// Determine from the PropertyStyle if one is defined.
			var propertyStyle = base.GetProperty("HorizontalTextAlignment");
			// A null result here means no style defines the property, so the method falls through
			// to return null.
			if (propertyStyle != null)
			{
				// It is, and it is defined, in e.g. the .bdtheme file(s); look at the value.
				var propertyValue = propertyStyle.Value as ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue201606;
				// The type check filters out a style value of any other type, so a mismatched
				// value is treated the same as no style.
				if (propertyValue != null)
				{
					// Returns the alignment held by the style value, wrapped in the nullable
					// result.
					return propertyValue.Value;
				}
			}

			// Unable to resolve; don't specify a default.
			return null;		// Defer the decision to the runtime environment.
		}
	}
	#endregion

	#region InvolvedFieldsControl201606
	
	/// <summary>
	/// Represents a control that shows the involved fields
	/// of the element and its descendants.
	/// </summary>
	[DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2016_06)]
	public class InvolvedFieldsControl201606
		: BaseInvolvedFieldsControl201606, IInvolvedFieldsControl
	{
		/// <summary>
		/// The getter always returns InvolvedFieldsControl and the setter discards its input. The
		/// kind is still written out as a data member, but reading data or assigning a value never
		/// changes it.
		/// </summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
			get { return ControlKind201606.InvolvedFieldsControl; }
			set { }
		}

		/// <summary>
		/// Reference of type FieldReference201603, declared on this concrete class rather than on
		/// the abstract base.
		/// </summary>
		[DataMember]
		public FieldReference201603 Reference { get; set; }
	}
	#endregion

}
