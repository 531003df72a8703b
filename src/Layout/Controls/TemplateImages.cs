using System;
using System.IO;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// The preview images of the default templates, embedded in this assembly as
    /// "PritaNor.Blaise.Layout.Controls.TemplateImages.{name}.png", where the name is the template
    /// target joined with the default template name, for example "MasterPageDefault".
    /// </summary>
    internal static class TemplateImages
    {
        private const string resourcePrefix = "PritaNor.Blaise.Layout.Controls.TemplateImages.";

        /// <summary>
        /// Returns the bytes of the named image, or null when no image of that name is embedded.
        /// </summary>
        public static Byte[] GetImage(string name)
        {
            using (Stream stream = typeof(TemplateImages).Assembly.GetManifestResourceStream(resourcePrefix + name + ".png"))
            {
                if (stream == null)
                {
                    return null;
                }

                var result = new Byte[stream.Length];
                stream.Read(result, 0, result.Length);
                return result;
            }
        }
    }
}
