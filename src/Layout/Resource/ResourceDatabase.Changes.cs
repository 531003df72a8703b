/*
 * Compares this resource database with another one, either reporting differences as a list or
 * marking each resource's status. GetResourceSetDifferences walks the resource sets of both
 * databases and the font definitions, media, texts and templates inside them, and appends one
 * ResourceDifference per mismatch. FindChanges() picks a reference database file next to the entry
 * assembly based on the version number, loads it into _referenceResourceDatabase, and then
 * FindChanges(int) reads that field to stamp every item as New, Unchanged or Changed. Upgrade runs
 * Upgrade(previous, current) on a version-numbered file and the current file, then FindChanges,
 * and sets _isUpgraded. CanUpgrade checks the version and whether the file at _location is
 * writable.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Resource.Import;
using System.Security.Cryptography;

namespace PritaNor.Blaise.Layout.Resource
{
  public partial class ResourceDatabase
  {
    /// <summary>
    /// Appends to the caller's list rather than replacing it, and numbers each entry as
    /// differences.Count + 1. An empty list therefore gets entries 1, 2, 3 and so on, and a list
    /// already holding 4 entries continues at 5. "MissingInProject" means the item exists in
    /// otherResourceDatabase but not here, "AdditionalInProject" means it exists here but not
    /// there, and "DifferenceInProject" means both have it but Equals fails. The passes run in a
    /// fixed order: sets, font definitions, media, texts, templates. Within each pass the other
    /// database's items come first, so entries come out grouped that way.
    /// </summary>
    private void GetResourceSetDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
    {
      // First pass over sets, going from the other database into this one: a set name missing here
      // is reported as missing, and a name present in both but unequal is reported as a
      // difference. The owner name and subtype are empty for set-level entries.
      foreach (ResourceSet otherResourceSet in otherResourceDatabase.ResourceSets)
      {
        ResourceSet resourceSet = GetResourceSet(otherResourceSet.Name);
        if (resourceSet == null)
          differences.Add(CreateDifference("", ResourceElementType.ResourceSet, "", otherResourceSet.Name, ResourceDifferenceType.MissingInProject, differences.Count + 1));
        else if (!resourceSet.Equals(otherResourceSet))
          differences.Add(CreateDifference("", ResourceElementType.ResourceSet, "", otherResourceSet.Name, ResourceDifferenceType.DifferenceInProject, differences.Count + 1));
      }
      // Reverse pass over sets, which only detects sets present here and absent in the other
      // database. Equality was already checked in the first pass, so it is not compared again
      // here.
      foreach (ResourceSet resourceSet in ResourceSets)
      {
        if (otherResourceDatabase.GetResourceSet(resourceSet.Name) == null)
          differences.Add(CreateDifference("", ResourceElementType.ResourceSet, "", resourceSet.Name, ResourceDifferenceType.AdditionalInProject, differences.Count + 1));
      }
      foreach (ResourceSet otherResourceSet in otherResourceDatabase.ResourceSets)
      {
        foreach (ResourceFontDefinition otherFontDefinition in otherResourceSet.FontDefinitions)
        {
          // Font definitions are looked up by owning set name plus definition name with false as
          // the last argument. The same pairing is used for media, texts and templates in this
          // method.
          ResourceFontDefinition resourceFontDefinition = GetResourceFontDefinition(otherResourceSet.Name, otherFontDefinition.Name, false);
          // Casting to object forces a plain reference null check, so any == operator the type may
          // overload is not used. The same cast appears in every element lookup below.
          if ((object)resourceFontDefinition == null)
            differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceFontDefinition, otherFontDefinition.FontType.ToString(), otherFontDefinition.Name, ResourceDifferenceType.MissingInProject, differences.Count + 1));
          else if (!resourceFontDefinition.Equals(otherFontDefinition))
            differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceFontDefinition, otherFontDefinition.FontType.ToString(), otherFontDefinition.Name, ResourceDifferenceType.DifferenceInProject, differences.Count + 1));
        }
      }
      // Reverse pass for font definitions, which only reports ones absent from the other
      // database's set of the same name. If the whole set is absent there, every definition in it
      // is reported as additional, on top of the set-level entry.
      foreach (ResourceSet resourceSet in ResourceSets)
      {
        foreach (ResourceFontDefinition fontDefinition in resourceSet.FontDefinitions)
        {
          ResourceFontDefinition otherResourceFontDefinition = otherResourceDatabase.GetResourceFontDefinition(resourceSet.Name, fontDefinition.Name, false);
          if ((object)otherResourceFontDefinition == null)
            differences.Add(CreateDifference(resourceSet.Name, ResourceElementType.ResourceFontDefinition, fontDefinition.FontType.ToString(), fontDefinition.Name, ResourceDifferenceType.AdditionalInProject, differences.Count + 1));
        }
      }
      foreach (ResourceSet otherResourceSet in otherResourceDatabase.ResourceSets)
      {
        // Media are stored per MediumType, so each enum value is visited and the lookup includes
        // the type. Two media with the same name but different types are therefore compared
        // separately.
        foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
        {
          foreach (ResourceMedium otherMedium in otherResourceSet.Media[mediumType])
          {
            ResourceMedium medium = GetResourceMedium(otherResourceSet.Name, mediumType, otherMedium.Name, false);
            if ((object)medium == null)
              differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceMedium, otherMedium.MediumType.ToString(), otherMedium.Name, ResourceDifferenceType.MissingInProject, differences.Count + 1));
            else if (!medium.Equals(otherMedium))
              differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceMedium, otherMedium.MediumType.ToString(), otherMedium.Name, ResourceDifferenceType.DifferenceInProject, differences.Count + 1));
          }
        }
      }
      // Reverse pass for media, again iterating every MediumType so that none of the per-type
      // lists is skipped.
      foreach (ResourceSet resourceSet in ResourceSets)
      {
        foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
        {
          foreach (ResourceMedium medium in resourceSet.Media[mediumType])
          {
            ResourceMedium otherResourceMedium = otherResourceDatabase.GetResourceMedium(resourceSet.Name, mediumType, medium.Name, false);
            if ((object)otherResourceMedium == null)
              differences.Add(CreateDifference(resourceSet.Name, ResourceElementType.ResourceMedium, medium.MediumType.ToString(), medium.Name, ResourceDifferenceType.AdditionalInProject, differences.Count + 1));
          }
        }
      }
      // Texts are a flat list per set, so no type loop is needed. The subtype column is filled
      // from TextType.
      foreach (ResourceSet otherResourceSet in otherResourceDatabase.ResourceSets)
      {
        foreach (ResourceText otherText in otherResourceSet.Texts)
        {
          ResourceText text = GetResourceText(otherResourceSet.Name, otherText.Name, false);
          if ((object)text == null)
            differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceText, otherText.TextType.ToString(), otherText.Name, ResourceDifferenceType.MissingInProject, differences.Count + 1));
          else if (!text.Equals(otherText))
            differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceText, otherText.TextType.ToString(), otherText.Name, ResourceDifferenceType.DifferenceInProject, differences.Count + 1));
        }
      }
      foreach (ResourceSet resourceSet in ResourceSets)
      {
        foreach (ResourceText text in resourceSet.Texts)
        {
          ResourceText otherText = otherResourceDatabase.GetResourceText(resourceSet.Name, text.Name, false);
          if ((object)otherText == null)
            differences.Add(CreateDifference(resourceSet.Name, ResourceElementType.ResourceText, text.TextType.ToString(), text.Name, ResourceDifferenceType.AdditionalInProject, differences.Count + 1));
        }
      }
      // Templates are grouped by TemplateTarget, just as media are grouped by MediumType. The
      // lookup includes the target, so a name is only matched within the same target.
      foreach (ResourceSet otherResourceSet in otherResourceDatabase.ResourceSets)
      {
        foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
        {
          foreach (ResourceTemplate otherTemplate in otherResourceSet.Templates[templateTarget])
          {
            ResourceTemplate template = GetResourceTemplate(otherResourceSet.Name, templateTarget, otherTemplate.Name, false);
            if ((object)template == null)
              differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceTemplate, otherTemplate.TemplateTarget.ToString(), otherTemplate.Name, ResourceDifferenceType.MissingInProject, differences.Count + 1));
            else if (!template.Equals(otherTemplate))
              differences.Add(CreateDifference(otherResourceSet.Name, ResourceElementType.ResourceTemplate, otherTemplate.TemplateTarget.ToString(), otherTemplate.Name, ResourceDifferenceType.DifferenceInProject, differences.Count + 1));
          }
        }
      }
      // Reverse pass for templates, which reports those with no counterpart under the same set
      // name, target and template name in the other database.
      foreach (ResourceSet resourceSet in ResourceSets)
      {
        foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
        {
          foreach (ResourceTemplate template in resourceSet.Templates[templateTarget])
          {
            ResourceTemplate otherResourceTemplate = otherResourceDatabase.GetResourceTemplate(resourceSet.Name, templateTarget, template.Name, false);
            if ((object)otherResourceTemplate == null)
              differences.Add(CreateDifference(resourceSet.Name, ResourceElementType.ResourceTemplate, template.TemplateTarget.ToString(), template.Name, ResourceDifferenceType.AdditionalInProject, differences.Count + 1));
          }
        }
      }
    }

    /// <summary>
    /// Builds the reference file path in the entry assembly's directory. At the current version the
    /// file is "Resources.blrd"; otherwise the version number is inserted, so version 3 gives
    /// "Resources3.blrd". If the file does not exist, no reference is loaded and no statuses are
    /// touched, so items keep whatever Status they already had.
    /// </summary>
    private void FindChanges()
    {
      string resourceDatabase;
      if (_versionInfo.VersionNumber == ResourceVersionInfo.CurrentVersion)
        resourceDatabase = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Resources.blrd");
      else
        resourceDatabase = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Resources" + _versionInfo.VersionNumber + ".blrd");
      if (File.Exists(resourceDatabase))
      {
        // The reference database is stored in a field because FindChanges(int) reads it rather
        // than receiving it as a parameter. This assignment must therefore come before that call.
        _referenceResourceDatabase = new ResourceDatabase(resourceDatabase, false);
        FindChanges(_versionInfo.VersionNumber);
      }
    }

    /// <summary>
    /// Needs _referenceResourceDatabase to be set first. For each item, the matching entry is
    /// looked up by name: no match gives New, an equal match gives Unchanged, and anything else
    /// gives Changed. Items that exist only in the reference database get no status, because the
    /// loops walk only this database's collections.
    /// </summary>
    private void FindChanges(int versionNumber)
    {
      // Languages are not compared inline; each one is handed to UpdateStatus instead.
      foreach (ResourceLanguage language in _languages)
        UpdateStatus(language);
      foreach (ResourceTextRole textRole in _textRoles)
      {
        ResourceTextRole otherTextRole = _referenceResourceDatabase.GetResourceTextRole(textRole.Name);
        if (otherTextRole == null)
          textRole.Status = ResourceStatus.New;
        else if (otherTextRole.Equals(textRole))
          textRole.Status = ResourceStatus.Unchanged;
        else
          textRole.Status = ResourceStatus.Changed;
      }
      foreach (ResourceTypeReference typeReference in _typeReferences)
      {
        ResourceTypeReference otherTypeReference = _referenceResourceDatabase.GetResourceTypeReference(typeReference.Name);
        if (otherTypeReference == null)
          typeReference.Status = ResourceStatus.New;
        else if (otherTypeReference.Equals(typeReference))
          typeReference.Status = ResourceStatus.Unchanged;
        else
          typeReference.Status = ResourceStatus.Changed;
      }
      foreach (ResourceFieldReference fieldReference in _fieldReferences)
      {
        ResourceFieldReference otherFieldReference = _referenceResourceDatabase.GetResourceFieldReference(fieldReference.Name);
        if (otherFieldReference == null)
          fieldReference.Status = ResourceStatus.New;
        else if (otherFieldReference.Equals(fieldReference))
          fieldReference.Status = ResourceStatus.Unchanged;
        else
          fieldReference.Status = ResourceStatus.Changed;
      }
      foreach (ResourceFunctionDeclaration functionDeclaration in _functionDeclarations)
      {
        ResourceFunctionDeclaration otherFunctionDeclaration = _referenceResourceDatabase.GetResourceFunctionDeclaration(functionDeclaration.Name);
        if (otherFunctionDeclaration == null)
          functionDeclaration.Status = ResourceStatus.New;
        else if (otherFunctionDeclaration.Equals(functionDeclaration))
          functionDeclaration.Status = ResourceStatus.Unchanged;
        else
          functionDeclaration.Status = ResourceStatus.Changed;
      }
      foreach (ResourceStyleElement styleElement in _styleElements)
      {
        ResourceStyleElement otherStyleElement = _referenceResourceDatabase.GetResourceStyleElement(styleElement.Name);
        if (otherStyleElement == null)
          styleElement.Status = ResourceStatus.New;
        else if (otherStyleElement.Equals(styleElement))
          styleElement.Status = ResourceStatus.Unchanged;
        else
          styleElement.Status = ResourceStatus.Changed;
      }
      // From styles onward, most comparisons use the static four-argument Equals. It receives the
      // reference database's default language name and this database's default language name, in
      // the same order as the two items.
      foreach (ResourceStyle style in _styles)
      {
        ResourceStyle otherStyle = _referenceResourceDatabase.GetResourceStyle(style.Name);
        if ((object)otherStyle == null)
          style.Status = ResourceStatus.New;
        else if (ResourceStyle.Equals(otherStyle, style, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
          style.Status = ResourceStatus.Unchanged;
        else
          style.Status = ResourceStatus.Changed;
      }
      foreach (ResourceEmbeddedFont embeddedFont in _embeddedFonts)
      {
        ResourceEmbeddedFont otherEmbeddedFont = _referenceResourceDatabase.GetResourceEmbeddedFont(embeddedFont.Name);
        if ((object)otherEmbeddedFont == null)
          embeddedFont.Status = ResourceStatus.New;
        else if (otherEmbeddedFont.Equals(embeddedFont))
          embeddedFont.Status = ResourceStatus.Unchanged;
        else
          embeddedFont.Status = ResourceStatus.Changed;
      }
      foreach (ResourceFontDefinition fontDefinition in _fontDefinitions)
      {
        ResourceFontDefinition otherFontDefinition = _referenceResourceDatabase.GetResourceFontDefinition("", fontDefinition.Name, true);
        if ((object)otherFontDefinition == null)
          fontDefinition.Status = ResourceStatus.New;
        else if (ResourceFontDefinition.Equals(otherFontDefinition, fontDefinition, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
          fontDefinition.Status = ResourceStatus.Unchanged;
        else
          fontDefinition.Status = ResourceStatus.Changed;
      }
      // Iterates every MediumType because _media is keyed by type. The lookup passes the type, so
      // a medium is only matched against one of the same type.
      foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
      {
        foreach (ResourceMedium medium in _media[mediumType])
        {
          ResourceMedium otherMedium = _referenceResourceDatabase.GetResourceMedium("", mediumType, medium.Name, true);
          if ((object)otherMedium == null)
            medium.Status = ResourceStatus.New;
          else if (ResourceMedium.Equals(otherMedium, medium, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
            medium.Status = ResourceStatus.Unchanged;
          else
            medium.Status = ResourceStatus.Changed;
        }
      }
      foreach (ResourceText text in _texts)
      {
        ResourceText otherText = _referenceResourceDatabase.GetResourceText("", text.Name, true);
        if ((object)otherText == null)
          text.Status = ResourceStatus.New;
        else if (ResourceText.Equals(otherText, text, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
          text.Status = ResourceStatus.Unchanged;
        else
          text.Status = ResourceStatus.Changed;
      }
      // Templates are keyed by TemplateTarget, so each target's list is checked separately,
      // mirroring the media loop above.
      foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
      {
        foreach (ResourceTemplate template in _templates[templateTarget])
        {
          ResourceTemplate otherTemplate = _referenceResourceDatabase.GetResourceTemplate("", templateTarget, template.Name, true);
          if ((object)otherTemplate == null)
            template.Status = ResourceStatus.New;
          else if (ResourceTemplate.Equals(otherTemplate, template, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
            template.Status = ResourceStatus.Unchanged;
          else
            template.Status = ResourceStatus.Changed;
        }
      }
      // Each resource set gets its own status first, using the instance Equals. Then its nested
      // font definitions, media, texts and templates are compared against the same-named set in
      // the reference database, using the set name and false. If the set is New, every nested item
      // also comes out New, because their lookups cannot find a match.
      foreach (ResourceSet resourceSet in _resourceSets)
      {
        ResourceSet otherResourceSet = _referenceResourceDatabase.GetResourceSet(resourceSet.Name);
        if (otherResourceSet == null)
          resourceSet.Status = ResourceStatus.New;
        else if (otherResourceSet.Equals(resourceSet))
          resourceSet.Status = ResourceStatus.Unchanged;
        else
          resourceSet.Status = ResourceStatus.Changed;
        // Set-owned font definitions use the four-argument Equals with both default language
        // names, unlike the set-level comparison just above.
        foreach (ResourceFontDefinition fontDefinition in resourceSet.FontDefinitions)
        {          
          ResourceFontDefinition otherFontDefinition = _referenceResourceDatabase.GetResourceFontDefinition(resourceSet.Name, fontDefinition.Name, false);
          if ((object)otherFontDefinition == null)
            fontDefinition.Status = ResourceStatus.New;
          else if (ResourceFontDefinition.Equals(otherFontDefinition, fontDefinition, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
            fontDefinition.Status = ResourceStatus.Unchanged;
          else
            fontDefinition.Status = ResourceStatus.Changed;
        }
        // Same per-MediumType traversal as for the database-level media, but scoped to this set.
        foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
        {
          foreach (ResourceMedium medium in resourceSet.Media[mediumType])
          {
            ResourceMedium otherMedium = _referenceResourceDatabase.GetResourceMedium(resourceSet.Name, mediumType, medium.Name, false);
            if ((object)otherMedium == null)
              medium.Status = ResourceStatus.New;
            else if (ResourceMedium.Equals(otherMedium, medium, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
              medium.Status = ResourceStatus.Unchanged;
            else
              medium.Status = ResourceStatus.Changed;
          }
        }
        // Set-owned texts are matched by set name and text name.
        foreach (ResourceText text in resourceSet.Texts)
        {
          ResourceText otherText = _referenceResourceDatabase.GetResourceText(resourceSet.Name, text.Name, false);
          if ((object)otherText == null)
            text.Status = ResourceStatus.New;
          else if (ResourceText.Equals(otherText, text, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
            text.Status = ResourceStatus.Unchanged;
          else
            text.Status = ResourceStatus.Changed;
        }
        // Set-owned templates are matched by set name, target and template name.
        foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
        {
          foreach (ResourceTemplate template in resourceSet.Templates[templateTarget])
          {
            ResourceTemplate otherTemplate = _referenceResourceDatabase.GetResourceTemplate(resourceSet.Name, templateTarget, template.Name, false);
            if ((object)otherTemplate == null)
              template.Status = ResourceStatus.New;
            else if (ResourceTemplate.Equals(otherTemplate, template, _referenceResourceDatabase.DefaultLanguageName, _defaultLanguageName))
              template.Status = ResourceStatus.Unchanged;
            else
              template.Status = ResourceStatus.Changed;
          }
        }
      }
    }

    /// <summary>
    /// Does nothing when _versionInfo is null or already at CurrentVersion. Otherwise the previous
    /// file is the version-numbered one, for example "Resources3.blrd" for version 3, and the
    /// current file is "Resources.blrd", both in the entry assembly's directory.
    /// </summary>
    public void Upgrade()
    {
      if ((_versionInfo != null) && (_versionInfo.VersionNumber < ResourceVersionInfo.CurrentVersion))
      {
        string previousResourceDatabase = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Resources" + _versionInfo.VersionNumber + ".blrd");
        string currentResourceDatabase = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Resources.blrd");
        // This has to finish before FindChanges, since statuses are computed against whatever
        // state it leaves behind.
        Upgrade(previousResourceDatabase, currentResourceDatabase);
        // The parameterless FindChanges chooses its reference file from _versionInfo.VersionNumber
        // as it stands at this point.
        FindChanges();
        // Set only on the upgrade path, so it stays at its previous value whenever the version
        // check above fails.
        _isUpgraded = true;
      }
    }

    /// <summary>
    /// True only when the database version is older than CurrentVersion. When _location is set, the
    /// file must also exist and must not carry the ReadOnly attribute. When _location is null or
    /// empty, the answer rests on the version alone.
    /// </summary>
    public bool CanUpgrade
    {
      get
      {
        bool canUpgrade = (_versionInfo.VersionNumber < ResourceVersionInfo.CurrentVersion);
        if (canUpgrade && !string.IsNullOrEmpty(_location))
          canUpgrade = File.Exists(_location) && ((File.GetAttributes(_location) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly);
        return canUpgrade;
      }
    }
  }
}
