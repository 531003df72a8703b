/*
 * Holds a font file's name and raw bytes so it can be stored with a layout. It is written either
 * by XmlSerializer, through ReadFromStream and WriteToStream, or by binary serialization, through
 * the ISerializable members. The font family object set by SetFontFamily is kept in memory only
 * and takes part in neither form, nor in Clone or Equals.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.IO;

namespace PritaNor.Blaise.Layout.Types {
	[Serializable]
	public class EmbeddedFont: ISerializable {
		[XmlAttribute]
		public string FileName { get; set; } 

		[XmlElement]
		public byte[] Data { get; set; }

		private object _fontFamily;

		public EmbeddedFont() {
			this.FileName="";
			this.Data=null;
		}

		public EmbeddedFont(SerializationInfo info, StreamingContext ctxt) {
			this.FileName=(string)info.GetValue("FileName", typeof(string));
			this.Data=(byte[])info.GetValue("Data", typeof(byte[]));
		}

		/// <summary>
		/// Writes the same two entries, under the same names, that the serialization constructor
		/// reads back.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("FileName", this.FileName);
			info.AddValue("Data", this.Data);
		}

		public static EmbeddedFont ReadFromStream(Stream stream) {
			EmbeddedFont font=null;
			XmlSerializer xmls=new XmlSerializer(typeof(EmbeddedFont));
			using (System.Xml.XmlReader reader=System.Xml.XmlReader.Create(stream)) {
				font=(EmbeddedFont)xmls.Deserialize(reader);
			}
			return font;
		}

		/// <summary>
		/// The output has no XML declaration and no indentation; disposing the writer flushes it.
		/// </summary>
		public void WriteToStream(Stream stream) {
			XmlSerializer xmls=new XmlSerializer(this.GetType());
			Stream strm=stream;
			System.Xml.XmlWriterSettings settings=new System.Xml.XmlWriterSettings();
			settings.Indent=false;
			settings.OmitXmlDeclaration=true;
			using (System.Xml.XmlWriter writer=System.Xml.XmlWriter.Create(strm, settings)) {
				xmls.Serialize(writer, this);
			}
		}

		/// <summary>
		/// The byte array is cloned so the copy cannot alter the original's data; the font family
		/// is not carried over.
		/// </summary>
		public virtual EmbeddedFont Clone() {
			EmbeddedFont newfont=new EmbeddedFont();
			newfont.FileName=this.FileName;
			if (this.Data!=null) {
				newfont.Data=(byte[])this.Data.Clone();
			} else {
				newfont.Data=null;
			}
			return newfont;
		}

		/// <summary>
		/// Two fonts are equal when their file names match and their data arrays have the same
		/// length and bytes. Two null arrays count as equal; one null array does not.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj is EmbeddedFont) {
				EmbeddedFont other=(EmbeddedFont)obj;
				bool result=other.FileName==this.FileName;
				if (result) {
					if (other.Data!=null && this.Data!=null) {
						byte[] otherdata=other.Data;
						byte[] mydata=this.Data;
						result=(otherdata.Length==mydata.Length);
						if (result) {
							for (int n=0; n<otherdata.Length; n++) {
								if (otherdata[n]!=mydata[n]) {
									return false;
								}
							}
						}
					} else {
						return (other.Data==null && this.Data==null);
					}
				}
				return result;
			}
			return false;
		}

		public void SetFontFamily(object fontFamily) {
			_fontFamily=fontFamily;
		}

		public object GetFontFamily() {
			return _fontFamily;
		}
	}
}
