/*
 * Manages a list of categories that is read from XML, validated and numbered. Categories without a
 * defined code get an implicit code that continues from the code before them. ReadXmlElements
 * keeps creating and reading items until one read fails. Validate checks each child and then calls
 * DetermineCodes, which assigns the implicit codes and reports duplicate codes and duplicate
 * names. IndexOf(int) follows the same numbering rule to find a category by code, but assigns
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.API.Meta;
using System.Diagnostics.CodeAnalysis;

namespace PritaNor.Blaise.Meta.Model
{
	internal class CategoryCollection<T,IT> : IdentifiableMetaObjectCollection<T,IT>, ICategoryCollection<IT>
		where T : Category,IT, new()
		where IT : IBaseCategory
	{
		internal const string XmlElementName = "CategoryCollection";

		public CategoryCollection():base(){}

		protected internal override string XmlStartElementName
		{
			get { return XmlElementName;}
		}

		/// <summary>
		/// Each pass creates a fresh item, and the item whose read fails is dropped. The result is
		/// true whenever the collection holds any item, including items it held before this call.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool b = false;
			do
			{
				T item = new T();
				b = item.ReadXml(reader, true);
				if (b)
					Add(item);
			}
			while (b);
			return Count>0;
		}

		public override void Validate()
		{
			Validate(false);
		}


		internal void ValidateCategory(int index, bool skipTexts)
		{
			Category child = (Category)GetItem(index);
			if (child==null)
			{
				ValidationError ve = new ValidationError("Child is null",index,"msgNullChild", index);
				ValidationErrors.Add(ve);
			}
			else
			{
				child.Validate(skipTexts);
				CheckChildIsValid(child,child.Name, index);
			}
		}
		internal virtual void Validate(bool skipTexts)
		{
			base.Validate();
			for(int i=0;i<this.Count;i++)
				ValidateCategory(i,skipTexts);
			DetermineCodes(true);
		}

		/// <summary>
		/// Example: items with defined codes [none, 5, none, none] get the codes 1, 5, 6, 7. When
		/// checkErrors is true the loop runs only while no validation error exists. Any error
		/// already recorded by Validate therefore stops codes from being assigned at all.
		/// </summary>
		internal void DetermineCodes(bool checkErrors)
		{
			List<int> ls = new List<int>();
			int code = 0;
			for(int i=0;(!checkErrors || _validationErrors.Count==0)&& i<this.Count; i++)
			{
				if (this[i].DefinedCode.HasValue)
					code = this[i].DefinedCode.Value;
				else 
				{
					code++;
					((Category)GetItem(i)).SetCode(code);
				}
				if (checkErrors)
				{
					if (ls.Contains(code))
					{
						ValidationError ve = new ValidationError("Answer code already present.",i,"msgDuplicateAnswerCode");
						ValidationErrors.Add(ve);
					}
					else
					{
						// A name counts as a duplicate when IndexOf(name) finds an earlier item
						// with it. Only codes from items that pass both checks go into ls.
						if (this.IndexOf(this[i].Name)!=i)
						{
							ValidationError ve = new ValidationError("Identifier already used.",i,"msgDuplicateIdentifier");
							ValidationErrors.Add(ve);
						}
						else ls.Add(code);
					}
				}
			}
		}

		public IT Add(string name)
		{
			IT o = new T();
			o.Name = name;
			this.Add(o);
			return o;
		}

		/// <summary>
		/// Reads codes by the same rule DetermineCodes uses, without writing them back. Returns -1
		/// when no item has the code.
		/// </summary>
		public int IndexOf(int code)
		{
			int current = 0;
			int result = -1;
			for (int i = 0 ; result<0 && i<this.Count; i++)
			{
				if (this[i].DefinedCode.HasValue)
					current = this[i].DefinedCode.Value;
				else current++;
				if (code == current)
					result = i;
			}
			return result;
		}
	
		public IBaseCategory GetCategory(int index)
		{
			return (IBaseCategory)this[index];
		}
	}
}
