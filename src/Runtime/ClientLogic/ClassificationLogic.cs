using System;
using System.Collections.Generic;
using System.ServiceModel;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using PritaNor.Blaise.Security;
using ClassificationState = PritaNor.Blaise.Runtime.DataContract.Common.State.ClassificationState;
using ClassificationItem = PritaNor.Blaise.Runtime.DataContract.Classification.ClassificationItem;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
	/// <summary>
	/// Defines the service class for access classification service.
	/// </summary>
	public abstract class ClassificationLogic : ServiceLogic
	{
		#region constructors and destructor

		/// <summary>
		/// Initializes a new instance of <see cref="ClassificationLogic"/> class.
		/// </summary>
		/// <param name="endpoint"> The server connection endpoint.</param>
		/// <param name="tokens"> The user authentication tokens that contain authentication information.</param>
		protected ClassificationLogic(IServerDefinition endpoint, BlaiseTokens tokens)
			: base(endpoint, tokens)
		{
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets the service URI address.
		/// </summary>
		protected override string Address
		{
			get { return ServiceNames.ClassificationAddress; }
		}

		#endregion

		#region events

		/// <summary>
		/// An event that is raised when the classification response is completed.
		/// </summary>
		public event EventHandler<GetClassificationResponseCompletedEventArgs> ClassificationResponseCompleted;

		#endregion

		#region helper methods

		/// <summary>
		/// Get the child items given a classification pseudo type by code.
		/// </summary>
		/// <param name="state">The state of an instrument requesting the classification, it can be null when Internet.</param>
		/// <param name="field">The field of an instrument requesting the classification.</param>
		/// <param name="clasType">The classification pseudo type.</param>
		/// <param name="clasControl">The classification control to contain the child items.</param>
		public void GetChildItemsAsync(RenderState state, DataField field, ClassificationPseudoType clasType, object clasControl)
		{
			var classificationCode = String.Empty;
			if ((field.DataValue.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response) &&
				(field.DataValue.DataType == DataType.Classification))
			{
				// Only a classification value that has an answer is read; any other status or data
				// type leaves the code empty, requesting root items.
				classificationCode = (field.DataValue as PritaNor.Blaise.Data.DataValues.IDataValue<string>).Value;
			}

			// Passes the raw control as user state; the overload wraps it with the code for the
			// completion event.
			GetChildItemsAsync(state, classificationCode, clasType, clasControl);
		}

		/// <summary>
		/// Get the child items given a classification pseudo type by code.
		/// </summary>
		/// <param name="state">The state of an instrument requesting the classification, it can be null when Internet.</param>
		/// <param name="code">The classification code of the item to retrieve, or null to retrieve root items with no parent.</param>
		/// <param name="clasType">The classification pseudo type.</param>
		/// <param name="userState">User state to help distinguish the asynchronous request.</param>
		public void GetChildItemsAsync(RenderState state, string code, ClassificationPseudoType clasType, object userState)
		{
			// The caller's state is wrapped with the code so the completion event can report which
			// code was requested.
			GetChildItemsAsync(
				CreateClassificationState(state),
				code,
				clasType.TypeName,
				clasType.LibraryFileName,
				CreateUserState(userState, code));
		}

		/// <summary>
		/// Gets the ancestor items given a classification pseudo type by code.
		/// </summary>
		/// <param name="state">The state of an instrument requesting the classification, it can be null when Internet.</param>
		/// <param name="code">The classification code of the item to retrieve.</param>
		/// <param name="clasType">The classification pseudo type.</param>
		/// <param name="clasControl">The classification control.</param>
		public void GetAncestorItemsAsync(RenderState state, string code, ClassificationPseudoType clasType, object clasControl)
		{
			GetAncestorItemsAsync(
				CreateClassificationState(state), 
				code, 
				clasType.TypeName, 
				clasType.LibraryFileName, 
				CreateUserState(clasControl, code));
		}

		/// <summary>
		/// Gets the child items given library and classification type by code.
		/// </summary>
		/// <param name="state">The state of an instrument requesting the classification, it can be null when Internet.</param>
		/// <param name="code">The classification code of the item to retrieve, or null to retrieve root items with no parent.</param>
		/// <param name="typeName">Name of the classification type.</param>
		/// <param name="libraryName">Name of the library in which the classification type was defined.</param>
		/// <param name="userState">User state to help distinguish the asynchronous request.</param>
		public abstract void GetChildItemsAsync(
			ClassificationState state, 
			string code, 
			string typeName, 
			string libraryName, 
			object userState);

		/// <summary>
		/// Gets the ancestor items given library and classification type by code.
		/// </summary>
		/// <param name="state">The state of an instrument requesting the classification, it can be null when Internet.</param>
		/// <param name="code">The classification code of the item to retrieve.</param>
		/// <param name="typeName">Name of the classification type.</param>
		/// <param name="libraryName">Name of the library in which the classification type was defined.</param>
		/// <param name="userState">User state to help distinguish the asynchronous request.</param>
		public abstract void GetAncestorItemsAsync(
			ClassificationState state, 
			string code, 
			string typeName, 
			string libraryName, 
			object userState);

		#endregion

		#region event related methods

		/// <summary>
		/// Notify the classification response has completed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="exception">Any error that occurred during the request, null indicates no errors occurred.</param>
		/// <param name="cancelled">Whether the request has been cancelled.</param>
		/// <param name="items"> The returned classification items.</param>
		/// <param name="userState">The optional user state.</param>
		protected void NotifyClassificationResponseCompleted(
			object sender,
			Exception exception,
			bool cancelled,
			IEnumerable<ClassificationItem> items,
			object userState)
		{
			// Stays null on cancellation or error, so handlers receive null items rather than an
			// empty list in those cases.
			IList<PritaNor.Blaise.Layout.RenderInformation.ClassificationItem> parentItems = null;

			if (!cancelled && (exception == null))
			{
				parentItems = ClassificationConvert.Convert(items);
			}

			// Checked once here; handlers are raised on the caller's thread of completion with the
			// code and original user state unwrapped.
			if (ClassificationResponseCompleted != null)
			{
				ClassificationResponseCompleted(
					sender,
					new GetClassificationResponseCompletedEventArgs(
						new object[] { parentItems, ExtractCode(userState) },
						exception,
						cancelled,
						ExtractUserState(userState)));
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Returns null for a null render state, matching the parameter notes.
		/// </summary>
		private static ClassificationState CreateClassificationState(RenderState state)
		{
			if (state == null)
			{
				return null;
			}

			var classificationState = new ClassificationState();
			CopyToClassificationState(state.LayoutModelState, classificationState);

			return classificationState;
		}

		/// <summary>
		/// Copies only the fields the classification service needs; the rule session id is not part
		/// of the classification state.
		/// </summary>
		private static void CopyToClassificationState(LayoutModelState state, ClassificationState target)
		{
			target.InstrumentId = state.InstrumentGuid;
			target.InstrumentName = state.InstrumentName;
			target.IsCawi = state.IsCawi;
			target.IsCati = state.IsCati;
			target.LanguageName = state.LanguageName;
			target.ParallelName = state.ParallelName;
			target.ServerPark = state.ServerPark;
		}

		/// <summary>
		/// Combine the user state with the code.
		/// </summary>
		/// <param name="userState">The user state.</param>
		/// <param name="code">The classification code.</param>
		/// <returns>An object array that contain the user state and the code.</returns>
		protected static object[] CreateUserState(object userState, string code)
		{
			// Slot 0 is the caller's user state and slot 1 the code; the extract methods read by
			// these positions.
			return new [] { userState, code };
		}

		/// <summary>
		/// Extract the code from the user state.
		/// </summary>
		/// <param name="userState">The combined user state.</param>
		/// <returns>The classification code.</returns>
		private static string ExtractCode(object userState)
		{
			// Assumes the user state came from CreateUserState; any other non-null type throws an
			// invalid cast, and null throws on Length.
			var param = (object[])userState;
			if (param.Length > 1)
			{
				// The code may be null when root items were requested, so null passes through
				// unchanged.
				return (string)param[1];
			}
			else
			{
				// A one-element array yields an empty code rather than null.
				return String.Empty;
			}
		}

		/// <summary>
		/// Extract the user state from the combined user state.
		/// </summary>
		/// <param name="userState">The combined user state.</param>
		/// <returns>The used state object.</returns>
		private static object ExtractUserState(object userState)
		{
			var param = (object[])userState;
			// An empty array yields null, the same as a missing user state.
			if (param.Length > 0)
			{
				return param[0];
			}
			else
			{
				return null;
			}
		}

		#endregion
	}
}
