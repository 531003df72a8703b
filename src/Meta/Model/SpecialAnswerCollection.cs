/*
 * Keyed collection of user-defined special answers. Add and Insert verify the name before an
 * answer is built and placed, while reading rebuilds the collection from consecutive SpecialAnswer
 * elements.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for SpecialAnswerCollection.
	/// </summary>
	internal class SpecialAnswerCollection : IdentifiableMetaObjectCollection<SpecialAnswer,ISpecialAnswer>, ISpecialAnswerCollection
  {

		#region Overrides

		protected internal override string XmlStartElementName
		{
			get	{ return "SpecialAnswerCollection";	}
		}

		#endregion

		#region XML Reading

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			Clear();

			while (SpecialAnswer.ReadStartElement(reader))
			{
				SpecialAnswer item = new SpecialAnswer();
				item.ReadXmlContent(reader);

				Add(item);
			}

			return Count > 0;
		}


		#endregion

		#region Add
		public ISpecialAnswer Add(string name)
		{
			VerifyKey(name);
            SpecialAnswer result = new SpecialAnswer()
            {
                Name = name
            };
			Add(result);
			return result;
		}
		#endregion

		#region Insert

		public ISpecialAnswer Insert(int index, string name)
		{
			VerifyKey(name);
            SpecialAnswer result = new SpecialAnswer()
            {
                Name = name
            };
			Insert(index, result);
			return result;
		}

		#endregion

		#region ISpecialAnswerCollection Members

		/// <summary>
		/// A name counts when it is defined in this collection or when SystemContext treats it as a
		/// standard special answer, so a standard name is valid even though it is not listed here.
		/// </summary>
		public bool IsValidSpecialAnswer(string name)
		{
			return IndexOf(name) >=0 || SystemContext.IsStandardSpecialAnswerName(name);
		}

		#endregion
	}
}
