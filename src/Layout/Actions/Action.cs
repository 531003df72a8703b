/*
 * Defines the abstract base for layout actions and a factory that builds a fresh action of the
 * concrete type for an ActionKind. The parser in ActionCollection calls Create with the kind named
 * in the text and then passes the parsed parameters to SetParameters. Clone rebuilds the same
 * concrete type through Create(Kind) and fills it through the virtual CopyTo chain.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Actions 
{

	/// <summary>
	/// XmlSerializer can only read and write a subclass through a member declared as Action if that
	/// subclass is announced here.
	/// </summary>
	[XmlInclude(typeof(SuppressSignalAction))]
	[XmlInclude(typeof(ToggleVisibilityAction))]
	[XmlInclude(typeof(GotoBlockFieldAction))]
	[XmlInclude(typeof(GotoGroupAction))]
	[XmlInclude(typeof(GotoUriAction))]
	[XmlInclude(typeof(ProcedureCallAction))]
	[XmlInclude(typeof(ShowCustomPageAction))]
	[XmlInclude(typeof(ConditionalAction))]
	[XmlInclude(typeof(AssignFieldPropertyAction))]
	[XmlInclude(typeof(GotoParallelEndAction))]
	[XmlInclude(typeof(DialNumberAction))]
	[XmlInclude(typeof(StartSurveyAction))]
	[XmlInclude(typeof(SetDeviceFeaturesAction))]
	[XmlInclude(typeof(AssignFieldAction))]
	[XmlInclude(typeof(SetParallelAction))]
	[XmlInclude(typeof(LastPageAction))]
	[XmlInclude(typeof(GotoFieldAction))]
	[XmlInclude(typeof(FirstPageAction))]
	[XmlInclude(typeof(NextPageAction))]
	[XmlInclude(typeof(PreviousPageAction))]
	[XmlInclude(typeof(CurrentPageAction))]
	[XmlInclude(typeof(NextFieldAction))]
	[XmlInclude(typeof(SetStyleAction))]
	[XmlInclude(typeof(QuitAction))]
	[XmlInclude(typeof(SetLayoutSetGroupAction))]
	[XmlInclude(typeof(SetLanguageAction))]
	[XmlInclude(typeof(SetLayoutSetAction))]
	[XmlInclude(typeof(PreviousFieldAction))]
	[XmlInclude(typeof(SaveAction))]
	[XmlInclude(typeof(SetDataEntrySettingsAction))]
	public abstract class Action : TypeContextPropertiesObject, ICloneable, IAction
	{
		#region Properties

		/// <summary>
		/// Each subclass returns its fixed kind. Clone passes it back to Create, so it must name a
		/// kind that Create maps to that same subclass.
		/// </summary>
		public abstract ActionKind Kind { get; }
		#endregion

		#region Methods

		/// <summary>
		/// Create a new Action given the specified kind.
		/// </summary>
		/// <param name="kind"></param>
		/// <returns></returns>
		public static Action Create(ActionKind kind)
		{
			switch (kind)
			{
				case ActionKind.AssignField:
					return new AssignFieldAction();
				case ActionKind.FirstPage:
					return new FirstPageAction();
				case ActionKind.GotoField:
					return new GotoFieldAction();
				case ActionKind.LastPage:
					return new LastPageAction();
				case ActionKind.NextPage:
					return new NextPageAction();
				case ActionKind.PreviousPage:
					return new PreviousPageAction();
				case ActionKind.CurrentPage:
					return new CurrentPageAction();
				case ActionKind.NextField:
					return new NextFieldAction();
				case ActionKind.PreviousField:
					return new PreviousFieldAction();
				case ActionKind.Quit:
					return new QuitAction();
				case ActionKind.Save:
					return new SaveAction();
				case ActionKind.SetDataEntrySettings:
					return new SetDataEntrySettingsAction();
				case ActionKind.SetDeviceFeatures:
					return new SetDeviceFeaturesAction();
				case ActionKind.SetLanguage:
					return new SetLanguageAction();
				case ActionKind.SetLayoutSetGroup:
					return new SetLayoutSetGroupAction();
				case ActionKind.SetLayoutSet:
					return new SetLayoutSetAction();
				case ActionKind.SetStyle:
					return new SetStyleAction();
				case ActionKind.SetParallel:
					return new SetParallelAction();
				case ActionKind.ShowCustomPage:
					return new ShowCustomPageAction();
				case ActionKind.SuppressSignal:
					return new SuppressSignalAction();
				case ActionKind.ToggleVisibility:
					return new ToggleVisibilityAction();
				case ActionKind.GotoBlockField:
					return new GotoBlockFieldAction();
				case ActionKind.GotoGroup:
					return new GotoGroupAction();
				case ActionKind.GotoUri:
					return new GotoUriAction();
				case ActionKind.StartSurvey:
					return new StartSurveyAction();
				case ActionKind.ProcedureCall:
					return new ProcedureCallAction();
				case ActionKind.Conditional:
					return new ConditionalAction();
				case ActionKind.Custom:
					return new CustomAction();
				case ActionKind.SetControlProperty:
					return new SetControlPropertyAction();
				case ActionKind.Print:
					return new PrintAction();
				case ActionKind.Finish:
					return new FinishAction();
				case ActionKind.AssignFieldProperty:
					return new AssignFieldPropertyAction();
				case ActionKind.GotoParallelEnd:
					return new GotoParallelEndAction();
				case ActionKind.DialNumber:
					return new DialNumberAction();
				// A kind without a case yields null. ActionCollection.ProcessAction passes that
				// null back, and ProcessActions then stops and reports an error.
				default:
					return null;
			}
		}

		/// <summary>
		/// clone (copy) this object to the specified target object.
		/// </summary>
		/// <param name="target"></param>
		public virtual void CopyTo(Action target)
		{
			// The base copies only the type context provider. Overriding subclasses call this
			// first and then copy their own properties onto a target of their type.
			target.TypeContextProvider = TypeContextProvider;
		}

		public object Clone()
		{
			// Create(Kind) gives the copy the same concrete type, so a subclass CopyTo override
			// can cast the target to its own type.
			Action target = Create(Kind);
			CopyTo(target);
			return target;
		}
		/// <summary>
		/// Called by the parser with the parameter strings in written order, already unquoted. The
		/// base ignores them, so an action without parameters needs no override.
		/// </summary>
		public virtual void SetParameters(List<string> parameters)
		{
		}
		/// <summary>
		/// Does nothing by default. ActionCollection.ApplyStyle calls this on every action, and
		/// subclasses that hold styleable values override it.
		/// </summary>
		public virtual void ApplyStyle(Style style)
		{
		}
		#endregion
	}
}
