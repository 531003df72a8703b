/*
 * Models a named answer category whose code is held in an OptionalCategory holder that
 * DefinedCode, Code and AsCategory all read through. The code travels as XML attributes:
 * ReadXmlAttributes and WriteXmlAttributes handle the base attributes first and then the code.
 * Validate(bool) clears the held code and optionally checks texts, which subclasses supply along
 * with their validation.
 */
using PritaNor.Blaise.API.Meta;
using PritaNor.Blaise.Meta.Checksums;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using VT = PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
	internal abstract class Category : NamedMetaObject, IBaseCategory, ICategory
	{
		internal const string XmlElementName = "Category";
		internal const string XmlCodeName = "Code";
		internal const string XmlDerivedCodeName = "DerivedCode";

		public abstract ITextCollection Texts { get;}

		internal abstract void ValidateTexts();

		public Category()
			:base()
		{
			InitChildren();
			// Created once here, and no member of this class reassigns it, so the accessors use it
			// without null checks.
			_definedCode = new OptionalCategory();
		}

		OptionalCategory _definedCode;

		internal void SetCode(int value)
		{
			_definedCode.SetCode(value);
		}

		public PritaNor.Blaise.Meta.ValueTypes.Category AsCategory
		{
			get { return _definedCode.AsCategory; }
		}

		protected internal override string XmlStartElementName
		{
			get 
			{
				return XmlElementName;
			}
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
			ReadCode(reader);
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			WriteCode(writer, settings);
		}

		protected internal void ReadCode(XmlReader reader)
		{
			string dvalue;
			// A missing Code attribute sets DefinedCode to null, marking the holder Unspecified
			// instead of keeping an earlier value; a non-integer value makes XmlConvert.ToInt32
			// throw a FormatException.
			bool b = XmlMetaConvert.GetAttributeEx(reader, XmlCodeName, out dvalue);
			if (b)
				DefinedCode = XmlConvert.ToInt32(dvalue);
			else
				DefinedCode = null;

		}

		protected internal void WriteCode(XmlWriter writer, IDocumentSettings settings)
		{
			if (DefinedCode.HasValue)
				writer.WriteAttributeString(XmlCodeName,XmlConvert.ToString(DefinedCode.Value));
			// DerivedCode is written only when asked for and only once a code has been set,
			// defined or derived.
			if (settings != null && settings.IncludeDerivedInfo && _definedCode.CodeIsSpecified)
				writer.WriteAttributeString(XmlDerivedCodeName,XmlConvert.ToString(Code));
		}

		/// <summary>
		/// Null maps to the Unspecified kind, and any integer, negative ones included, is stored as
		/// the value.
		/// </summary>
		public int? DefinedCode
		{
			get
			{
				return _definedCode.HasValue ? (int?) _definedCode.Value : null;
			}
			set
			{
				if (value.HasValue)
					_definedCode.Value = value.Value;
				else
					_definedCode.Kind = VT.OptionalIntegerKind.Unspecified;
			}
		}

		public int Code
		{
			get 
			{
				// Gives -1 while no code has been defined or derived.
				return _definedCode.CodeIsSpecified ? 
					_definedCode.Value :
					-1;
			}
			set { _definedCode.Value = value; }
		}

	#region Checksum

		/// <summary>
		/// The code is cast to uint, so a code of -2 enters the checksum as 4294967294.
		/// </summary>
		internal virtual void UpdateChecksum(Checksum checksum)
		{
			// Categories without a code add nothing to the checksum.
			if (_definedCode.CodeIsSpecified)
				checksum.Next((uint)Code);
		}

	#endregion

		#region Name
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
				// The code holder keeps the same name as the category.
				_definedCode.Name = value;
			}
		}
		#endregion

		internal virtual void Validate(bool skipTexts)
		{
			base.Validate();
			// Clears the derived code; the owning collection derives it again afterwards.
			_definedCode.ClearCode();
			if (!skipTexts)
				ValidateTexts();
		}

		/// <summary>
		/// The parameterless overload skips text validation; Validate(false) is needed to check
		/// texts as well.
		/// </summary>
		public override void Validate()
		{
			Validate(true);
		}

		/// <summary>
		/// Compares Code values, and Code yields -1 without a code, so two categories that both
		/// lack a code count as compatible.
		/// </summary>
		public bool IsCompatible(IBaseCategory other)
		{
			return 
				other!=null && other.Code == this.Code ;
		}
	}
}
