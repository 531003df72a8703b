/*
 * Real-valued number type that adds an optional count of decimals to NumberType. The count changes
 * the length-based bounds, is carried as an XML attribute and a checksum entry, and fixes how many
 * digits ToText prints.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;
using SM = PritaNor.Blaise.Meta.Model;
using SI = PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Internal;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class RealType : NumberType, IRealType
	{
		private const string xmlDecimals = "Decimals";
		private Nullable<int> _decimals;

		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.Real; }
		}

		public Nullable<int> Decimals
		{
			get { return _decimals; }
			internal set { _decimals = value; }
		}

		internal override void Init(SM.INumberType numbertype)
		{
			base.Init(numbertype);

            if (numbertype.Decimals.HasValue)
                _decimals = numbertype.Decimals.Value;
            else
                _decimals = null;
		}

		public override DataType DataType
		{
			get { return DataType.Real; }
		}

		/// <summary>
		/// One character is reserved for the decimal point: length 6 with 2 decimals gives 999 +
		/// 0.99 = 999.99. When no integer digit remains, the result is 0.
		/// </summary>
		private static decimal GetMaxReal(int length, int decimals)
		{
			if (GetMaxInteger(length - decimals - 1) > 0)
				return GetMaxInteger(length - decimals - 1) + GetMaxDecimals(decimals);
			else
				return 0;
		}

		/// <summary>
		/// Length 2 gives 0.9 + 0.9*0.1 = 0.99.
		/// </summary>
		private static decimal GetMaxDecimals(int length)
		{
			if (length > 0)
				return (decimal)0.9 + GetMaxDecimals(length - 1) * (decimal)0.1;
			else
				return 0;
		}


		/// <summary>
		/// Without decimals the integer rule applies; otherwise one more character goes to the
		/// sign, so length 6 with 2 decimals gives -99.99.
		/// </summary>
		internal override decimal MinValueByLength
		{
			get
			{
				if (!Decimals.HasValue || Decimals.Value == 0)
					return base.MinValueByLength;

				return - GetMaxReal(MaxLength.Value - 1, Decimals.Value);
			}
		}

		internal override decimal MaxValueByLength
		{
			get
			{
				if (!Decimals.HasValue || Decimals.Value == 0)
					return base.MaxValueByLength;

				return GetMaxReal(MaxLength.Value, Decimals.Value);
			}
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			this.Decimals = XmlUtil.ReadOptionalInt(reader, xmlDecimals);
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			XmlUtil.Write(writer, xmlDecimals, Decimals);
		}

		internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

			if (Decimals.HasValue)
				checksum.Next((uint)Decimals.Value);
		}

        /// <summary>
        /// Built fresh on each call with "." as the separator, so the text does not depend on the
        /// current culture.
        /// </summary>
        private System.Globalization.NumberFormatInfo FormatInfo
        {
            get
            {
                System.Globalization.NumberFormatInfo result = new System.Globalization.NumberFormatInfo();
                if (Decimals.HasValue)
                    result.NumberDecimalDigits = Decimals.Value;
                result.NumberDecimalSeparator = ".";
                return result;
            }
        }

        /// <summary>
        /// With decimals, the fixed-point format prints exactly that many digits (3.5 with 2
        /// decimals gives "3.50"); otherwise the general format prints only the digits the value
        /// needs.
        /// </summary>
        internal override string ToText(decimal value)
        {
            if (Decimals.HasValue)
                return value.ToString("F", FormatInfo);
            else
                return value.ToString(FormatInfo);
        }
    }
}
