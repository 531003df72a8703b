/*
 * Read-only view of one CategoryTexts for a datamodel view, whose texts follow that view's current
 * mode. Code and Name come straight from the wrapped item. RoleTexts looks up the mode's role
 * texts on every call, so Texts and UpdateChecksum follow the view's mode.
 */
using System;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	internal class CategoryTextsView : ICategoryTexts, IIdentifiableObject
	{
		private CategoryTexts _categorytexts;
		private PreparedDatamodelView _datamodelView;
		private IObjectScope _scope;


		internal CategoryTextsView(CategoryTexts categorytexts, PreparedDatamodelView datamodelView, IObjectScope scope)
		{
			_categorytexts = categorytexts;
			_datamodelView = datamodelView;
			_scope = scope;
		}


		public int Code { get { return _categorytexts.Code; } }


		public string Name { get { return _categorytexts.Name; } }


		/// <summary>
		/// Relies on RoleTexts returning a RoleTextsCollection, the only class CategoryTexts
		/// stores.
		/// </summary>
		public ITextCollection Texts { get { return (this.RoleTexts as RoleTextsCollection).GetTextCollection(); } }


		/// <summary>
		/// Uses the role texts stored for the view's current mode name and falls back to the plain
		/// role texts when that mode has no entry.
		/// </summary>
		public IRoleTextsCollection RoleTexts
		{
			get
			{
				int idx = _categorytexts.ModeRoleTexts.IndexOf(this._datamodelView.Mode.Name);
				if (idx >= 0)
					return _categorytexts.ModeRoleTexts[idx].RoleTexts;
				else
					return _categorytexts.RoleTexts;
			}
		}


		public IObjectScope ObjectScope { get { return _scope; } }


		/// <summary>
		/// The view reports the datamodel view as its meta entity, not the wrapped item's entity.
		/// </summary>
		public PritaNor.Blaise.Meta.Runtime.IBasePreparedMetaEntity MetaEntity { get { return _datamodelView; } }


		public string Key { get { return this.Name; } }


		public void SetKey(string value)
		{
			throw new NotSupportedException();
		}


		/// <summary>
		/// Same rule as CategoryTexts.UpdateChecksum, but applied to the role texts chosen for the
		/// current mode.
		/// </summary>
		internal void UpdateChecksum(Checksum checksum)
		{
			RoleTextsCollection roleTexts = this.RoleTexts as RoleTextsCollection;
			if (roleTexts.ContainsComposedTexts)
			{
				checksum.Next((uint)this.Code);
				roleTexts.UpdateChecksum(checksum);
			}
		}
	}
}
