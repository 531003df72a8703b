/*
 * Manages style elements, which are named and typed slots whose values each style keeps in its
 * Items dictionary under the element's name. GenerateDefaultStyleElements registers a built-in set
 * of elements and fills in values for five named styles. Every element passes through
 * AddResourceStyleElement, which gives each existing style a value before the element is appended
 * to the shared _styleElements list. Name lookups ignore case and scan that list. Rename, delete,
 * type change and the reference queries sweep the database's own font definitions and templates
 * and those of every resource set, and run the template part between NotifyBeginLoadingTemplates
 * and NotifyEndLoadingTemplates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		/// <summary>
		/// Five styles are fetched by name in the default language and used with no null check, so
		/// they must already exist when this runs. For each element, AddResourceStyleElement first
		/// seeds every style that lacks the key with a default built from the element type and an
		/// empty value. The lines after it then overwrite those defaults with concrete values for
		/// these five styles.
		/// </summary>
		private void GenerateDefaultStyleElements()
		{
			Style defaultStyle = GetStyle("Default", _defaultLanguageName);
			Style classicStyle = GetStyle("Classic", _defaultLanguageName);
			Style greenStyle = GetStyle("Green", _defaultLanguageName);
			Style orangeStyle = GetStyle("Orange", _defaultLanguageName);
			Style blueStyle = GetStyle("Blue", _defaultLanguageName);

			//Brush MasterPageBackground
			AddResourceStyleElement(new ResourceStyleElement("MasterPageBackground", "Brush"));
			// Colors are given either as a color name or as a hex string, and both forms go
			// through the same Color string constructor.
			defaultStyle.Items["MasterPageBackground"] = new SolidColorBrush(new Color("FloralWhite"));
			classicStyle.Items["MasterPageBackground"] = new SolidColorBrush(new Color("#FFEFFFFF"));
			greenStyle.Items["MasterPageBackground"] = new SolidColorBrush(new Color("FloralWhite"));
			orangeStyle.Items["MasterPageBackground"] = new SolidColorBrush(new Color("FloralWhite"));
			blueStyle.Items["MasterPageBackground"] = new SolidColorBrush(new Color("FloralWhite"));

			//Visibility TitleAreaVisibility
			AddResourceStyleElement(new ResourceStyleElement("TitleAreaVisibility", "Visibility"));
			// Each stored value has the type named in the element's registration, here a
			// Visibility enum value for the "Visibility" type.
			defaultStyle.Items["TitleAreaVisibility"] = Visibility.Visible;
			classicStyle.Items["TitleAreaVisibility"] = Visibility.Visible;
			greenStyle.Items["TitleAreaVisibility"] = Visibility.Visible;
			orangeStyle.Items["TitleAreaVisibility"] = Visibility.Visible;
			blueStyle.Items["TitleAreaVisibility"] = Visibility.Visible;

			//Brush TitleAreaBackground
			AddResourceStyleElement(new ResourceStyleElement("TitleAreaBackground", "Brush"));
			defaultStyle.Items["TitleAreaBackground"] = new SolidColorBrush(new Color("FloralWhite"));
			classicStyle.Items["TitleAreaBackground"] = new SolidColorBrush(new Color("#FFEFFFFF"));
			greenStyle.Items["TitleAreaBackground"] = new SolidColorBrush(new Color("#BAD863"));
			orangeStyle.Items["TitleAreaBackground"] = new SolidColorBrush(new Color("#FFA41F"));
			blueStyle.Items["TitleAreaBackground"] = new SolidColorBrush(new Color("#76C3FD"));

			//Visibility SubtitleAreaVisibility 
			AddResourceStyleElement(new ResourceStyleElement("SubtitleAreaVisibility", "Visibility"));
			// The subtitle area is hidden in Default and Classic and visible in Green, Orange and
			// Blue.
			defaultStyle.Items["SubtitleAreaVisibility"] = Visibility.Hidden;
			classicStyle.Items["SubtitleAreaVisibility"] = Visibility.Hidden;
			greenStyle.Items["SubtitleAreaVisibility"] = Visibility.Visible;
			orangeStyle.Items["SubtitleAreaVisibility"] = Visibility.Visible;
			blueStyle.Items["SubtitleAreaVisibility"] = Visibility.Visible;

			//Brush SubtitleAreaBackground 
			AddResourceStyleElement(new ResourceStyleElement("SubtitleAreaBackground", "Brush"));
			defaultStyle.Items["SubtitleAreaBackground"] = new SolidColorBrush(new Color("FloralWhite"));
			classicStyle.Items["SubtitleAreaBackground"] = new SolidColorBrush(new Color("#FFEFFFFF"));
			greenStyle.Items["SubtitleAreaBackground"] = new SolidColorBrush(new Color("LightGray"));
			orangeStyle.Items["SubtitleAreaBackground"] = new SolidColorBrush(new Color("LightGray"));
			blueStyle.Items["SubtitleAreaBackground"] = new SolidColorBrush(new Color("LightGray"));

			//Brush LeftPanelAreaBackground
			AddResourceStyleElement(new ResourceStyleElement("LeftPanelAreaBackground", "Brush"));
			// The gradient runs horizontally at mid-height, from the left edge (0.0, 0.5) to the
			// right edge (1.0, 0.5), with stops at offsets 0.0 and 1.0. Classic gets a solid brush
			// instead, and each gradient style builds its own brush instance rather than sharing
			// one.
			LinearGradientBrush defaultLeftPanelAreaBackground = new LinearGradientBrush();
			defaultLeftPanelAreaBackground.StartPoint = new Point(0.0, 0.5);
			defaultLeftPanelAreaBackground.EndPoint = new Point(1.0, 0.5);
			defaultLeftPanelAreaBackground.GradientStops.Add(new GradientStop(0.0, Colors.Khaki));
			defaultLeftPanelAreaBackground.GradientStops.Add(new GradientStop(1.0, Colors.FloralWhite));
			defaultStyle.Items["LeftPanelAreaBackground"] = defaultLeftPanelAreaBackground;
			classicStyle.Items["LeftPanelAreaBackground"] = new SolidColorBrush(new Color("#FF005883"));
			LinearGradientBrush greenLeftPanelAreaBackground = new LinearGradientBrush();
			greenLeftPanelAreaBackground.StartPoint = new Point(0.0, 0.5);
			greenLeftPanelAreaBackground.EndPoint = new Point(1.0, 0.5);
			greenLeftPanelAreaBackground.GradientStops.Add(new GradientStop(0.0, Colors.White));
			greenLeftPanelAreaBackground.GradientStops.Add(new GradientStop(1.0, new Color("#BAD863")));
			greenStyle.Items["LeftPanelAreaBackground"] = greenLeftPanelAreaBackground;
			LinearGradientBrush orangeLeftPanelAreaBackground = new LinearGradientBrush();
			orangeLeftPanelAreaBackground.StartPoint = new Point(0.0, 0.5);
			orangeLeftPanelAreaBackground.EndPoint = new Point(1.0, 0.5);
			orangeLeftPanelAreaBackground.GradientStops.Add(new GradientStop(0.0, Colors.White));
			orangeLeftPanelAreaBackground.GradientStops.Add(new GradientStop(1.0, new Color("#FFA41F")));
			orangeStyle.Items["LeftPanelAreaBackground"] = orangeLeftPanelAreaBackground;
			LinearGradientBrush blueLeftPanelAreaBackground = new LinearGradientBrush();
			blueLeftPanelAreaBackground.StartPoint = new Point(0.0, 0.5);
			blueLeftPanelAreaBackground.EndPoint = new Point(1.0, 0.5);
			blueLeftPanelAreaBackground.GradientStops.Add(new GradientStop(0.0, Colors.White));
			blueLeftPanelAreaBackground.GradientStops.Add(new GradientStop(1.0, new Color("#76C3FD")));
			blueStyle.Items["LeftPanelAreaBackground"] = blueLeftPanelAreaBackground;

			//Visibility NavigationAreaVisibility
			AddResourceStyleElement(new ResourceStyleElement("NavigationAreaVisibility", "Visibility"));
			defaultStyle.Items["NavigationAreaVisibility"] = Visibility.Visible;
			classicStyle.Items["NavigationAreaVisibility"] = Visibility.Visible;
			greenStyle.Items["NavigationAreaVisibility"] = Visibility.Visible;
			orangeStyle.Items["NavigationAreaVisibility"] = Visibility.Visible;
			blueStyle.Items["NavigationAreaVisibility"] = Visibility.Visible;
			
			//Brush NavigationAreaBackground
			AddResourceStyleElement(new ResourceStyleElement("NavigationAreaBackground", "Brush"));
			defaultStyle.Items["NavigationAreaBackground"] = new SolidColorBrush(new Color("FloralWhite"));
			classicStyle.Items["NavigationAreaBackground"] = new SolidColorBrush(new Color("#FFCAF0F4"));
			greenStyle.Items["NavigationAreaBackground"] = new SolidColorBrush(new Color("LightGray"));
			orangeStyle.Items["NavigationAreaBackground"] = new SolidColorBrush(new Color("LightGray"));
			blueStyle.Items["NavigationAreaBackground"] = new SolidColorBrush(new Color("LightGray"));

			//Visibility MenuAreaVisibility
			AddResourceStyleElement(new ResourceStyleElement("MenuAreaVisibility", "Visibility"));
			// The menu area is visible only in Classic, which is also the only style below with a
			// non-transparent menu background.
			defaultStyle.Items["MenuAreaVisibility"] = Visibility.Hidden;
			classicStyle.Items["MenuAreaVisibility"] = Visibility.Visible;
			greenStyle.Items["MenuAreaVisibility"] = Visibility.Hidden;
			orangeStyle.Items["MenuAreaVisibility"] = Visibility.Hidden;
			blueStyle.Items["MenuAreaVisibility"] = Visibility.Hidden;

			//Brush MenuAreaBackground
			AddResourceStyleElement(new ResourceStyleElement("MenuAreaBackground", "Brush"));
			defaultStyle.Items["MenuAreaBackground"] = new SolidColorBrush(new Color("Transparent"));
			classicStyle.Items["MenuAreaBackground"] = new SolidColorBrush(new Color("#FF73ADC1"));
			greenStyle.Items["MenuAreaBackground"] = new SolidColorBrush(new Color("Transparent"));
			orangeStyle.Items["MenuAreaBackground"] = new SolidColorBrush(new Color("Transparent"));
			blueStyle.Items["MenuAreaBackground"] = new SolidColorBrush(new Color("Transparent"));

			//Brush ButtonBackground
			AddResourceStyleElement(new ResourceStyleElement("ButtonBackground", "Brush"));
			defaultStyle.Items["ButtonBackground"] = new SolidColorBrush(new Color("SkyBlue"));
			classicStyle.Items["ButtonBackground"] = new SolidColorBrush(new Color("#FFFFFF7D"));
			greenStyle.Items["ButtonBackground"] = new SolidColorBrush(new Color("#BAD863"));
			orangeStyle.Items["ButtonBackground"] = new SolidColorBrush(new Color("#FFA41F"));
			blueStyle.Items["ButtonBackground"] = new SolidColorBrush(new Color("#76C3FD"));

			//String FontFamily
			AddResourceStyleElement(new ResourceStyleElement("FontFamily", "String"));
			defaultStyle.Items["FontFamily"] = "Verdana";
			classicStyle.Items["FontFamily"] = "Arial";
			greenStyle.Items["FontFamily"] = "Verdana";
			orangeStyle.Items["FontFamily"] = "Verdana";
			blueStyle.Items["FontFamily"] = "Verdana";

			//Int32 FontSize
			AddResourceStyleElement(new ResourceStyleElement("FontSize", "Int32"));
			// The value is stored as a boxed int to match the declared "Int32" type name, and all
			// five styles use 12.
			defaultStyle.Items["FontSize"] = 12;
			classicStyle.Items["FontSize"] = 12;
			greenStyle.Items["FontSize"] = 12;
			orangeStyle.Items["FontSize"] = 12;
			blueStyle.Items["FontSize"] = 12;

			//Boolean FontBold
			AddResourceStyleElement(new ResourceStyleElement("FontBold", "Boolean"));
			defaultStyle.Items["FontBold"] = false;
			classicStyle.Items["FontBold"] = false;
			greenStyle.Items["FontBold"] = false;
			orangeStyle.Items["FontBold"] = false;
			blueStyle.Items["FontBold"] = false;

			//Boolean FontItalic
			AddResourceStyleElement(new ResourceStyleElement("FontItalic", "Boolean"));
			defaultStyle.Items["FontItalic"] = false;
			classicStyle.Items["FontItalic"] = false;
			greenStyle.Items["FontItalic"] = false;
			orangeStyle.Items["FontItalic"] = false;
			blueStyle.Items["FontItalic"] = false;

			//Boolean FontUnderline
			AddResourceStyleElement(new ResourceStyleElement("FontUnderline", "Boolean"));
			defaultStyle.Items["FontUnderline"] = false;
			classicStyle.Items["FontUnderline"] = false;
			greenStyle.Items["FontUnderline"] = false;
			orangeStyle.Items["FontUnderline"] = false;
			blueStyle.Items["FontUnderline"] = false;

			//Color FontColor
			AddResourceStyleElement(new ResourceStyleElement("FontColor", "Color"));
			// FontColor holds a Color, not a brush, matching its declared "Color" type. Classic is
			// the only style that differs.
			defaultStyle.Items["FontColor"] = Colors.Black;
			classicStyle.Items["FontColor"] = new Color("#FF09369E");
			greenStyle.Items["FontColor"] = Colors.Black;
			orangeStyle.Items["FontColor"] = Colors.Black;
			blueStyle.Items["FontColor"] = Colors.Black;
		}

		/// <summary>
		/// The dictionary ignores case, so the result is ordered alphabetically by name rather than
		/// in _styleElements order. If two elements' names differ only in case, Add throws
		/// ArgumentException.
		/// </summary>
		public SortedDictionary<string, ResourceStyleElement> GetResourceStyleElementsDictionary()
		{
			SortedDictionary<string, ResourceStyleElement> result =
				new SortedDictionary<string, ResourceStyleElement>(System.StringComparer.OrdinalIgnoreCase);

			foreach (ResourceStyleElement resourceStyleElement in _styleElements)
			{
				result.Add(resourceStyleElement.Name, resourceStyleElement);
			}

			return result;
		}

		/// <summary>
		/// The type filter uses an exact, case-sensitive == on TypeName, while the name keys ignore
		/// case. Among the defaults above, "Brush" matches seven elements, from
		/// MasterPageBackground through ButtonBackground.
		/// </summary>
		public SortedDictionary<string, ResourceStyleElement> GetResourceStyleElementsDictionary(string typeName)
		{
			SortedDictionary<string, ResourceStyleElement> result =
				new SortedDictionary<string, ResourceStyleElement>(System.StringComparer.OrdinalIgnoreCase);

			foreach (ResourceStyleElement resourceStyleElement in _styleElements)
			{
				if (resourceStyleElement.TypeName == typeName)
				{
					result.Add(resourceStyleElement.Name, resourceStyleElement);
				}
			}

			return result;
		}

		/// <summary>
		/// Names come from the sorted dictionary, so they are alphabetical ignoring case, not in
		/// registration or moved order.
		/// </summary>
		public List<string> GetResourceStyleElementNames()
		{
			return GetResourceStyleElementsDictionary().Keys.ToList<string>();
		}

		public List<string> GetResourceStyleElementNames(string typeName)
		{
			return GetResourceStyleElementsDictionary(typeName).Keys.ToList<string>();
		}

		/// <summary>
		/// Elements come back sorted by name, so an order set by MoveResourceStyleElementTop is not
		/// reflected here.
		/// </summary>
		public List<ResourceStyleElement> GetResourceStyleElements()
		{
			return GetResourceStyleElementsDictionary().Values.ToList<ResourceStyleElement>();
		}

		public List<ResourceStyleElement> GetResourceStyleElements(string typeName)
		{
			return GetResourceStyleElementsDictionary(typeName).Values.ToList<ResourceStyleElement>();
		}

		/// <summary>
		/// Does a linear scan and returns the first element whose name matches ignoring case, or
		/// null if none matches. A null argument matches nothing, so it also returns null.
		/// </summary>
		public ResourceStyleElement GetResourceStyleElement(string resourceStyleElementName)
		{
			foreach (ResourceStyleElement resourceStyleElement in _styleElements)
			{
				if (resourceStyleElement.Name.Equals(resourceStyleElementName, StringComparison.OrdinalIgnoreCase))
				{
					return resourceStyleElement;
				}
			}

			return null;
		}

		/// <summary>
		/// If baseName is free it is returned unchanged. Otherwise numeric suffixes starting at 1
		/// are tried until one is free. For example, with "Font" and "Font1" taken, the loop tries
		/// "Font1", then "Font2", and returns "Font2". An invalid identifier throws, with baseName
		/// passed as the exception's parameter name argument.
		/// </summary>
		public string GetUniqueResourceStyleElementName(string baseName)
		{
			if (Utils.IsValidIdentifier(baseName))
			{
				int i = 1;
				if (ResourceStyleElementExists(baseName))
				{
					// This first candidate uses i = 1, and the pre-increment in the loop moves on
					// to 2, 3, and so on.
					string result = baseName + String.Format("{0}", i);
					while (ResourceStyleElementExists(result))
					{
						result = baseName + String.Format("{0}", ++i);
					}
					return result;
				}
				else
				{
					return baseName;
				}
			}
			else
			{
				throw new ArgumentException("Not a valid identifier", baseName);
			}
		}

		/// <summary>
		/// Existence is decided by the same case-insensitive scan, so "fontsize" counts as existing
		/// when "FontSize" is registered.
		/// </summary>
		public bool ResourceStyleElementExists(string resourceStyleElementName)
		{
			return GetResourceStyleElement(resourceStyleElementName) != null;
		}

		/// <summary>
		/// An invalid name throws. A name that already exists, ignoring case, is silently ignored,
		/// and neither the styles nor the list change. The value string is handed to
		/// Style.CreateStyleObject together with the element's Type to build each style's initial
		/// value.
		/// </summary>
		public void AddResourceStyleElement(ResourceStyleElement newResourceStyleElement, string value = "")
		{
			if (Utils.IsValidIdentifier(newResourceStyleElement.Name))
			{
				if (!ResourceStyleElementExists(newResourceStyleElement.Name))
				{
					foreach (ResourceStyle resourceStyle in _styles)
					{
						foreach (Style style in resourceStyle.Values)
						{
							// Values that a style already holds under this name are kept, so
							// re-adding an element never overwrites existing data.
							if (!style.Items.ContainsKey(newResourceStyleElement.Name))
							{
								//Default
								style.Items.Add(newResourceStyleElement.Name, Style.CreateStyleObject(newResourceStyleElement.Type, value));
							}
						}
					}

					// The element is appended at the end of the list only after every style has a
					// value for it.
					_styleElements.Add(newResourceStyleElement);
				}
			}
			else
			{
				throw new ArgumentException("Not a valid identifier", newResourceStyleElement.Name);
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first hit: style values, the database's font
		/// definitions, its templates, then each resource set's font definitions and templates.
		/// </summary>
		public bool ResourceStyleElementIsUsed(string resourceStyleElementName)
		{
			// Styles
			if (StyleElementIsUsedInStyles(_styles, resourceStyleElementName))
			{
				return true;
			}

			// Font definitions
			if (StyleElementIsUsedInFontDefinitions(_fontDefinitions, resourceStyleElementName))
			{
				return true;
			}

			// Templates
			NotifyBeginLoadingTemplates();
			// The try/finally makes NotifyEndLoadingTemplates run even when one of the early
			// returns inside leaves the method.
			try
			{
				if (StyleElementIsUsedInTemplates(_templates, resourceStyleElementName))
				{
					return true;
				}
				foreach (ResourceSet resourceSet in _resourceSets)
				{
					if (StyleElementIsUsedInFontDefinitions(resourceSet.FontDefinitions, resourceStyleElementName))
					{
						return true;
					}
					if (StyleElementIsUsedInTemplates(resourceSet.Templates, resourceStyleElementName))
					{
						return true;
					}
				}
			}
			finally
			{
				NotifyEndLoadingTemplates();
			}

			return false;
		}

		/// <summary>
		/// An invalid new name throws. A rename that changes only letter case, or nothing at all,
		/// is a no-op. Otherwise any element already registered under the new name is deleted,
		/// together with its values and references, before the old element is renamed. That
		/// deletion happens whether or not the old name is found.
		/// </summary>
		public void RenameResourceStyleElement(string oldResourceStyleElementName, string newResourceStyleElementName)
		{
			if (Utils.IsValidIdentifier(newResourceStyleElementName))
			{
				if (!oldResourceStyleElementName.Equals(newResourceStyleElementName, StringComparison.OrdinalIgnoreCase))
				{
					// If it exists then delete it
					if (ResourceStyleElementExists(newResourceStyleElementName))
					{
						this.DeleteResourceStyleElement(newResourceStyleElementName);
					}

					// Rename the StyleElements
					foreach (ResourceStyleElement resourceStyleElement in _styleElements)
					{
						// Every element matching the old name ignoring case is renamed, not just
						// the first.
						if (resourceStyleElement.Name.Equals(oldResourceStyleElementName, StringComparison.OrdinalIgnoreCase))
						{
							resourceStyleElement.Name = newResourceStyleElementName;
						}
					}

					// Style values, font definitions and templates are all moved to the new key,
					// so lookups by the new name keep finding the old data.
					NotifyBeginLoadingTemplates();
					// Rename in styles dictionaries
					RenameStyleElementInStyles(_styles, oldResourceStyleElementName, newResourceStyleElementName);

					// Rename in font definitions
					RenameStyleElementInFontDefinitions(_fontDefinitions, oldResourceStyleElementName, newResourceStyleElementName);

					// Rename in templates
					RenameStyleElementInTemplates(_templates, oldResourceStyleElementName, newResourceStyleElementName);
					foreach (ResourceSet resourceSet in _resourceSets)
					{
						RenameStyleElementInFontDefinitions(resourceSet.FontDefinitions, oldResourceStyleElementName, newResourceStyleElementName);
						RenameStyleElementInTemplates(resourceSet.Templates, oldResourceStyleElementName, newResourceStyleElementName);
					}
					NotifyEndLoadingTemplates();
				}
			}
			else
			{
				throw new ArgumentException("Not a valid identifier", newResourceStyleElementName);
			}
		}

		/// <summary>
		/// Runs only when both elements exist. Only font-definition and template references are
		/// redirected. The old element stays defined, and style values under both names are
		/// untouched.
		/// </summary>
		public void ReplaceResourceStyleElementReferences(string oldResourceStyleElementName, string newResourceStyleElementName)
		{
			if (ResourceStyleElementExists(oldResourceStyleElementName) && ResourceStyleElementExists(newResourceStyleElementName))
			{
				// Rename in font definitions
				RenameStyleElementInFontDefinitions(_fontDefinitions, oldResourceStyleElementName, newResourceStyleElementName);

				// Rename in templates
				NotifyBeginLoadingTemplates();
				RenameStyleElementInTemplates(_templates, oldResourceStyleElementName, newResourceStyleElementName);
				foreach (ResourceSet resourceSet in _resourceSets)
				{
					RenameStyleElementInFontDefinitions(resourceSet.FontDefinitions, oldResourceStyleElementName, newResourceStyleElementName);
					RenameStyleElementInTemplates(resourceSet.Templates, oldResourceStyleElementName, newResourceStyleElementName);
				}
				NotifyEndLoadingTemplates();
			}
		}

		/// <summary>
		/// An unknown name does nothing. Otherwise the element is removed from the list first, and
		/// then its values in every style and its references in font definitions and templates,
		/// both the database's own and each resource set's, are deleted.
		/// </summary>
		public void DeleteResourceStyleElement(string resourceStyleElementName)
		{
			ResourceStyleElement resourceStyleElementForDelete = GetResourceStyleElement(resourceStyleElementName);
			if (resourceStyleElementForDelete != null)
			{
				_styleElements.Remove(resourceStyleElementForDelete);

				// Remove from element dictionaries
				DeleteStyleElementInStyles(_styles, resourceStyleElementName);

				// Remove from font definitions
				DeleteStyleElementInFontDefinitions(_fontDefinitions, resourceStyleElementName);

				// Remove from templates
				NotifyBeginLoadingTemplates();
				DeleteStyleElementInTemplates(_templates, resourceStyleElementName);
				foreach (ResourceSet resourceSet in _resourceSets)
				{
					DeleteStyleElementInFontDefinitions(resourceSet.FontDefinitions, resourceStyleElementName);
					DeleteStyleElementInTemplates(resourceSet.Templates, resourceStyleElementName);
				}
				NotifyEndLoadingTemplates();
			}
		}

		/// <summary>
		/// Counts only references in font definitions and templates, summed over the database's own
		/// and those of every resource set. Values stored in styles are not counted, unlike in
		/// ResourceStyleElementIsUsed.
		/// </summary>
		public int GetResourceStyleElementReferenceCount(ResourceStyleElement resourceStyleElement)
		{
			int result = 0;

			// Font definitions
			result += GetStyleElementReferenceCountInFontDefinitions(_fontDefinitions, resourceStyleElement.Name);

			// Templates
			NotifyBeginLoadingTemplates();
			result += GetStyleElementReferenceCountInTemplates(_templates, resourceStyleElement.Name);
			foreach (ResourceSet resourceSet in _resourceSets)
			{
				result += GetStyleElementReferenceCountInFontDefinitions(resourceSet.FontDefinitions, resourceStyleElement.Name);
				result += GetStyleElementReferenceCountInTemplates(resourceSet.Templates, resourceStyleElement.Name);
			}
			NotifyEndLoadingTemplates();

			return result;
		}

		/// <summary>
		/// All hits go into one list. References in the database's own definitions are passed an
		/// empty set name, while references inside a resource set are tagged with that set's Name.
		/// </summary>
		public List<ResourceReference> GetResourceStyleElementReferences(ResourceStyleElement resourceStyleElement)
		{
			List<ResourceReference> result = new List<ResourceReference>();

			// Font definitions
			GetStyleElementReferencesInFontDefinitions("", _fontDefinitions, resourceStyleElement.Name, result);

			// Templates
			NotifyBeginLoadingTemplates();
			GetStyleElementReferencesInTemplates("", _templates, resourceStyleElement.Name, result);
			foreach (ResourceSet resourceSet in _resourceSets)
			{
				GetStyleElementReferencesInFontDefinitions(resourceSet.Name, resourceSet.FontDefinitions, resourceStyleElement.Name, result);
				GetStyleElementReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceStyleElement.Name, result);
			}
			NotifyEndLoadingTemplates();

			return result;
		}

		/// <summary>
		/// An unknown name does nothing. References in font definitions and templates are deleted
		/// rather than converted, so the new type starts out unused.
		/// </summary>
		public void ChangeResourceStyleElementType(string resourceStyleElementName, string newTypeName)
		{
			ResourceStyleElement resourceStyleElement = GetResourceStyleElement(resourceStyleElementName);
			if (resourceStyleElement != null)
			{
				// Remove from font definitions
				DeleteStyleElementInFontDefinitions(_fontDefinitions, resourceStyleElementName);

				// Remove from templates
				NotifyBeginLoadingTemplates();
				DeleteStyleElementInTemplates(_templates, resourceStyleElementName);
				foreach (ResourceSet resourceSet in _resourceSets)
				{
					DeleteStyleElementInFontDefinitions(resourceSet.FontDefinitions, resourceStyleElementName);
					DeleteStyleElementInTemplates(resourceSet.Templates, resourceStyleElementName);
				}
				NotifyEndLoadingTemplates();

				// Change style element type
				resourceStyleElement.TypeName = newTypeName;

				// Replace value with the one for the new style element type
				foreach (ResourceStyle resourceStyle in _styles)
				{
					foreach (Style style in resourceStyle.Values)
					{
						//Default
						style.Items[resourceStyleElement.Name] = Style.CreateStyleObject(resourceStyleElement.Type, "");
					}
				}
			}
		}

		public bool ResourceStyleElementTypeExists(System.Type type)
		{
			// The CLR full name is reduced with Style.GetShortTypeName so it can be compared to
			// the short names stored in TypeName, using an exact, case-sensitive match.
			string shortTypeName = Style.GetShortTypeName(type.FullName);

			foreach (ResourceStyleElement resourceStyleElement in _styleElements)
			{
				if (resourceStyleElement.TypeName == shortTypeName)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// An unknown name does nothing. The element is moved to index 0 of _styleElements if it is
		/// not already there, and each ResourceStyle is then asked to move it as well, even when
		/// the list position did not change.
		/// </summary>
		public void MoveResourceStyleElementTop(string resourceStyleElementName)
		{
			ResourceStyleElement resourceStyleElement = GetResourceStyleElement(resourceStyleElementName);
			if (resourceStyleElement != null)
			{
				int index = _styleElements.IndexOf(resourceStyleElement);
				if (index > 0)
				{
					_styleElements.RemoveAt(index);
					_styleElements.Insert(0, resourceStyleElement);
				}

				// Element dictionaries
				foreach (ResourceStyle resourceStyle in _styles)
				{
					resourceStyle.MoveStyleElementTop(resourceStyleElementName);
				}
			}
		}
	}
}
