/*
 * Turns a text markup element into a phrase whose fonts are picked by the given FontSelector and
 * appends it to the phrase being built. FontSelector assigns each run of characters a font from
 * its list that contains them.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;


namespace PritaNor.Blaise.Layout.ControlsPdf.TextMarkup
{
    public class PdfTextElement : PdfBaseElement<ITextElement>
    {
        public FontSelector FontSelector { get; private set; }

        public PdfTextElement(ITextElement element, FontSelector fontSelector, PdfCreator creator) : base(element, creator) 
        {
            this.FontSelector = fontSelector;
        }

        public override void AppendElement(Phrase currentPhrase)
        {
            var phrase = this.FontSelector.Process(this.Element.Text);
            currentPhrase.Add(phrase);
        }
    }
}
