/*
 * Deletes every record from a data file. This is the instrument's configured file unless the
 * action supplies an external file name. An external name must first resolve inside the folder of
 * the main datamodel file, and it is then located relative to that folder. Provider failures are
 * written into the response as an Error result with the provider's message.
 */
namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
	using System;
	using System.IO;
	using PritaNor.Blaise.Data.Provider;
	using PritaNor.Blaise.Data.Shared;
	using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
	using PritaNor.Blaise.Runtime.DataContract.Data;
	using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

	/// <summary>
	/// This action deletes all data from the dataset. Stores 'No Error' or 'Error' in the actionresponse.
	/// </summary>
	public class DoDeleteAllDataAction : DoVoidResponse2Action<IDeleteAllDataAction>
	{
		internal DoDeleteAllDataAction(IDeleteAllDataAction action) : base(action) { }

		/// <summary>
		/// Returns the file name of the data file relating the the action
		/// </summary>
		protected override string DataFileName
		{
			get 
			{
        IHasExternalFileName hasFileNameAction = Action as IHasExternalFileName;
        if ((hasFileNameAction != null) && !string.IsNullOrEmpty(hasFileNameAction.ExternalFileName))
        {
          // The check runs before GetFileName, so a name outside the folder throws
          // ArgumentException before any search.
          CheckExternalFileName(hasFileNameAction.ExternalFileName);
          return GetFileName(hasFileNameAction.ExternalFileName);  
        }
 				return base.DataFileName;
 			}
		}

		private void CheckExternalFileName(string externalFileName)
		{
			string basePath = Path.GetDirectoryName(this.MainDatamodelFileName);
			// A datamodel file name with no folder part gives an empty base path, and the current
			// directory is used instead.
			if (string.IsNullOrEmpty(basePath))
			{
				basePath = ".";
			}
			// Appending a single separator after trimming makes the prefix test match whole folder
			// names: with base C:\data\, the path C:\data2\x fails.
			string baseFull = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullName = Path.GetFullPath(Path.Combine(baseFull, externalFileName));
			if (!fullName.StartsWith(baseFull, StringComparison.Ordinal))
			{
				throw new ArgumentException("External file name " + externalFileName + " is outside the datamodel folder");
			}
		}

		public override void ExecuteAction2(IVoidResponse response)
		{
			IDataProvider dbAccessor = CreateDataProvider();
			try
			{
				dbAccessor.DeleteAll();
			}
			catch (BlaiseDataProviderException ex)
			{
				((IHasGetResult)response).GetResult().SetResult(ResultCode.Error);
				((IHasGetResult)response).GetResult().ErrorMessage = ex.Message;
			}
		}
	}
}
