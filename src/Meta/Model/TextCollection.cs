using System;
using System.Collections.Generic;

using System.Xml;

using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
  internal class TextCollection : TypedIMetaObjectCollection<Text, IText>, ITextCollection
  {

    #region Xml constants
    private const String XmlElementName = "TextCollection";
    #endregion

    /// <summary>
    /// Constructrs a new Texts object
    /// </summary>
    internal TextCollection() : base()
    { }

    /// <summary>
    /// Gets the name of the xml element that identifies this collection.
    /// </summary>
    protected internal override string XmlStartElementName
    {
      get { return XmlElementName; }
    }
    protected internal static Boolean ReadStartElement(XmlReader reader)
    {
      return reader.IsStartElement(XmlElementName);
    }
    #region ITexts Members

    /// <summary>
    /// Search the text that matches the specified language and if not present, searches for a text of the 'general' language.
    /// </summary>
    /// <param name="language">Language name.</param>
    /// <returns>Index of the text or <c>-1</c> if there is no language or no text.</returns>
    public Int32 IndexOf(String language)
    {
      Int32 index = -1;

      if (language != null && Count > 0)
      {
        if (language.Length > 0)
        {
          // An exact case-insensitive language match is tried first; failing that, a text is
          // sought by the language's position.
          index = GetTextIndex(language);
        }
        if (index < 0)
        {
          index = GetTextIndex(GetLanguageIndex(language));
        }
      }

      return index;
    }

    /// <summary>
    /// Search the text that matches the specified language and if not present, searches for a text of the 'general' language.
    /// </summary>
    /// <param name="language">Language name.</param>
    /// <returns>Text of the language or <c>null</c> if there is no language or no text.</returns>
    public IText GetText(String language)
    {
      Int32 index = IndexOf(language);
      if (index < 0)
      {
        // If nothing matches, the first text for language index 0 is used as a fallback.
        index = GetTextIndex(0);
      }

      return index >= 0 ? this[index] : null;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Returns the language index, -1 if there is no data model context
    /// </summary>
    /// <param name="language">language name</param>
    internal Int32 GetLanguageIndex(String language)
    {

      // An empty language maps to index 0, the first, general language.
      if (language.Length == 0)
      {
        return 0;
      }
      else
      {
        if (this.DatamodelContext == null)
          return -1;
        return this.DatamodelContext.Languages.IndexOf(language);
      }
    }

    /// <summary>
    /// Returns the item index, -1 if item is absent, null is not allowed
    /// </summary>
    /// <param name="language">language name</param>
    internal Int32 GetTextIndex(String language)
    {
      Int32 result = -1;
      if (language.Length > 0)
      {
        for (Int32 i = 0; i < this.Count && result < 0; i++)
          if (StringComparer.InvariantCultureIgnoreCase.Equals(this[i].Language, language))
            result = i;
      }
      return result;
    }

    /// <summary>
    /// Returns the item index, -1 if item is absent, null is not allowed
    /// </summary>
    /// <param name="languageIndex">index of the language in the LanguageCollection</param>
    internal Int32 GetTextIndex(Int32 languageIndex)
    {
      Int32 result = -1;
      // A language index beyond the number of texts cannot have a positional text.
      if (languageIndex > -1 && languageIndex < this.Count)
      {
        Int32 expectedLanguageIndex = 0;
        for (Int32 i = 0; result < 0 && i < this.Count; i++)
        {
          // Counts texts whose language index is below the target. Example: target 1, texts
          // without a language: the second such text is returned.
          Int32 actualLanguageIndex = this.GetItem(i).LanguageIndex;
          if (actualLanguageIndex < languageIndex)
          {
            expectedLanguageIndex++;
            if (expectedLanguageIndex > languageIndex && actualLanguageIndex < 0)
              result = i;
          }
        }
      }
      return result;
    }

    #endregion

    #region XxxTextCollection Members
    /// <context_id>None</context_id>
    /// <summary>
    /// Appends a new text to the end of this collection.
    /// </summary>
    /// <returns>The text added to this collection.</returns>
    public IText Add()
    {
      Text text = new Text();
      this.Add(text);
      return text;
    }

    /// <context_id>None</context_id>
    /// <summary>
    /// Inserts a new text into this collection at the specified location.
    /// </summary>
    /// <param name="index">The location to insert the text.</param>
    /// <returns>The text added to this collection.</returns>
    public IText Insert(int index)
    {
      Text text = new Text();
      this.Insert(index, text);
      return text;
    }
    #endregion

    #region IMetaObject overrides
    /// <context_id>None</context_id>
    /// <summary><see cref="IMetaObject"/></summary>
    public override void Validate()
    {
      base.Validate();
      if (_validationErrors.Count == 0)
      {
        if (DatamodelContext == null)
        {
          ValidationError err = new ValidationError("No data model context.", "msgNoDatamodelContext");
          ValidationErrors.Add(err);
        }
        else if (Count > 0)
        {
          // At least one slot, so a model without languages still allows one text. Example: 2
          // languages and 4 texts report errors at items 2 and 3.
          int languageCount = Math.Max(DatamodelContext.Languages.Count, 1);
          if (Count > languageCount)
          {
            for (int i = languageCount; i < Count; i++)
            {
              ValidationError err = new ValidationError("More texts than languages.", i, "msgTooManyTexts", new object[] { languageCount });
              ValidationErrors.Add(err);
            }
          }
          else if (DatamodelContext.Languages.Count > 0)
          {
            List<string> definedLanguages = new List<string>();
            int languageIndex = 0;
            for (int i = 0; i < Count; i++)
            {
              string actualLanguage = this.GetItem(i).Language.ToUpperInvariant();
              if (actualLanguage.Length == 0) // derive
              {
                // Texts without a language take the next model language not yet used, in order.
                // Example: languages A, B, C and texts ["", "A", ""] give A, then a duplicate
                // error for "A", then B.
                while (languageIndex < DatamodelContext.Languages.Count && definedLanguages.IndexOf(DatamodelContext.Languages[languageIndex].Name.ToUpperInvariant()) >= 0)
                  languageIndex++;
                if (languageIndex < DatamodelContext.Languages.Count)
                {
                  definedLanguages.Add(DatamodelContext.Languages[languageIndex].Name.ToUpperInvariant());
                  this.GetItem(i).SetDerivedLangugae(DatamodelContext.Languages[languageIndex].Name);
                  languageIndex++;
                }
              }
              else if (definedLanguages.IndexOf(actualLanguage) < 0)
              {
                definedLanguages.Add(actualLanguage);
              }
              else
              {
                ValidationError err = new ValidationError("Language already defined.", i, "msgLanguageAlreadyDefined", new object[] { actualLanguage });
                ValidationErrors.Add(err);
              }
            }
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Reads the children from the provided <c>XmlReader</c>.
    /// Use the <see cref="ReadXmlElements"/> method to implement element serialization.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns><c>true</c> if at least one child element was read; otherwise <c>false</c>.</returns>
    protected internal override bool ReadXmlElements(XmlReader reader)
    {
      this.Clear();
      while (Text.ReadStartElement(reader))
      {
        Text newText = new Text();
        newText.ReadXmlContent(reader);
        Add(newText);
      }
      return Count > 0;
    }
  }
}
