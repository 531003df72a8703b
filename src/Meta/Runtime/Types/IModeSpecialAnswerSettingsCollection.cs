using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{   
   /// <summary>
   /// Represent the collection of ModeSpecialAnswerSettings in a SpecialAnswerSettingCollection_Dictionary
   /// </summary>
   public interface IModeSpecialAnswerSettingsCollection : IEnumerable<IModeSpecialAnswerSettings>
   {
       /// <summary>
       /// The settings at the given position.
       /// </summary>
       IModeSpecialAnswerSettings   this[int index] { get; }
       /// <summary>
       /// Returns the position of the settings for the given key.
       /// </summary>
       int IndexOf                                  (string key);
       /// <summary>
       /// The number of mode entries.
       /// </summary>
       int Count                                    { get; }

       /// <summary>
       /// Gets a SpecialAnswerSettingsCollection based on its mode
       /// </summary>
       /// <param name="mode">The mode</param>
       /// <returns>The required specialanswersettingscollection</returns>
       IModeSpecialAnswerSettings GetSettings       (string mode);

       /// <summary>
       /// Check if some mode specific SpecialAnswerSetting definitions are present
       /// </summary>
       bool IsModeSpecific                          { get; }
   }
}
