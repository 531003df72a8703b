/*
 * Holds the appearance settings and menu entries of the dial menu. Whether the menu is skipped is
 * derived from the owning specification's Dial survey treatment whenever an owner is attached.
 */
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class DialMenu
    {
        private bool _skipDialMenu;
        private CatiSpecification _parent;

        /// <summary>
        /// The appearance properties are plain auto-properties, so changing them reports nothing to
        /// the owner.
        /// </summary>
        public int BackgroundColor { get; set; }
        public int FontColor { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public int Width { get; set; }

        public bool SkipConfirmation { get; set; }
        public bool SkipDialMenu
        {
            get
            {
                // With an owner attached, the getter recomputes the value each time and overwrites
                // the stored field. It is true when there is no Dial treatment or when its
                // InstrumentId is Guid.Empty, so a value set earlier is lost. With no owner, the
                // last value set is returned.
                if (_parent != null)
                {
                    var dialTreatment =
                      _parent.SurveyTreatments.FirstOrDefault(x => x.Treatment == Enums.Treatment.Dial);
                    _skipDialMenu = dialTreatment == null || dialTreatment.InstrumentId.Equals(System.Guid.Empty);
                }
                return _skipDialMenu;
            }
            // The setter stores the value but raises no change event.
            set 
            {
                if (value != _skipDialMenu)
                {
                    _skipDialMenu = value;
                }
            }
        }

        public bool UseDescription { get; set; }

        /// <summary>
        /// This is null until a caller assigns a list, because no constructor here creates one.
        /// </summary>
        public List<DialMenuItem> MenuItems { get; set; }
        internal void SetParent(CatiSpecification parent)
        {
            _parent = parent;
        }

        private void FireChanged(string propertyName = "")
        {
            if(_parent!= null)
            {
                _parent.FireChanged(propertyName);
            }
        }
    }
}
