using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// A collection that contains allowed (empty) special answers for an <see cref="IObject" />.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Most built-in types also have predefined special answers that are allowed.
    /// An empty specialanswer implies <see cref="UnknownValue.Unknown" />, but underneath, an <see cref="UnknownValue.Empty" /> is generated first.
    /// Some types are required by default: there should always be an answer, unless an empty answer is allowed.
    /// </para>
    /// <para>
    /// The user can add other special answers, by defining specialanswer settings.
    /// </para>
    /// </remarks>
    public class SpecialAnswerCollection : StringCollection, ISpecialAnswerCollection
    {
        /// <summary>
        /// True unless an "Empty" setting with value Disallow... see Add: it becomes false whenever
        /// the first "Empty" setting is not Disallow.
        /// </summary>
        private bool _isRequired;

        /// <summary>
        /// Constructor for a specialanswer collection from scope and type name
        /// </summary>
        /// <param name="scope"> The scope the collection belongs to</param>
        /// <param name="typeName"> The typeName of the ivalueType the collection belongs to</param>
        public SpecialAnswerCollection(IObjectScope scope, IBaseTypeName typeName)
        {
            ISpecialAnswerSettingCollection typeSettings = null;
            _isRequired = true;
            // Without a type name only the scope settings apply.
            if (typeName != null)
            {
                TypeStructure typeStruct = typeName.TypeStructure;
                // Only value and set types carry their own special answer settings; other
                // structures leave typeSettings null.
                switch (typeStruct)
                {
                    case TypeStructure.Integer:
                    case TypeStructure.String:
                    case TypeStructure.Real:
                    case TypeStructure.Date:
                    case TypeStructure.Time:
                    case TypeStructure.Enumeration:
                    case TypeStructure.Classification:
                        {
                            IValueType valType = scope.Objects.MetaEntity.GetType(typeName) as IValueType;
                            if (valType != null)
                            {
                                typeSettings = valType.SpecialAnswerSettings;
                            }
                            break;
                        }
                    case TypeStructure.Set:
                        {
                            ISetType setType = scope.Objects.MetaEntity.GetType(typeName) as ISetType;
                            if (setType != null)
                            {
                                typeSettings = setType.SpecialAnswerSettings;
                            }
                            break;
                        }
                }
            }
            // Type settings are added before scope settings; since the first setting per name
            // wins, the type overrides the scope.
            ISpecialAnswerSettingCollection scopeSettings = scope.Objects.SpecialAnswerSettings;
            // Names are matched case-insensitively, so "dontknow" and "DontKnow" count as one
            // setting.
            Dictionary<string, SettingValue> specNames = new Dictionary<string, SettingValue>(StringComparer.OrdinalIgnoreCase);
            Add(specNames, typeSettings);
            Add(specNames, scopeSettings);

        }

        /// <summary>
        /// Contructor for specialanswer collection from settingdefinition collection and settingscollection
        /// </summary>
        /// <param name="settingDefinitions"></param>
        /// <param name="specialAnswerDictionary"></param>
        public SpecialAnswerCollection(ISpecialAnswerSettingDefinitionCollection settingDefinitions, ISpecialAnswerSettingCollectionDictionary specialAnswerDictionary)
        {
            _isRequired = true;
            Dictionary<string, SettingValue> specNames = new Dictionary<string, SettingValue>(StringComparer.OrdinalIgnoreCase);
            // Definitions are applied in order; a name already seen in an earlier definition is
            // ignored later.
            foreach (ISpecialAnswerSettingDefinition settingDefinition in settingDefinitions)
            {
                // A named special answer set is looked up in the dictionary; otherwise the inline
                // settings of the definition are used.
                ISpecialAnswerSettingCollection settings = settingDefinition.SpecialAnswerSetName != null ? specialAnswerDictionary.GetSettings(settingDefinition.SpecialAnswerSetName) : settingDefinition.SpecialAnswerSettings;
                Add(specNames, settings);
            }
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        public SpecialAnswerCollection()
        {
            _isRequired = true;
        }

        private void Add(Dictionary<string, SettingValue> specNames, ISpecialAnswerSettingCollection source)
        {
            if (source != null)
            {
                foreach (ISpecialAnswerSetting setting in source)
                {
                    // Only the first occurrence of a name counts, also when its value is Disallow,
                    // which then blocks a later Allow.
                    if (!specNames.ContainsKey(setting.Name))
                    {
                        specNames.Add(setting.Name, setting.Value);
                        // "Empty" is never added as an answer; it only decides IsRequired.
                        if (!StringComparer.OrdinalIgnoreCase.Equals(setting.Name, "Empty"))
                        {
                            if (setting.Value == SettingValue.Allow)
                            {
                                Add(setting.Name);
                            }
                        }
                        else
                        {
                            // Any value other than Disallow for "Empty" makes the answer optional.
                            _isRequired = setting.Value == SettingValue.Disallow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the specified values is in this collection.
        /// </summary>
        /// <param name="specialAnswer">The definition to check for.</param>
        /// <returns>
        ///   <c>true</c> if the specialAnswerDefinition is in the collection; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAllowed(string specialAnswer)
        {
            return Contains(specialAnswer);
        }

        /// <summary>
        /// Indicates whether the object is allowed ot have a value not set. When IsRequired is <c>false</c>, an empty answer can be given; otherwise an Unknown answer will be given.
        /// when the object can only be set with one routestep and the current position is at the end of the routepath, <c>IsRequired</c> will allways return <c>true</c>.
        /// </summary>
        public bool IsRequired
        {
            get
            {
                return _isRequired;
            }
        }

        /// <summary>
        /// The type setting wins; the scope setting is consulted only when the type has none for
        /// this name. Both collections must be non-null.
        /// </summary>
        private static bool IsAllowed(ISpecialAnswerSettingCollection typeSettings, ISpecialAnswerSettingCollection scopeSettings, string specialAnswer)
        {
            ISpecialAnswerSetting specSetting = typeSettings.GetSetting(specialAnswer);
            if (specSetting == null)
            {
                specSetting = scopeSettings.GetSetting(specialAnswer);
            }
            return specSetting != null && specSetting.Value == SettingValue.Allow;
        }

        internal void Add(ISpecialAnswerSettingCollection typeSettings, ISpecialAnswerSettingCollection scopeSettings, string specialAnswer)
        {
            // Unlike the private Add, this does not check for duplicates already in the
            // collection.
            if (IsAllowed(typeSettings, scopeSettings, specialAnswer))
            {
                Add(specialAnswer);
            }
        }

        internal static bool IsAllowed(PritaNor.Blaise.Meta.Model.ISpecialAnswerSettingCollection specialAnswerSettings, string specialAnswer)
        {
            PritaNor.Blaise.Meta.Model.ISpecialAnswerSetting specSetting = specialAnswerSettings.GetSpecialAnswerSetting(specialAnswer);
            return specSetting != null && specSetting.Value == PritaNor.Blaise.Meta.Model.SettingValue.Allow;
        }

        /// <summary>
        /// Updates the checksum with the special answers, sorted and without duplicates.
        /// </summary>
        /// <param name="checksum">The checksum.</param>
        internal void UpdateChecksum(Checksum checksum)
        {
            // An empty collection adds nothing to the checksum.
            if (Count > 0)
            {
                // Sorting makes the checksum independent of insertion order; for example
                // "Refusal", "DontKnow", "refusal" feed "DontKnow", "Refusal".
                List<string> sortedAnswers = new List<string>();
                foreach (string specialAnswer in this)
                {
                    // BinarySearch returns the complement of the insertion point when the name is
                    // absent, so ~index keeps the list sorted; case-insensitive duplicates are
                    // skipped.
                    int index = sortedAnswers.BinarySearch(specialAnswer, StringComparer.OrdinalIgnoreCase);
                    if (index < 0)
                    {
                        sortedAnswers.Insert(~index, specialAnswer);
                    }
                }
                foreach (string specialAnswer in sortedAnswers)
                {
                    checksum.Next(specialAnswer);
                }
            }
        }
        
    }
}
