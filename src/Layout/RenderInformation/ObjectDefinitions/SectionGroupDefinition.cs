/*
 * A group definition for a section, carrying a nesting level and a first-appearance flag. Both
 * values are written to XML only when they differ from their defaults of level 1 and true.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class SectionGroupDefinition : GroupDefinition
	{
		private int _level;
		private bool _firstAppearance;

		public SectionGroupDefinition()
		{
			this._level = 1;
			this._firstAppearance = true;
		}

		public override ObjectDefinitionKind Kind
		{
			get { return ObjectDefinitionKind.SectionGroup; }
		}

		[XmlAttribute()]
		public int Level
		{
			get
			{
				return this._level;
			}
			set
			{
				// Example: setting 0 or -2 leaves the current level unchanged, so Level never
				// drops below 1.
				if (value >= 1)
				{
					this._level = value;
				}
			}
		}
		public bool ShouldSerializeLevel()
		{
			return this.Level > 1;
		}

		[XmlAttribute()]
		public bool FirstAppearance
		{
			get
			{
				return this._firstAppearance;
			}
			set
			{
				this._firstAppearance = value;
			}
		}
		public bool ShouldSerializeFirstAppearance()
		{
			return !this.FirstAppearance;
		}
	}
}
