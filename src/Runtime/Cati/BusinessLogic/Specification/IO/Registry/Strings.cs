namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// List of strings, each with an object attached. Keys and values of the register are kept in
    /// these lists under their names.
    /// </summary>
    public abstract class TStrings : System.Collections.IEnumerable
    {
        public abstract int Count { get; }

        public abstract string this[int Index] { get; }

        public abstract object Objects(int Index);

        public abstract int AddObject(string S, object AObject);

        public abstract void Clear();

        public abstract void Delete(int Index);

        public int Add(string S)
        {
            return AddObject(S, null);
        }

        /// <summary>
        /// Names are compared without regard to case; -1 when the name is not in the list.
        /// </summary>
        public virtual int IndexOf(string S)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Compare(this[i], S, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new TStringsEnumerator(this);
        }
    }

    /// <summary>
    /// A sorted list keeps its names in order: an added name goes to its place, and a name that
    /// is already there is not added again.
    /// </summary>
    public class TStringList : TStrings
    {
        private readonly List<KeyValuePair<string, object>> FList = new List<KeyValuePair<string, object>>();
        private TDuplicates FDuplicates = TDuplicates.Ignore;
        private bool FSorted;

        public bool Sorted
        {
            get { return FSorted; }
            set
            {
                if (value && !FSorted)
                {
                    Sort();
                }
                FSorted = value;
            }
        }

        public override int Count
        {
            get { return FList.Count; }
        }

        public override string this[int Index]
        {
            get
            {
                CheckIndex(Index);
                return FList[Index].Key;
            }
        }

        public override object Objects(int Index)
        {
            CheckIndex(Index);
            return FList[Index].Value;
        }

        public override int AddObject(string S, object AObject)
        {
            int Index = FList.Count;
            if (FSorted && Find(S, out Index))
            {
                if (FDuplicates == TDuplicates.Ignore)
                {
                    return Index;
                }
                if (FDuplicates == TDuplicates.Error)
                {
                    throw new TStringListError("String list does not allow duplicates");
                }
            }
            FList.Insert(Index, new KeyValuePair<string, object>(S, AObject));
            return Index;
        }

        public override void Clear()
        {
            FList.Clear();
        }

        public override void Delete(int Index)
        {
            CheckIndex(Index);
            FList.RemoveAt(Index);
        }

        public override int IndexOf(string S)
        {
            if (!FSorted)
            {
                return base.IndexOf(S);
            }
            int Index;
            return Find(S, out Index) ? Index : -1;
        }

        public void Sort()
        {
            FList.Sort((A, B) => string.Compare(A.Key, B.Key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Binary search of a sorted list; Index is where the name is, or where it would go.
        /// </summary>
        private bool Find(string S, out int Index)
        {
            int L = 0;
            int H = FList.Count - 1;
            while (L <= H)
            {
                int I = (L + H) / 2;
                int C = string.Compare(FList[I].Key, S, StringComparison.OrdinalIgnoreCase);
                if (C == 0)
                {
                    Index = I;
                    return true;
                }
                if (C < 0)
                {
                    L = I + 1;
                }
                else
                {
                    H = I - 1;
                }
            }
            Index = L;
            return false;
        }

        private void CheckIndex(int Index)
        {
            if (Index < 0 || Index >= FList.Count)
            {
                throw new TStringListError(string.Format("List index out of bounds ({0})", Index));
            }
        }
    }
}
