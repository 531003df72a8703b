using System.Xml;

namespace PritaNor.Blaise.Data.DataStructure {
	public static class XmlUtil {

		// When reading a blaise xmlfile, the reading objects (fields/check/..)
		// know exactly what elements are expected.
		// This is the best practice for reading reliable and for getting robust result.
		// As some elements are not supported, we need a possibility to skip them.
		// For this we use a few static simple methods for skipping an element, a subdocument 
		// that doesn't need na action in our code... 

		/// <summary>
		/// Skip current element if startelement 
		/// </summary>
		/// <param name="reader">The reader from which the engine is reading</param>
		/// <remarks>
		/// Check if current XmlReader node isStartElement, if so<br />
		///  - remove it<br />
		///  - remove all his children, this procedure is recursive<br />
		///  - if end element read it<br />
		///  
		/// </remarks>
		/// <returns>True if current node is Startelement</returns>
		public static bool SkipElement(XmlReader reader)
		{

			bool elementFound = reader.IsStartElement();

			if (elementFound)
				SkipContent(reader);

			return elementFound;
		}


		/// <summary>
		/// Skip current element if startelement AND AS name 
		/// </summary>
		/// <param name="reader">The reader from which the engine is reading</param>
		/// <param name="name">the name it needs to be</param>
		/// <remarks>As <see cref="SkipElement"/></remarks>
		/// <returns>True if current node is Startelement with given name</returns>
		public static bool SkipElement(XmlReader reader, string name)
		{
			bool elementFound = reader.IsStartElement(name);

			if (elementFound)
				SkipContent(reader);

			return elementFound;
		}


		/// <summary>
		/// The empty flag is read before ReadStartElement, because after it the reader no longer
		/// stands on that element.
		/// </summary>
		private static void SkipContent(XmlReader reader)
		{
            bool isempty = reader.IsEmptyElement;
			reader.ReadStartElement();

			if (!isempty)
			{
				SkipElements(reader);

				// Reached only when the next node is not a start element, which must be this
				// element's end tag.
				reader.ReadEndElement();
			}
		}


		/// <summary>
		/// Skips sibling elements until a non-start node; text content between them stops the loop
		/// too.
		/// </summary>
		private static void SkipElements(XmlReader reader )
		{
            bool elementFound;

			do
			{
				elementFound = SkipElement(reader);
			} while(elementFound);
		}

	}

}
