/*
 * Wraps a value-type classification depth and stores it as one XML element. The element has a Kind
 * attribute, plus a Value attribute only when Kind is Minimum. Kind and Value get and set the
 * wrapped depth through _depth.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ClassificationDepth : PritaNor.Blaise.Meta.ValueTypes.IClassificationDepth
	{
		private PritaNor.Blaise.Meta.ValueTypes.ClassificationDepth _depth;
		private const string XmlElementName = "ClassificationDepth";
		private const string XmlValueName = "Value";
		private const string XmlKindName = "Kind";

		internal ClassificationDepth(PritaNor.Blaise.Meta.ValueTypes.ClassificationDepth depth)
		{
			_depth = depth;
		}

		internal ClassificationDepth():this(new PritaNor.Blaise.Meta.ValueTypes.ClassificationDepth()){}

			
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(XmlElementName);
			writer.WriteAttributeString(XmlKindName, PritaNor.Blaise.Meta.ValueTypes.XmlConvert.ToString(this.Kind));
			if (Kind == ClassificationDepthKind.Minimum)
				writer.WriteAttributeString(XmlValueName, System.Xml.XmlConvert.ToString(this.Value));
			writer.WriteEndElement();
		}

		/// <summary>
		/// If the reader is not on this element, nothing is consumed and the values stay as they
		/// were. Value goes through its setter, so a stored number below 1 is ignored.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			if (reader.IsStartElement(XmlElementName))
			{
				Kind = PritaNor.Blaise.Meta.ValueTypes.XmlConvert.ToClassificationDepthKind(XmlMetaConvert.GetAttribute(reader,XmlKindName));
				if (Kind == ClassificationDepthKind.Minimum)
					Value = System.Xml.XmlConvert.ToInt32(XmlMetaConvert.GetAttribute(reader,XmlValueName));
				reader.ReadStartElement();
			}
		}

		public ClassificationDepthKind Kind { 
			get { return _depth.Kind;}
			set { _depth.Kind = value;}
		}

		public int Value { 
			get { return _depth.Value;}
			[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
			set 
			{ 
				// Values below 1 are ignored without error, so the previous value stays.
				if (value>=1)
					_depth.Value = value;
			}

		}
	}
}
