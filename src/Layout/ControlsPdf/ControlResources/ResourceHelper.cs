using System.IO;
using System.Reflection;
using iTextSharp.text;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Stretch = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Stretch;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Layout.ControlsPdf.TextMarkup;
using PritaNor.Blaise.Layout.ControlsPdf.ControlResources;

namespace PritaNor.Blaise.Layout.ControlsPdf.ControlResources
{
	/// <summary>
	/// Contains helper methods for dealing with control resources.
	/// </summary>
	public class ResourceHelper
	{
		/// <summary>
		/// Retrieves an embedded assembly resource.
		/// </summary>
		/// <param name="resourceName">Name of the resource.</param>
		/// <returns>The requested resource.</returns>
		public static byte[] GetResourceBytes(string resourceName)
		{
			var type = typeof(ResourceHelper);

			// The resource name is prefixed with this class's namespace. A resource embedded under
			// a different namespace path is not found.
			var resourceStream = type.Assembly.GetManifestResourceStream(string.Format("{0}.{1}", type.Namespace, resourceName));

			var buffer = new byte[16384];

			using (var output = new MemoryStream())
			{
				int bytesRead;
				// A missing resource gives a null stream, and the method then returns an empty
				// array instead of throwing. The stream is never disposed.
				while (resourceStream != null && (bytesRead = resourceStream.Read(buffer, 0, buffer.Length)) > 0)
				{
					output.Write(buffer, 0, bytesRead);
				}

				return output.ToArray();
			}
		}
	}
}
