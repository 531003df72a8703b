using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{

    /// <summary>
    /// Time slices collections.
    /// </summary>
    public class TimeSliceCollection
    {

        /// <summary>
        /// Change events go to the owning specification; with no parent set, edits raise no events.
        /// </summary>
        private CatiSpecification _parent;

        /// <summary>
        /// Also rewires every contained set and its slices, so a whole tree attached at once
        /// reports its changes to the new parent.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
            if (Sets != null)
            {
                foreach (var ts in Sets)
                {
                    ts.SetParent(parent);
                }
            }
        }

        /// <summary>
        /// Fires the changed.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSliceCollection"/> class.
        /// </summary>
        public TimeSliceCollection()
        {
            Sets = new List<TimeSliceSet>();
        }

        /// <summary>
        /// Gets or sets the sets.
        /// </summary>
        /// <value>
        /// The sets.
        /// </value>
        public List<TimeSliceSet> Sets {
            get;
            set;
        }
        /// <summary>
        /// Creates the time slice set.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="code">The code.</param>
        /// <param name="autoAdd"></param>
        /// <returns></returns>
        public TimeSliceSet CreateTimeSliceSet(string name, string code, bool autoAdd = true)
        {
            // A name or code matching case-insensitively blocks creation; sets with an empty name
            // or code never count as clashes.
            if (!Sets.Any(x => (!String.IsNullOrEmpty(x.Name) && x.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            || (!String.IsNullOrEmpty(x.Code) && x.Code.Equals(code, StringComparison.OrdinalIgnoreCase))))
            {
                var result = new TimeSliceSet()
                {
                    Name = name,
                    Code = code
                };

                // With autoAdd false the set is returned detached: no parent, not in Sets, no
                // event.
                if (autoAdd)
                {
                    result.SetParent(this._parent);
                    Sets.Add(result);
                    FireChanged("TimeSlices");
                }

                return result;
            }

            // Reached only on a clash; a name clash is reported before a code clash when both
            // occur.
            if (Sets.Any(x => (!String.IsNullOrEmpty(x.Name) && x.Name.Equals(name, StringComparison.OrdinalIgnoreCase))))
            {
                throw new ArgumentException(String.Format("A time slice set with the name {0} already exists", name));
            }

            if (Sets.Any(x => (!String.IsNullOrEmpty(x.Code) && x.Code.Equals(code, StringComparison.OrdinalIgnoreCase))))
            {
                throw new ArgumentException(String.Format("A time slice set with the code {0} already exists", code));
            }

            throw new ArgumentException(String.Format("Could not add time slice set with name {0} and code {1}", name, code));
        }

        /// <summary>
        /// Unlike CreateTimeSliceSet, this runs no uniqueness check, so duplicates can be added
        /// here.
        /// </summary>
        public void AddTimeSliceSet(TimeSliceSet timeSliceSet)
        {
            timeSliceSet.SetParent(this._parent);
            Sets.Add(timeSliceSet);
            FireChanged("TimeSlices");
        }

        /// <summary>
        /// Determines whether [is unique name] [the specified name].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if [is unique name] [the specified name]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUniqueName(String name)
        {
            // A null Sets list reports the name as not unique.
            return Sets != null && !Sets.Any(x => !String.IsNullOrEmpty(x.Name) && x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines whether [is unique code] [the specified code].
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>
        /// 	<c>true</c> if [is unique code] [the specified code]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUniqueCode(String code)
        {
            return Sets != null && !Sets.Any(x => !String.IsNullOrEmpty(x.Code) && x.Code.Equals(code, StringComparison.OrdinalIgnoreCase));
        }

        public bool RemoveTimeSliceSet(TimeSliceSet timeSliceSet)
        {
            if (Sets.Contains(timeSliceSet))
            {
                if (timeSliceSet.Slices != null)
                {
                    // Runs backwards because RemoveTimeSlice shrinks Slices while the loop indexes
                    // into it.
                    for (int i = timeSliceSet.Slices.Count - 1; i >= 0; i--)
                    {
                        timeSliceSet.RemoveTimeSlice(timeSliceSet.Slices[i]);
                    }
                }
                // Detached before removal so later edits to the removed set raise no events on
                // this specification.
                timeSliceSet.SetParent(null);
                bool foundTimeSlice = Sets.Remove(timeSliceSet);
                FireChanged("TimeSlices");
                return foundTimeSlice;
            }
            return false;
        }

        /// <summary>
        /// Gets a time slice set by its code. Returns null if the collection is empty and the first entry if no match with the code given can be found.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>TimeSliceSet</returns>
        public TimeSliceSet GetTimeSliceSet(string code)
        {
            if (Sets.Any())
            {
                // Code is matched exactly and case-sensitively here, unlike the uniqueness checks.
                var result = Sets.FirstOrDefault(ts => ts.Code == code);
                if (result == null)
                {
                    // An unknown or null code falls back to the first set rather than returning
                    // null.
                    result = Sets.First();
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Retrieve the id of a TimeSliceSet. This is equal to it's index+1, because the list is 0-based and the id should be 1-based.
        /// </summary>
        /// <param name="tss">The TimeSliceSet</param>
        /// <returns></returns>
        public int GetTimeSliceSetId(TimeSliceSet tss) 
        {
            if (Sets.Any())
            {
                // A set not in the list gives IndexOf -1, so the id is 0; an empty list always
                // gives 1.
                return Sets.IndexOf(tss) + 1;
            }
            return 1;
        }

        /// <summary>
        /// Covers only ForFirstCall, SameDay, slice count and each slice's days, times and
        /// attempts; renaming a set or changing its code leaves the checksum unchanged.
        /// </summary>
        public string CalculateChecksum()
        {
            var sha1 = new SHA1CryptoServiceProvider();

            string tssString = string.Empty;
            if (Sets != null)
            {
                foreach (var timeSliceSet in Sets)
                {
                    // Values are joined with no separator, so different field splits can produce
                    // the same string; list order changes the result.
                    tssString += string.Join("", timeSliceSet.ForFirstCall, timeSliceSet.SameDay, timeSliceSet.Slices.Count);
                    foreach (var timeSlice in timeSliceSet.Slices)
                    {
                        tssString += string.Join("", timeSlice.Days, timeSlice.StartTime, timeSlice.EndTime, timeSlice.MaxTry);
                    }
                }
            }
            
          

            // Non-ASCII characters become '?' before hashing.
            var bytes = Encoding.ASCII.GetBytes(tssString);

            // Returns 40 uppercase hex characters, two per SHA-1 byte with the dashes removed.
            return BitConverter.ToString(sha1.ComputeHash(bytes)).Replace("-", string.Empty);
        }
    }
}
