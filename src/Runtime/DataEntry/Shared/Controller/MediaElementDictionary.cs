/*
 * Holds media entries keyed by name, ignoring case, and works out which media a control definition
 * needs that are not yet held. DetermineMissingItems starts a recursive walk over one control tree
 * and a list of computable property definitions. The AddMissingItems overloads split the work by
 * argument type, descending through child controls, rich text, tables, runs, brushes, custom
 * properties, click actions and conditional values. Each media reference found is checked against
 * this dictionary and against the items already collected, so a missing name is reported once,
 * with the medium type of its first sighting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using ControlKind201606 = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ControlKind201606;
using ElementKind201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ElementKind201606;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using IHasGetBackground = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetBackground;
using BrushType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.BrushType;
using IHasGetCustomProperties = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetCustomProperties;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Keys are medium names and values are the media already available, so any name found here
    /// counts as present and is never reported as missing.
    /// </summary>
    public class MediaElementDictionary : Dictionary<string, Medium>
    {
        /// <summary>
        /// StringComparer.OrdinalIgnoreCase makes "Logo" and "logo" the same key, both for storage
        /// and for the presence checks made while collecting missing items.
        /// </summary>
        public MediaElementDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Returns false for a null name before ContainsKey is reached; otherwise the lookup is by
        /// name alone, ignoring case, and the type argument takes no part in it.
        /// </summary>
        public bool Contains(string name, MediumType type = MediumType.Image)
        {
            return name != null && this.ContainsKey(name);
        }


        /// <summary>
        /// Walks the control first, then the property definitions, into one local dictionary.
        /// Example: if the control's text holds an image "Logo", a brush definition refers to
        /// "logo", and this dictionary holds neither, the result has one item; if this dictionary
        /// already holds "LOGO", the result is empty.
        /// </summary>
        public ICollection<MediaItem> DetermineMissingItems(IBaseControl control, IList<IComputablePropertyDefinition> propertyDefinitions)
        {
            // Uses the same case-insensitive comparer as this dictionary, so references differing
            // only in case collapse into one item that keeps the spelling and type of the first
            // one found.
            var result = new Dictionary<string, MediaItem>(StringComparer.OrdinalIgnoreCase);
            AddMissingItems(control, result);
            AddMissingItems(propertyDefinitions, result);
            return result.Values;
        }

        private void AddMissingItems(IList<IComputablePropertyDefinition> propertyDefinitions, Dictionary<string, MediaItem> result)
        {
            // A null definition list adds nothing.
            if (propertyDefinitions != null)
            {
                foreach (var def in propertyDefinitions)
                {
                    AddMissingItems(def, result);
                }
            }
        }

        private void AddMissingItems(IComputablePropertyDefinition propertyDefinition, Dictionary<string, MediaItem> result)
        {
            AddMissingItems(propertyDefinition.GetPropertyValue(), result);
        }

        private void AddMissingItems(IBaseControl control, Dictionary<string, MediaItem> result)
        {
            // A null control adds nothing, so a panel's missing child and null grid entries end
            // here without checks at the call sites.
            if(control == null) return;

            IBrush background;
            // This is a hard cast, so each control passed in must implement IHasBackgroundDefined
            // or an InvalidCastException is thrown; a background is inspected only when one is
            // defined.
            if(((IHasBackgroundDefined)control).BackgroundDefined(out background))
            {
                AddMissingItems(background, result);
            }

            IEnumerable<IBaseControl> children = null;
            // The control's kind decides which parts are searched; kinds not listed add items only
            // through their background, custom properties and click actions.
            switch(ControlFactory.GetControlKind(control))
            {
                case ControlKind201606.Button:
                case ControlKind201606.CategoryRadioButton:
                case ControlKind201606.CategoryCheckBox:
                    AddMissingItems(ControlFactory.GetText(control), result);
                    break;
                case ControlKind201606.ImageControl:
                    var imageControl = control as IImageControl;
                    // False when the control is not also an IImageControl, because the as-cast
                    // then yields null; a source found here is recorded as an Image item.
                    if(imageControl is IHasSource)
                    {
                        AddMediaItem(result, (imageControl as IHasSource).Source);
                    }
                    break;
                case ControlKind201606.Panel:
                    // A panel holds a single child, which is walked recursively.
                    AddMissingItems((control as IPanel).GetChild(), result);
                    break;
                case ControlKind201606.Grid:
                    // The children variable is shared with the table row case below; a null
                    // enumeration is treated as a grid with no children.
                    children = (control as IGrid).GetChildren();
                    if(children != null)
                    {
                        foreach (var child in children)
                        {
                            AddMissingItems(child, result);
                        }
                    }
                    break;
                case ControlKind201606.TableControl:
                    IEnumerable<ITableRowControl> table = (control as ITableControl).GetChildren();
                    // A null row list ends this case; otherwise each row is visited in turn.
                    if(table == null) break;

                    foreach (var item in table)
                    {
                        AddMissingItems(item, result);
                    }
                    break;
                case ControlKind201606.TableRowControl:
                    children = (control as ITableRowControl).GetChildren();

                    if(children == null) break;

                    foreach (var item in children)
                    {
                        AddMissingItems(item, result);
                    }
                    break;
                case ControlKind201606.HyperLink:
                case ControlKind201606.CategoryButton:
                case ControlKind201606.Text:
                    AddMissingItems(ControlFactory.GetText(control), result);
                    break;
            }

            // Only brush-valued custom properties can add items; GetCustomProperties is read once
            // for the null test and again to iterate.
            var customPropContainer = control as IHasGetCustomProperties;
            if(customPropContainer != null && customPropContainer.GetCustomProperties() != null)
            {
                foreach (var item in customPropContainer.GetCustomProperties())
                {
                    AddMissingItems(item, result);
                }
            }

            var onClickContainer = control as IHasGetOnClick;
            if(onClickContainer != null)
            {
                // Click actions can set control properties to brush values, so media needed only
                // after a click are collected up front as well.
                var ogetActions = onClickContainer.GetOnClick();
                if(ogetActions != null)
                {
                    AddMissingItems(ogetActions.GetActions(), result);
                }
            }
        }

        /// <summary>
        /// A property-setting action contributes its value, and a conditional action contributes
        /// both its then and else branches, since either may run; other actions and a null list add
        /// nothing.
        /// </summary>
        private void AddMissingItems(IEnumerable<IAction> actions, Dictionary<string, MediaItem> result)
        {
            if(actions != null)
            {
                foreach (var item in actions)
                {
                    var setControlProp = item as ISetControlPropertyAction;
                    if(setControlProp != null)
                    {
                        AddMissingItems(setControlProp.GetValue(), result);
                    }
                    else
                    {
                        var condAction = item as IConditionalAction;
                        if(condAction != null)
                        {
                            AddMissingItems(condAction.GetThenBranch(), result);
                            AddMissingItems(condAction.GetElseBranch(), result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A brush value is checked directly; a conditional value is split and both outcomes
        /// checked, so nested conditions are followed to any depth. A null value or any other kind
        /// fails both casts and adds nothing.
        /// </summary>
        private void AddMissingItems(IPropertyValue value, Dictionary<string, MediaItem> result)
        {
            IBrushPropertyValue brushValue = value as IBrushPropertyValue;
            if(brushValue != null)
            {
                AddMissingItems(brushValue.GetValue(), result);
                return;
            }

            IConditionalPropertyValue condValue = value as IConditionalPropertyValue;
            if(condValue != null)
            {
                AddMissingItems(condValue.GetThenValue(), result);
                AddMissingItems(condValue.GetElseValue(), result);
            }
        }

        private void AddMissingItems(IBrush background, Dictionary<string, MediaItem> result)
        {
            // Only image brushes refer to media, through their Id; null brushes and every other
            // brush type are ignored.
            if(background != null && background.BrushType == BrushType.Image)
            {
                IImageBrush img = background as IImageBrush;

                AddMediaItem(result, img.Id);
            }
        }

        private void AddMissingItems(ICustomProperty customProp, Dictionary<string, MediaItem> result)
        {
            // Custom properties that are not brush properties are ignored.
            ICustomBrushProperty cbp = customProp as ICustomBrushProperty;
            if(cbp != null)
            {
                AddMissingItems(cbp.Value, result);
            }
        }

        /// <summary>
        /// Top-level paragraphs are scanned directly. For a table, the table, each non-null row and
        /// each non-null cell are passed on first, then the paragraphs of each cell; null rows,
        /// cells and lists are skipped.
        /// </summary>
        private void AddMissingItems(IRichText text, Dictionary<string, MediaItem> result)
        {
            if(text == null) return;

            var items = text.GetTextElements();
            if(items == null) return;

            foreach (var item in items)
            {
                var paragraph = item as IParagraph;
                if(paragraph != null)
                {
                    AddMissingItems(paragraph, result);
                    continue;
                }
                var table = item as ITable;
                if(table != null)
                {
                    AddMissingItems(table, result);
                    var rows = table.GetRows();
                    if(rows == null) continue;
                    foreach (var row in rows)
                    {
                        if(row == null) continue;
                        AddMissingItems(row, result);
                        var cells = row.GetCells();
                        if(cells == null) continue;
                        foreach (var cell in cells)
                        {
                            if(cell == null) continue;
                            AddMissingItems(cell, result);
                            var parag = cell.GetParagraphs();
                            if(parag == null) continue;
                            foreach (var par in parag)
                            {
                                AddMissingItems(par, result);
                            }
                        }
                    }
                }
            }
        }

        private void AddMissingItems(IParagraph paragraph, Dictionary<string, MediaItem> result)
        {
            // Media sit in the elements of each run; a null run list ends the scan, and null runs
            // or elements are skipped.
            var runs = paragraph.GetRuns();
            if(runs == null) return;
            foreach (var item in runs)
            {
                if(item == null) continue;
                // A run whose element list is null is skipped.
                var elements = item.GetElements();
                if(elements == null) continue;
                foreach (var el in elements)
                {
                    if(el == null) continue;

                    // Any element exposing a background is checked for an image brush before its
                    // kind is looked at, so an image element with an image background can yield
                    // two items.
                    AddMissingItems(el as IHasGetBackground, result);

                    switch(ControlFactory.GetElementKind(el))
                    {
                        case ElementKind201606.Image:
                            var img = el as IImageElement;
                            if(!String.IsNullOrEmpty(img.Source))
                            {
                                // Added only if neither this dictionary nor the collected result
                                // has the source yet; if one source is first seen as a video and
                                // later as an image, it stays a Video item.
                                if(!Contains(img.Source) && !result.ContainsKey(img.Source)) result.Add(img.Source, new MediaItem { Id = img.Source, MediumType = MediumType.Image });
                            }
                            break;
                        // Video and audio follow the same rule as images but record their own
                        // medium type.
                        case ElementKind201606.VideoControl:
                            var video = el as IVideoElement;
                            if(!String.IsNullOrEmpty(video.Source))
                            {
                                if(!Contains(video.Source) && !result.ContainsKey(video.Source)) result.Add(video.Source, new MediaItem { Id = video.Source, MediumType = MediumType.Video });
                            }
                            break;
                        case ElementKind201606.AudioControl:
                            var audio = el as IAudioElement;
                            if(!String.IsNullOrEmpty(audio.Source))
                            {
                                if(!Contains(audio.Source) && !result.ContainsKey(audio.Source)) result.Add(audio.Source, new MediaItem { Id = audio.Source, MediumType = MediumType.Audio });
                            }
                            break;
                    }
                }
            }
        }

        private void AddMissingItems(IHasGetBackground hasGetBackground, Dictionary<string, MediaItem> result)
        {
            // Null here means the element offers no background and is skipped; only an image brush
            // adds an item.
            if(hasGetBackground != null)
            {
                var bkg = hasGetBackground.GetBackground();
                if(bkg != null && bkg.BrushType == BrushType.Image)
                {
                    IImageBrush img = bkg as IImageBrush;

                    AddMediaItem(result, img.Id);
                }
            }
        }

        /// <summary>
        /// Shared adder for image control sources and brush ids. Null or empty names are ignored,
        /// the first type recorded for a name wins, and without a type argument items are typed
        /// Image.
        /// </summary>
        private void AddMediaItem(Dictionary<string, MediaItem> result, String name, MediumType type = MediumType.Image)
        {
            if(!String.IsNullOrEmpty(name))
            {
                if(!Contains(name, type) && !result.ContainsKey(name)) result.Add(name, new MediaItem { Id = name, MediumType = type });
            }
        }

        public bool IsReadOnly
        {
            // Always false, so callers treat the dictionary as writable.
            get
            {
                return false;
            }
        }
    }
}
