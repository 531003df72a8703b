using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO
{
    /// <summary>
    /// Reads a version 4 CATI specification from a register. The register holds the settings under
    /// the names the version 5 specification gives them: a setting is a value named as its property,
    /// a part (AppointmentParameters, TimeZoneCollection, ...) is a key named as its property, and a
    /// list is a key whose sub-keys, numbered in order, are its items. Times are still in version 4
    /// units; CatiSpecification4to5Converter rescales them.
    /// </summary>
    public class SpecificationRegistryReader
    {
        private readonly IRegister _registry;

        public SpecificationRegistryReader(IRegister registry)
        {
            _registry = registry;
        }

        public ICatiSpecification ReadSpecification()
        {
            var specification = new CatiSpecification();
            _registry.CloseKey();
            ReadObject(specification);
            return specification;
        }

        /// <summary>
        /// Fills the public settings of target from the values and sub-keys of the current key. What
        /// XML leaves out of a specification ([XmlIgnore]) is not read, nor are hidden (encrypted)
        /// values.
        /// </summary>
        private void ReadObject(object target)
        {
            foreach (var property in target.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length > 0 || property.IsDefined(typeof(XmlIgnoreAttribute), true))
                {
                    continue;
                }
                if (_registry.ValueExists(property.Name))
                {
                    var value = ReadValue(property.Name, property.PropertyType);
                    if (value != null && property.CanWrite)
                    {
                        property.SetValue(target, value, null);
                    }
                }
                else if (_registry.OpenKey(property.Name, false))
                {
                    ReadKey(target, property);
                    _registry.Up();
                }
            }
        }

        private void ReadKey(object target, PropertyInfo property)
        {
            var type = property.PropertyType;
            var value = property.GetValue(target, null);
            if (type.IsArray)
            {
                var names = ItemNames(false);
                var array = Array.CreateInstance(type.GetElementType(), names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    array.SetValue(ReadValue(names[i], type.GetElementType()), i);
                }
                value = array;
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)(value = value ?? Activator.CreateInstance(type));
                list.Clear();
                foreach (var name in ItemNames(true))
                {
                    var item = Activator.CreateInstance(type.GetGenericArguments()[0]);
                    _registry.OpenKey(name, false);
                    ReadObject(item);
                    _registry.Up();
                    list.Add(item);
                }
            }
            else
            {
                value = value ?? Activator.CreateInstance(type);
                ReadObject(value);
            }
            if (property.CanWrite)
            {
                property.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// The sub-keys (or values) of the current key in item order: the register sorts names as
        /// text, so numbered names are put in number order.
        /// </summary>
        private string[] ItemNames(bool keys)
        {
            var names = new TStringList();
            if (keys)
            {
                _registry.GetKeyNames(names);
            }
            else
            {
                _registry.GetValueNames(names);
            }
            return names.Cast<object>().Select(n => n.ToString())
                .OrderBy(n => { int i; return int.TryParse(n, out i) ? i : int.MaxValue; }).ToArray();
        }

        private object ReadValue(string name, Type type)
        {
            object value;
            switch (_registry.GetDataType(name))
            {
                case TBlaiseRegisterDataType.brdBoolean: value = _registry.ReadBool(name); break;
                case TBlaiseRegisterDataType.brdInteger: value = _registry.ReadInteger(name); break;
                case TBlaiseRegisterDataType.brdString: value = _registry.ReadString(name); break;
                case TBlaiseRegisterDataType.brdDouble: value = _registry.ReadDouble(name); break;
                default: return null;
            }
            if (type.IsEnum)
            {
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
            }
            if (type == typeof(Guid))
            {
                return new Guid((string)value);
            }
            return Convert.ChangeType(value, type);
        }
    }
}
