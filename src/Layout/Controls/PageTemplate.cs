/*
 * Abstract base for page templates, constructed as a template with allowMultiple false that may
 * not contain table rows. It registers an OnLoad actions event and serializes it as the OnLoad XML
 * attribute only when it holds actions. OnLoad is included in every resource query, rename and
 * delete alongside the base template's resources. For expressions it adds State, Datamodel and
 * ServerVariables references marked as created by the template. SetReferences gives each top-level
 * item one mapped field reference per field name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Controls.Functions;



namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Base class for all page templates.
	/// </summary>
	public abstract class PageTemplate : Template
	{
    internal const string OnLoadName = "OnLoad";

    protected PageTemplate()
      :
      base ( false, ControlRestrictionMode.NoTableRows )
    {
    }

    //----------------------------
    // Control initialization methods
    //----------------------------

    /// <summary>
    /// Inits the Events hashtable
    /// </summary>
    protected override void InitEvents()
    {
      base.InitEvents();
      // Registers an empty ActionsEventHandler under OnLoadName; the OnLoad property retrieves
      // this same instance by that name.
      this.AddEvent( OnLoadName, new ActionsEventHandler() );
    }

    //----------------------------
    // Events
    //----------------------------

    /// <summary>
    /// Gets the On load action.
    /// </summary>
    /// <value>The on load.</value>
    [Description("The OnLoad event is raised when the page has been constructed in the data entry server")]
    [XmlIgnore]
    public ActionsEventHandler OnLoad
    {
      get
      {
        return this.GetEvent(OnLoadName)
          as ActionsEventHandler;
      }
    }

    /// <summary>
    /// Seriazliation member for the event <code>OnLoad</code>
    /// </summary>
    [XmlAttribute(AttributeName = "OnLoad")]
    public string OnLoadEvent
    {
      get
      {
        // The handler's string form is the serialized value, and SetValue receives it back when
        // the attribute is read.
        return this.OnLoad.ToString();
      }
      set
      {
        this.OnLoad.SetValue(value);
      }
    }

    /// <summary>
    /// Indicates that the OnLoad event should be serialized.
    /// </summary>
    public bool ShouldSerializeOnLoadEvent()
    {
      // An OnLoad without actions is left out of the XML.
      return this.OnLoad.HasActions;
    }

    //----------------------------
    // Serialization methods 
    //----------------------------
    protected override void AddReferences( ExpressionReferenceCollection references )
    {
      base.AddReferences( references );
      // Templates play by different rules: they automatically create the references that they need.
      references.Add( new StateExpressionReference() {IsCreatedByTemplate = true});
      references.Add( new DatamodelExpressionReference() { IsCreatedByTemplate = true });
      references.Add( new ServerVariablesExpressionReference() { IsCreatedByTemplate = true });
    }

    #region References
    
    public override void SetReferences(IEnumerable<string> fieldReferences, IEnumerable<IFunctionDeclaration> functionDeclarations)
    {
      base.SetReferences(fieldReferences, functionDeclarations);
      
      // With null field references, only the base handling runs. Otherwise every direct item gets
      // a new MappedFieldExpressionReference per field name, so 3 items and 2 field names add 6
      // references. Controls nested inside the items are not visited here.
      if( fieldReferences != null )
      {
        foreach( BaseControl control in this.Items )
        {
          foreach( string fieldReference in fieldReferences )
          {
            MappedFieldExpressionReference reference = new MappedFieldExpressionReference { ReferenceName = fieldReference, IsCreatedByTemplate = true };
            control.ExpressionReferences.Add( reference );
          }
        }
      }

    }
   
    #endregion
    #region Resources
    public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      // OnLoad is checked first, and a hit returns true without consulting the base.
      if (this.OnLoad.HasResource(resourceKind, resourceName, resourceInfo))
      {
        return true;
      }
      return base.HasResource(resourceKind, resourceName, resourceInfo);
    }

    public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      // Counts from the base template and from OnLoad are added; for example, 2 in the controls
      // plus 1 in OnLoad gives 3.
      return base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo) +
             this.OnLoad.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
    }

    public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
    {
      base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
      // OnLoad references are appended to the same result list after the base's references.
      this.OnLoad.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
    }

    public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
    {
      base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
      // Renaming and deleting are applied to the base and then to OnLoad, so the actions in the
      // OnLoad event stay in step with the rest of the template.
      this.OnLoad.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
    }

    public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      base.DeleteResource(resourceKind, resourceName, resourceInfo);
      this.OnLoad.DeleteResource(resourceKind, resourceName, resourceInfo);
    }
    #endregion
	}
}
