/*
 * A case-insensitive store of named variables, split by type into separate boolean, integer,
 * string and object dictionaries, so one name can hold a value in each. Getters return a default
 * (false, 0, an empty string or null) for a missing or empty name, and the Nullable variants
 * return null so that unset can be told apart from a default. Setters ignore empty names, and for
 * strings and objects also null values. HasJustBeenFilled detects the step from empty to filled
 * for the boolean, number and string variables only.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class ServerVariables : IDataObject
    {
        private IDictionary<string, bool> _booleanVariables;
        private IDictionary<string, int> _numberVariables;
        private IDictionary<string, string> _stringVariables;
        private IDictionary<string, object> _objectVariables;
        /// <summary>
        /// Starts true. Once HasJustBeenFilled sets it to false, nothing sets it back.
        /// </summary>
        private bool _isEmpty;

        public ServerVariables()
        {
            _booleanVariables = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            _numberVariables = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            _stringVariables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            _objectVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            _isEmpty = true;
        }

        [AllowInExpression()]
        public bool GetBoolean(string name)
        {
            // A missing name reads as false, the same as a stored false.
            return (!String.IsNullOrEmpty(name)) && _booleanVariables.ContainsKey(name) && _booleanVariables[name];
        }

        [AllowInExpression()]
        public void SetBoolean(string name, bool value)
        {
            if (!String.IsNullOrEmpty(name))
            {
                _booleanVariables[name] = value;
            }
        }

        [AllowInExpression()]
        public int GetNumber(string name)
        {
            if ((!String.IsNullOrEmpty(name)) && _numberVariables.ContainsKey(name))
            {
                return _numberVariables[name];
            }

            // A missing name reads as 0; GetNullableNumber tells this apart from a stored 0.
            return 0;
        }

        public int? GetNullableNumber(string name)
        {
            if ((!String.IsNullOrEmpty(name)) && _numberVariables.ContainsKey(name))
            {
                return _numberVariables[name];
            }

            return null;
        }

        [AllowInExpression()]
        public void SetNumber(string name, int value)
        {
            if (!String.IsNullOrEmpty(name))
            {
                _numberVariables[name] = value;
            }
        }

        [AllowInExpression()]
        public string GetString(string name)
        {
            if ((!String.IsNullOrEmpty(name)) && _stringVariables.ContainsKey(name))
            {
                return _stringVariables[name];
            }

            return string.Empty;
        }

        public string GetNullableString(string name)
        {
            if ((!String.IsNullOrEmpty(name)) && _stringVariables.ContainsKey(name))
            {
                return _stringVariables[name];
            }

            return null;
        }

        [AllowInExpression()]
        public void SetString(string name, string value)
        {
            // A null value is ignored, so SetString("x", null) keeps any earlier value of x rather
            // than removing it.
            if ((!String.IsNullOrEmpty(name)) && (value != null))
            {
                _stringVariables[name] = value;
            }
        }

        public object GetObject(string name)
        {
            if ((!String.IsNullOrEmpty(name)) && _objectVariables.ContainsKey(name))
            {
                return _objectVariables[name];
            }

            return null;
        }

        public void SetObject(string name, object value)
        {
            // As with strings, a null value leaves the existing entry in place.
            if ((!String.IsNullOrEmpty(name)) && (value != null))
            {
                _objectVariables[name] = value;
            }
        }

        [DisallowInExpressionAttribute()]
        public DataKind Kind
        {
            get
            {
                return DataKind.ServerVariables;
            }
        }

        /// <summary>
        /// Returns true only on the first call after one of the three typed dictionaries gets an
        /// entry. For example, the first call on a new instance returns false, a call after
        /// SetNumber("n", 1) returns true, and the next call returns false even if the variables
        /// were removed in between. Object variables are not counted.
        /// </summary>
        public bool HasJustBeenFilled()
        {
            if(!_isEmpty)
                return false;
            _isEmpty = (_booleanVariables.Count == 0) && (_numberVariables.Count == 0) && (_stringVariables.Count == 0);
            return !_isEmpty;
        }

        /// <summary>
        /// Unlike the getters, the Remove methods do no empty check, and a null name throws
        /// ArgumentNullException from ContainsKey.
        /// </summary>
        public void RemoveNumber(string name)
        {
            if(_numberVariables.ContainsKey(name))
                _numberVariables.Remove(name);
        }

        public void RemoveString(string name)
        {
            if(_stringVariables.ContainsKey(name))
                _stringVariables.Remove(name);
        }

        public void RemoveBoolean(string name)
        {
            if(_booleanVariables.ContainsKey(name))
                _booleanVariables.Remove(name);
        }

        /// <summary>
        /// Removes every object variable with no filter.
        /// </summary>
        public void ClearObjectVariables()
        {
            _objectVariables.Clear();
        }

        /// <summary>
        /// Matching names are gathered first because removing from a dictionary while enumerating
        /// its keys throws. The predicate sees each name as it was stored.
        /// </summary>
        public void ClearStringVariables(Predicate<string> predicate)
        {
            List<string> varNames = new List<string>();
            foreach(string varName in _stringVariables.Keys)
            {
                if(predicate(varName)) varNames.Add(varName);
            }
            foreach(string varName in varNames)
            {
                _stringVariables.Remove(varName);
            }
        }

        public void ClearNumberVariables(Predicate<string> predicate)
        {
            List<string> varNames = new List<string>();
            foreach(string varName in _numberVariables.Keys)
            {
                if(predicate(varName)) varNames.Add(varName);
            }
            foreach(string varName in varNames)
            {
                _numberVariables.Remove(varName);
            }
        }

        public void ClearBooleanVariables(Predicate<string> predicate)
        {
            List<string> varNames = new List<string>();
            foreach(string varName in _booleanVariables.Keys)
            {
                if(predicate(varName)) varNames.Add(varName);
            }
            foreach(string varName in varNames)
            {
                _booleanVariables.Remove(varName);
            }
        }


    }
}
