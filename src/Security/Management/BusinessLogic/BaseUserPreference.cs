/*
 * Wraps one preference of a user. The constructor finds the first preference with the given type,
 * or creates one with an empty value and appends it to the user's Preferences array. With a
 * non-null user, Preference is set after construction.
 */
using System.Linq;

using PritaNor.Blaise.Security.DataContract.Management;

namespace PritaNor.Blaise.Security.Management.BusinessLogic
{
    public abstract class BaseUserPreference
    {
        protected string PreferenceType { get; private set; }
        protected IUser201606 User { get; private set; }
        public UserPreference Preference { get; set; }

        public BaseUserPreference(string preferenceType,
                                  IUser201606 user)
        {
            this.PreferenceType = preferenceType;
            this.User = user;

            if (user != null)
            {
                if (user.Preferences != null)
                {
                    // Later preferences of the same type are ignored and left in place.
                    Preference = user.Preferences.FirstOrDefault(pref => pref.PreferenceType == preferenceType);
                }
                else
                {
                    user.Preferences = new UserPreference[0];
                }

                if (Preference == null)
                {
                    Preference = new UserPreference()
                                 {
                                     PreferenceType = preferenceType,
                                     PreferenceValue = string.Empty
                                 };
                    // Replaces the array rather than growing it; for example, two stored
                    // preferences become three.
                    user.Preferences = user.Preferences.Concat(new[] { Preference }).ToArray();
                }
            }
        }

        public virtual bool HasPreference()
        {
            // False for a preference the constructor just added, since its value starts empty.
            return (Preference != null && !string.IsNullOrEmpty(Preference.PreferenceValue));
        }
    }
}
