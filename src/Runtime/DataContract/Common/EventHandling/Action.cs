/*
 * Defines the serializable action records for event handling in five families, each deriving from
 * its own base (Action5, Action6, Action201511, Action201603, Action201606) and using its own data
 * contract namespace. Every class overrides Kind to return one fixed member of its family's kind
 * enum, which gives callers a value to switch on, while the payload sits in the properties marked
 * DataMember. Classes with the same role in different families implement the same interface, so
 * code can handle that action from any family through one type. Where the payload type differs per
 * family, GetValue and GetExpression return it as IPropertyValue or IExpression. No class holds
 * shared state or needs a call order beyond setting its properties before serializing.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
	/// <summary>
	/// The Namespace becomes the XML namespace of every serialized element of this class, and all
	/// classes of this family share it. Changing it would stop DataContractSerializer from matching
	/// data written under the old namespace.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class ProcedureCallAction5 : Action5, IProcedureCallAction2 
	{ 
		/// <summary>
		/// Kind is computed rather than stored and is not a data member here, so it is not written
		/// out. After reading, its value follows from which class the serializer created.
		/// </summary>
		public override ActionKind5 Kind
		{
			get { return ActionKind5.ProcedureCall; }
		}

		/// <summary>
		/// Expression is the only serialized payload. It stays null when it is not set or when the
		/// element is absent from the input, and GetExpression then returns null as well.
		/// </summary>
		[DataMember]
		public Expression2 Expression { get; set; }

		/// <summary>
		/// Returns the same Expression2 reference typed as IExpression, so Expression2 must
		/// implement that interface for this method to compile.
		/// </summary>
		public IExpression GetExpression()
		{
			return this.Expression;
		}
	}
	
	/// <summary>
	/// Has no data members, so the class itself and the Quit kind it reports are the whole message.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class QuitAction5 : Action5
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.Quit; }
		}
	}
	
	/// <summary>
	/// Like QuitAction5, it carries no payload and implements no interface beyond its base, so only
	/// the type and its Kind tell a handler what to do.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SaveAction5 : Action5
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.Save; }
		}
	}
	
	/// <summary>
	/// Unlike its siblings, this name has no family suffix, but it derives from Action5 and reports
	/// an ActionKind5 value like the rest of this family.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetControlPropertyAction : Action5, ISetControlPropertyAction 
	{ 
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetControlProperty; }
		}

		/// <summary>
		/// ControlID and PropertyName are plain strings with no checks here. A null or empty value
		/// is stored and serialized as it is.
		/// </summary>
		[DataMember]
		public string ControlID { get; set; }
		
		[DataMember]
		public string PropertyName { get; set; }

		/// <summary>
		/// The family-specific PropertyValue4 type is what gets serialized, while GetValue below
		/// hands it out through the shared IPropertyValue interface.
		/// </summary>
		[DataMember]
		public PropertyValue4 Value { get; set; }
		
		/// <summary>
		/// Returns the stored reference unchanged, or null when Value was never set or was missing
		/// on read.
		/// </summary>
		public IPropertyValue GetValue()
		{
			return this.Value;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetDataEntrySettingsAction5 : Action5, ISetDataEntrySettingsAction 
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetDataEntrySettings; }
		}

		/// <summary>
		/// Stored as one opaque string, and nothing in this class parses or validates it.
		/// </summary>
		[DataMember]
		public string DataEntrySettings { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetDeviceFeaturesAction5 : Action5, ISetDeviceFeaturesAction 
	{
		/// <summary>
		/// DataContractSerializer does not run this constructor when it reads an object. The
		/// case-insensitive comparer and the non-null default therefore apply only to instances
		/// created in code. With that comparer, "Camera" and "camera" are one key: a second Add
		/// throws ArgumentException, while the indexer overwrites the first value.
		/// </summary>
		public SetDeviceFeaturesAction5()
		{
			this.Features = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
		}

		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetDeviceFeatures; }
		}
		
		/// <summary>
		/// Serialized as a list of key/value entries. When the serializer reads it, it builds a new
		/// dictionary, and if the element is missing the property stays null because the
		/// constructor did not run.
		/// </summary>
		[DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetLanguageAction5 : Action5, ISetLanguageAction
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetLanguage; }
		}

		/// <summary>
		/// The language name is passed through as a string, and no lookup or check takes place in
		/// this class.
		/// </summary>
		[DataMember]
		public string Language { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetLayoutSetAction5 : Action5, ISetLayoutSetAction 
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetLayoutSet; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set to activate.
		/// </summary>
		[DataMember]
		public string LayoutSetName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetLayoutSetGroupAction5 : Action5, ISetLayoutSetGroupAction
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetLayoutSetGroup; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set group.
		/// </summary>
		[DataMember]
		public string LayoutSetGroupName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetParallelAction5 : Action5, ISetParallelAction 
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetParallel; }
		}

		/// <summary>
		/// Parallel is a single string, and this class does not limit which values it may hold.
		/// </summary>
		[DataMember]
		public string Parallel { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class SetStyleAction5 : Action5, ISetStyleAction 
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.SetStyle; }
		}

		/// <summary>
		/// Like the other single-setting actions, this class carries one string, and an empty or
		/// null StyleName is written out unchanged.
		/// </summary>
		[DataMember]
		public string StyleName { get; set; }
	}

	/// <summary>
	/// ShowCustomPage exists only in this family and the next one; the three later families in this
	/// file have no class reporting that kind.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
	public class ShowCustomPageAction5 : Action5, IShowCustomPageAction 
	{
		public override ActionKind5 Kind
		{
			get { return ActionKind5.ShowCustomPage; }
		}

		/// <summary>
		/// Gets or sets the custom page kind name.
		/// </summary>
		[DataMember]
		public string PageKindName { get; set; }
	}
	
	/// <summary>
	/// Opens the second family, which repeats the first family's set of classes under its own
	/// namespace and base. A class here and its counterpart above have different contract names, so
	/// their data does not mix.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class ProcedureCallAction6 : Action6, IProcedureCallAction2 
	{ 
		public override ActionKind6 Kind
		{
			get { return ActionKind6.ProcedureCall; }
		}

		/// <summary>
		/// Uses the same Expression2 type as the first family, and the two families after this one
		/// use it too.
		/// </summary>
		[DataMember]
		public Expression2 Expression { get; set; }

		public IExpression GetExpression()
		{
			return this.Expression;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class QuitAction6 : Action6
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.Quit; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SaveAction6 : Action6
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.Save; }
		}
	}
	
	/// <summary>
	/// Value here is typed PropertyValue8, so data written by SetControlPropertyAction in the first
	/// family, which uses PropertyValue4, has a different shape for this member.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetControlPropertyAction6 : Action6, ISetControlPropertyAction 
	{ 
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetControlProperty; }
		}

		[DataMember]
		public string ControlID { get; set; }
		
		[DataMember]
		public string PropertyName { get; set; }

		[DataMember]
		public PropertyValue8 Value { get; set; }
		
		/// <summary>
		/// Same pass-through as in the first family: the PropertyValue8 reference comes back typed
		/// as IPropertyValue.
		/// </summary>
		public IPropertyValue GetValue()
		{
			return this.Value;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetDataEntrySettingsAction6 : Action6, ISetDataEntrySettingsAction 
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetDataEntrySettings; }
		}

		[DataMember]
		public string DataEntrySettings { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetDeviceFeaturesAction6 : Action6, ISetDeviceFeaturesAction 
	{
		/// <summary>
		/// Builds the dictionary with OrdinalIgnoreCase, so Features is never null for an object
		/// created in code, unless a caller later assigns null to it.
		/// </summary>
		public SetDeviceFeaturesAction6()
		{
			this.Features = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
		}

		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetDeviceFeatures; }
		}
		
		[DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetLanguageAction6 : Action6, ISetLanguageAction
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetLanguage; }
		}

		[DataMember]
		public string Language { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetLayoutSetAction6 : Action6, ISetLayoutSetAction 
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetLayoutSet; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set to activate.
		/// </summary>
		[DataMember]
		public string LayoutSetName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetLayoutSetGroupAction6 : Action6, ISetLayoutSetGroupAction
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetLayoutSetGroup; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set group.
		/// </summary>
		[DataMember]
		public string LayoutSetGroupName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetParallelAction6 : Action6, ISetParallelAction 
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetParallel; }
		}

		[DataMember]
		public string Parallel { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class SetStyleAction6 : Action6, ISetStyleAction 
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.SetStyle; }
		}

		[DataMember]
		public string StyleName { get; set; }
	}

	/// <summary>
	/// Last class of the second family; after it the file holds no ShowCustomPage action.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
	public class ShowCustomPageAction6 : Action6, IShowCustomPageAction 
	{
		public override ActionKind6 Kind
		{
			get { return ActionKind6.ShowCustomPage; }
		}

		/// <summary>
		/// Gets or sets the custom page kind name.
		/// </summary>
		[DataMember]
		public string PageKindName { get; set; }
	}
	
	/// <summary>
	/// The third family has ProcedureCall, Quit, Save, SetControlProperty, SetDataEntrySettings,
	/// SetDeviceFeatures, SetLanguage, SetLayoutSet, SetLayoutSetGroup, SetParallel and SetStyle,
	/// but no ShowCustomPage class.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class ProcedureCallAction201511 : Action201511, IProcedureCallAction2 
	{ 
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.ProcedureCall; }
		}

		[DataMember]
		public Expression2 Expression { get; set; }

		public IExpression GetExpression()
		{
			return this.Expression;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class QuitAction201511 : Action201511
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.Quit; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SaveAction201511 : Action201511
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.Save; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetControlPropertyAction201511 : Action201511, ISetControlPropertyAction 
	{ 
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetControlProperty; }
		}

		[DataMember]
		public string ControlID { get; set; }
		
		[DataMember]
		public string PropertyName { get; set; }

		/// <summary>
		/// Uses PropertyValue201511 for the serialized value, and GetValue returns it through
		/// IPropertyValue like the other families do.
		/// </summary>
		[DataMember]
		public PropertyValue201511 Value { get; set; }
		
		public IPropertyValue GetValue()
		{
			return this.Value;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetDataEntrySettingsAction201511 : Action201511, ISetDataEntrySettingsAction 
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetDataEntrySettings; }
		}

		[DataMember]
		public string DataEntrySettings { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetDeviceFeaturesAction201511 : Action201511, ISetDeviceFeaturesAction 
	{
		/// <summary>
		/// Same case-insensitive initialisation as the earlier families. Keys that differ only in
		/// letter case collapse into one entry as long as the object stays in memory.
		/// </summary>
		public SetDeviceFeaturesAction201511()
		{
			this.Features = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
		}

		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetDeviceFeatures; }
		}
		
		[DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetLanguageAction201511 : Action201511, ISetLanguageAction
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetLanguage; }
		}

		[DataMember]
		public string Language { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetLayoutSetAction201511 : Action201511, ISetLayoutSetAction 
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetLayoutSet; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set to activate.
		/// </summary>
		[DataMember]
		public string LayoutSetName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetLayoutSetGroupAction201511 : Action201511, ISetLayoutSetGroupAction
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetLayoutSetGroup; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set group.
		/// </summary>
		[DataMember]
		public string LayoutSetGroupName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetParallelAction201511 : Action201511, ISetParallelAction 
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetParallel; }
		}

		[DataMember]
		public string Parallel { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
	public class SetStyleAction201511 : Action201511, ISetStyleAction 
	{
		public override ActionKind201511 Kind
		{
			get { return ActionKind201511.SetStyle; }
		}

		[DataMember]
		public string StyleName { get; set; }
	}
	
	/// <summary>
	/// The fourth family has the same eleven classes as the third, and its Expression member is
	/// still typed Expression2.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class ProcedureCallAction201603 : Action201603, IProcedureCallAction2 
	{ 
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.ProcedureCall; }
		}

		[DataMember]
		public Expression2 Expression { get; set; }

		public IExpression GetExpression()
		{
			return this.Expression;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class QuitAction201603 : Action201603
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.Quit; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SaveAction201603 : Action201603
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.Save; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetControlPropertyAction201603 : Action201603, ISetControlPropertyAction 
	{ 
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetControlProperty; }
		}

		[DataMember]
		public string ControlID { get; set; }
		
		[DataMember]
		public string PropertyName { get; set; }

		/// <summary>
		/// Typed PropertyValue201603, and this type is the one that decides how the value appears
		/// on the wire.
		/// </summary>
		[DataMember]
		public PropertyValue201603 Value { get; set; }
		
		public IPropertyValue GetValue()
		{
			return this.Value;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetDataEntrySettingsAction201603 : Action201603, ISetDataEntrySettingsAction 
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetDataEntrySettings; }
		}

		[DataMember]
		public string DataEntrySettings { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetDeviceFeaturesAction201603 : Action201603, ISetDeviceFeaturesAction 
	{
		/// <summary>
		/// Each SetDeviceFeatures class in this file has this same constructor, so all of them
		/// behave alike for objects created in code.
		/// </summary>
		public SetDeviceFeaturesAction201603()
		{
			this.Features = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
		}

		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetDeviceFeatures; }
		}
		
		[DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetLanguageAction201603 : Action201603, ISetLanguageAction
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetLanguage; }
		}

		[DataMember]
		public string Language { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetLayoutSetAction201603 : Action201603, ISetLayoutSetAction 
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetLayoutSet; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set to activate.
		/// </summary>
		[DataMember]
		public string LayoutSetName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetLayoutSetGroupAction201603 : Action201603, ISetLayoutSetGroupAction
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetLayoutSetGroup; }
		}

		/// <summary>
		/// Gets or sets the name of the layout set group.
		/// </summary>
		[DataMember]
		public string LayoutSetGroupName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetParallelAction201603 : Action201603, ISetParallelAction 
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetParallel; }
		}

		[DataMember]
		public string Parallel { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class SetStyleAction201603 : Action201603, ISetStyleAction 
	{
		public override ActionKind201603 Kind
		{
			get { return ActionKind201603.SetStyle; }
		}

		[DataMember]
		public string StyleName { get; set; }
	}
	
	/// <summary>
	/// Print appears only in this last family. One instance carries every setting for a print run,
	/// and its string fields share names with the settings that separate Set actions carry one at a
	/// time.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class PrintAction201606 : Action201606, IPrintAction {
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.Print; }
		}
		[DataMember]
		public string LayoutSetGroup { get; set; }
		[DataMember]
		public string LayoutSet { get; set; }
		[DataMember]
		public string Language { get; set; }
		[DataMember]
		public string Style { get; set; }
		[DataMember]
		public string DataEntrySettings { get; set; }
		/// <summary>
		/// The types of Orientation and PaperSize are declared outside this file and are serialized
		/// with whatever contract those types define.
		/// </summary>
		[DataMember]
		public PaperOrientation Orientation { get; set; }
		[DataMember]
		public PaperSize PaperSize { get; set; }
		/// <summary>
		/// The four Include flags default to false. An instance created without setting them, or
		/// read from input that lacks those elements, includes none of these parallels.
		/// </summary>
		[DataMember]
		public bool IncludeKeyParallel { get; set; }
		[DataMember]
		public bool IncludeMainParallel { get; set; }
		[DataMember]
		public bool IncludeParallels { get; set; }
		[DataMember]
		public bool IncludeCurrentParallel { get; set; }
		/// <summary>
		/// PageRange is a separate serialized type, and it stays null when it is not set, so any
		/// limit on which pages print depends on how the reader treats null.
		/// </summary>
		[DataMember]
		public PageRange PageRange { get; set; }
		/// <summary>
		/// OutputFileName and SuccessMessageKey are stored as given, and this class neither checks
		/// a path nor looks up a key.
		/// </summary>
		[DataMember]
		public string OutputFileName { get; set; }
		[DataMember]
		public string SuccessMessageKey { get; set; }
	}
	
	/// <summary>
	/// Unlike the ProcedureCall classes of the other four families, this one implements
	/// IProcedureCallAction rather than IProcedureCallAction2 and holds an Expression201606.
	/// </summary>
	[DataContract(Namespace="http://www.blaise.com/common/2016/06")]
	public class ProcedureCallAction201606 : Action201606, IProcedureCallAction 
	{ 
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.ProcedureCall; }
		}
		[DataMember]
		public Expression201606 Expression { get; set; }

		/// <summary>
		/// Returns the Expression201606 reference typed as IExpression, which works only because
		/// that type implements the interface.
		/// </summary>
		public IExpression GetExpression()
		{
			return this.Expression;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class QuitAction201606 : Action201606 
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.Quit; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SaveAction201606 : Action201606
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.Save; }
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetControlPropertyAction201606 : Action201606, ISetControlPropertyAction 
	{ 
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetControlProperty; }
		}
		[DataMember]
		public string ControlID { get; set; }
		[DataMember]
		public string PropertyName { get; set; }
		[DataMember]
		public PropertyValue201606 Value { get; set; }
		/// <summary>
		/// Returns PropertyValue201606 as IPropertyValue, so handlers written against the interface
		/// work for all five SetControlProperty classes.
		/// </summary>
		public IPropertyValue GetValue()
		{
			return this.Value;
		}
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetDataEntrySettingsAction201606 : Action201606, ISetDataEntrySettingsAction 
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetDataEntrySettings; }
		}
		[DataMember]
		public string DataEntrySettings { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetDeviceFeaturesAction201606 : Action201606, ISetDeviceFeaturesAction 
	{
		/// <summary>
		/// The constructor initialises the dictionary just as the other SetDeviceFeatures classes
		/// do, and case folding still ends when the object is deserialized.
		/// </summary>
		public SetDeviceFeaturesAction201606()
		{
			this.Features = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
		}
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetDeviceFeatures; }
		}
		[DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetLanguageAction201606 : Action201606, ISetLanguageAction
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetLanguage; }
		}
		[DataMember]
		public string Language { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetLayoutSetAction201606 : Action201606, ISetLayoutSetAction 
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetLayoutSet; }
		}
		/// <summary>
		/// Gets or sets the name of the layout set to activate.
		/// </summary>
		[DataMember]
		public string LayoutSetName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetLayoutSetGroupAction201606 : Action201606, ISetLayoutSetGroupAction
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetLayoutSetGroup; }
		}
		/// <summary>
		/// Gets or sets the name of the layout set group.
		/// </summary>
		[DataMember]
		public string LayoutSetGroupName { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetParallelAction201606 : Action201606, ISetParallelAction 
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetParallel; }
		}
		[DataMember]
		public string Parallel { get; set; }
	}
	
	[DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
	public class SetStyleAction201606 : Action201606, ISetStyleAction 
	{
		public override ActionKind201606 Kind
		{
			get { return ActionKind201606.SetStyle; }
		}
		/// <summary>
		/// Last class of the final family; like the other setting actions, it stores only the name
		/// string and leaves its meaning to the handler.
		/// </summary>
		[DataMember]
		public string StyleName { get; set; }
	}
}
