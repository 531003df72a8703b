/*
 * Models a registry-style tree in which a TKey holds child keys and typed values in two string
 * lists, each name paired with its object. Kind 0 marks a key, so keys and values share the TValue
 * base. A key's path is rebuilt by walking Parent links up to the level-0 root, so Level and
 * Parent must be set consistently when a child is attached. Sorting is pushed down the whole
 * subtree, and TStringsEnumerator steps through the strings of a TStrings list.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Key class - keys can have children (other keys) and values.
    /// Keys can be sorted alphabetically.
    /// </summary>
    public class TKey : TValue
    {
        /// <summary>
        /// Depth in the tree; the full-name walks treat 0 as the root.
        /// </summary>
        private int FLevel;
        private TKey? FParent;
        private TStrings FKeys;
        public TStrings FValues;

        /// <summary>
        /// A new key starts as a root, with level 0 and no parent, and both of its lists take the
        /// requested sort flag.
        /// </summary>
        public TKey(string AName, bool Sorted)
        {
            Kind = 0;
            Name = AName;
            FLevel = 0;
            FParent = null;
            FKeys = new TStringList();
            (FKeys as TStringList)!.Sorted = Sorted;
            FValues = new TStringList();
            (FValues as TStringList)!.Sorted = Sorted;
        }

        /// <summary>
        /// Joins each value's name and Kind with no separator between entries, so values a (kind 2)
        /// and b (kind 3) give "a : 2b : 3"; every object in FValues must be a TValue.
        /// </summary>
        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < FValues.Count; i++)
            {
                s = s + FValues[i] + " : " + (FValues.Objects(i) as TValue)!.Kind.ToString();
            }
            return s;
        }

        public TStrings Keys
        {
            get { return FKeys; }
            set { FKeys = value; }
        }
        public TStrings Values
        {
            get { return FValues; }
            set { FValues = value; }
        }
        public TKey? Parent
        {
            get { return FParent; }
            set { FParent = value; }
        }

        public int Level
        {
            get { return FLevel; }
            set { FLevel = value; }
        }

        public bool Sorted
        {
            set { SetSorted(value); }
        }

        public string FullName
        {
            get { return GetFullName(); }
        }
        public string FullNameWithBackSlash
        {
            get { return GetFullNameWithBackSlash(); }
        }

        /// <summary>
        /// Prepends each ancestor's name while climbing until a level-0 key is met, and that key's
        /// name is left out. For B at level 2 under A at level 1 the result is "\A\B", and the root
        /// itself gives "\".
        /// </summary>
        private string GetFullName()
        {
            string result = "";
            TKey? p = this;
            if (p.Level != 0)
            {
                result = p.Name;
                p = p.Parent;
                // Every key between this one and the root needs a non-null Parent, or this walk
                // fails.
                while (p!.Level != 0)
                {
                    result = p!.Name + "\\" + result;
                    p = p.Parent;
                }
                result = "\\" + result;
            }
            else
                result = "\\";
            return result;
        }

        /// <summary>
        /// Same walk as GetFullName, but a non-root path gets a trailing backslash: the B under A
        /// example gives "\A\B\", while the root still gives a single "\".
        /// </summary>
        private string GetFullNameWithBackSlash()
        {
            string result = "";
            TKey? p = this;
            if (p.Level != 0)
            {
                result = p.Name + "\\";
                p = p.Parent;
                while (p!.Level != 0)
                {
                    result = p!.Name + "\\" + result;
                    p = p.Parent;
                }
                result = "\\" + result;
            }
            else
                result = "\\";
            return result;
        }
        /// <summary>
        /// Applies the flag to this key's key list, then recursively to each child key, then to the
        /// value list.
        /// </summary>
        private void SetSorted(bool Value)
        {
            (FKeys as TStringList)!.Sorted = Value; //Must sort first this one so it is sorted when loading
            for (int i = 0; i < FKeys.Count; i++)
            {
                (FKeys.Objects(i) as TKey)!.Sorted = Value;
            }
            (FValues as TStringList)!.Sorted = Value;
            // Turning sorting off leaves the current order as it is; turning it on sorts both
            // lists explicitly.
            if (Value)
            {
                (FKeys as TStringList)!.Sort();
                (FValues as TStringList)!.Sort();
            }
        }
    }

    public class TStringListError : ApplicationException
    {
        public TStringListError(string AMessage)
            : base(AMessage)
        {
        }
    }


    /// <summary>
    /// Enumerates the strings of a TStrings list by index, starting before the first item as
    /// IEnumerator requires.
    /// </summary>
    public class TStringsEnumerator : System.Collections.IEnumerator
    {
        private TStrings FStrings;
        private int FIndex = -1;

        internal TStringsEnumerator(TStrings AStrings)
        {
            FStrings = AStrings;
        }

        public object Current => FStrings[FIndex];

        /// <summary>
        /// The index stops growing at Count, so calls made after the end keep returning false.
        /// </summary>
        public bool MoveNext()
        {
            if (FIndex < FStrings.Count)
            {
                FIndex++;
            }
            return FIndex < FStrings.Count;
        }

        public void Reset() => FIndex = -1;
    }
}
