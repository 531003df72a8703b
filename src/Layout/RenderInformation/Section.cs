using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A section is a group that can hold nested subsections, each of which can hold its own.
    /// </summary>
    public class Section : Group
    {
        private SectionCollection _sections;

        public Section()
        {
            _sections = new SectionCollection();
        }

        public override DataKind Kind
        {
            get { return DataKind.Section; }
        }

        public bool IsActive
        {
            get; 
            set;
        }


        /// <summary>
        /// Gets or sets whether the section can be the active section.
        /// </summary>
        public bool CanBeActive
        {
            get;
            set;
        }

        /// <summary>
        /// The subsections of this section.
        /// </summary>
        public SectionCollection Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerializeSections by naming convention, so an empty subsection
        /// list is left out of the XML.
        /// </summary>
        public bool ShouldSerializeSections()
        {
            return Sections.Count > 0;
        }
    }

    public class SectionCollection : RouteItemCollection<Section>
    {
        /// <summary>
        /// Returns the section with the specified name. Also searches in subsections.
        /// </summary>
        public override Section GetItem(string name)
        {
            Section section = base.GetItem(name);
            if(section == null)
            {
                foreach(Section subSection in this)
                {
                    // Once a match is found, the remaining iterations skip the recursive search.
                    if(section == null)
                        section = subSection.Sections.GetItem(name);
                }
            }
            return section;
        }
    }
}
