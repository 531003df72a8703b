/*
 * Binds an action button to a data value object so that a touch can toggle a category code inside
 * a set value. The category constructor gets its data value object from the category and keeps the
 * category for Code. The page and group constructors pass a null data value object and keep only
 * the page or group. Every constructor ends in the main one, which copies AutoEnter from the base
 * control when it implements IHasAutoEnter. Field and DataObject both replace the bound object
 * after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

using Android.Graphics;
using Android.Graphics.Drawables;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Runtime.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Button bound to a category, page or group data object.
    /// </summary>
    public class BlaiseDataObjectButton : BlaiseActionsButton, IBlaiseInputControl
    {
        /// <summary>
        /// Stays null for buttons built through the page or group constructors until Field or
        /// DataObject assigns one.
        /// </summary>
        private IDataValueObject _dataValueObject;            // RenderModelCategory, Page, Group, or DataField
        /// <summary>
        /// Event for breaking out of data entry when max is reached
        /// </summary>
        public event BlaiseControlRoutedEventHandler ValueComplete;

        private BaseCategory _category;                       // The category this button is associated with -- DataField rendering
        private Page _page;                                   // The page this button is associated with -- Page rendering
        private Group _group;                                 // The group this button is associated with -- Group rendering
        /// <summary>
        /// Reported through Changed and reset to false by ClearChanged.
        /// </summary>
        private Boolean _changed;
        /// <summary>
        /// Copied from the base control in the main constructor when it implements IHasAutoEnter;
        /// otherwise false until the setter is used.
        /// </summary>
        private Boolean _autoEnter;

        // Constructor for DataField rendering
        public BlaiseDataObjectButton(Android.Content.Context context, IBaseControl baseControl,
            BaseCategory category, bool isLeftToRight)
            : this(context, baseControl, category.GetDataValueObject(), isLeftToRight)
        {
            // Kept because Code reads the category's code. The data value object was already taken
            // from this category in the chained constructor, so a null category fails there first.
            _category = category;
        }

        // Constructor for Page rendering
        public BlaiseDataObjectButton(Android.Content.Context context, IBaseControl baseControl,
            Page page, bool isLeftToRight)
            : this(context, new ActionsEventHandler(), baseControl, (IDataValueObject)null, isLeftToRight)
        {
            // The page constructor passes a null data value object, so this reference is the only
            // link to the page.
            _page = page;
        }

        // Constructor for Group rendering
        public BlaiseDataObjectButton(Android.Content.Context context, IBaseControl baseControl,
            Group group, bool isLeftToRight)
            : this(context, new ActionsEventHandler(), baseControl, (IDataValueObject)null, isLeftToRight)
        {
            _group = group;
        }

        // Constructor for DataField rendering
        public BlaiseDataObjectButton(Android.Content.Context context, IBaseControl baseControl,
            IDataValueObject dataValueObject, bool isLeftToRight)
            : this(context, new ActionsEventHandler(), baseControl, dataValueObject, isLeftToRight)
        { }

        /// <summary>
        /// All other constructors end here; the click handler and base control go to
        /// BlaiseActionsButton.
        /// </summary>
        public BlaiseDataObjectButton(Android.Content.Context context, ActionsEventHandler onClick,
            IBaseControl baseControl, IDataValueObject dataValueObject, bool isLeftToRight)
            : base(context, onClick, baseControl)
        {
            _dataValueObject = dataValueObject;

            // AutoEnter is copied only when the layout element supports it; otherwise it stays
            // false.
            if (baseControl is IHasAutoEnter)
            {
                this.AutoEnter = (baseControl as IHasAutoEnter).AutoEnter;
            }
        }

        /// <summary>
        /// Clear the changed status of this control
        /// </summary>
        public virtual void ClearChanged()
        {
            _changed = false;
        }

        /// <summary>
        /// Comes from the category given to the category constructor; for buttons built any other
        /// way _category is null, and reading Code throws NullReferenceException.
        /// </summary>
        public int Code
        {
            get
            {
                return _category.Code;
            }
 
        }

        /// <summary>
        /// Toggles membership: a set holding {1, 3} with Code 3 becomes {1}, and touched again
        /// becomes {1, 3}. Values that are not ISetValue are left unchanged.
        /// </summary>
        private void HandleTouchDown(object sender, EventArgs e)
        {
            if (_dataValueObject.DataValue is ISetValue)
            {
                var setValue = _dataValueObject.DataValue as ISetValue;

                // Add or remove this value 
                if (!setValue.Contains(Code))
                    setValue.Add(Code);
                else
                    setValue.Remove(Code);
            }
        }

        /// <summary>
        /// Reports success with a null message whatever the state of the button.
        /// </summary>
        public Boolean CheckValue(out String message)
        {
            message = null;
            return true;
        }

        #region Interface IBindToDataObject
        /// <summary>
        /// The getter returns null whenever the bound object is not a DataField.
        /// </summary>
        public DataField Field
        {
            get
            {
                return (_dataValueObject as DataField);
            }
            set
            {
                _dataValueObject = value;
            }
        }
        #endregion

        #region Interface IBlaiseInputControl

        public bool Changed
        {
            get { return _changed; }
        }
        public bool AutoEnter
        {
            get
            {
                return _autoEnter;
            }
            set
            { 
                _autoEnter = value;
            }
        }
        #endregion
        #region Interface IBindToDataObject
        /// <summary>
        /// Reports Category whichever constructor built the button.
        /// </summary>
        public DataKind DataKind
        {
            get { return DataKind.Category; }
        }
        /// <summary>
        /// Write-only; an object that is not a DataField is stored as null and replaces the current
        /// binding.
        /// </summary>
        public IDataObject DataObject
        {
            set
            {
                _dataValueObject = value as DataField;
            }
        }
        #endregion
    }
}
