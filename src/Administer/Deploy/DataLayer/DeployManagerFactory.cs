namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
	using System.IO;

	/// <summary>
	/// The creator of the Deploy Managers.
	/// </summary>
	public class DeployManagerFactory : IDeployManagerFactory
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="DeployManagerFactory"/> class.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="connect">if set to <c>true</c> [connect].</param>
		public DeployManagerFactory(string filename, bool connect = true)
        {
		    // Opened read-only by default; only a definition file that does not exist yet is
		    // opened read-write so it can be created.
		    bool readWrite = false;

		    if (!File.Exists(filename))
		    {
		        var folder = Path.GetDirectoryName(filename);

		        // An empty directory part means a bare file name in the working folder, so there
		        // is nothing to create.
		        if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
		        {
		            Directory.CreateDirectory(folder);
		        }

                // If the file doesn't exists, create a new and open it in read and write.
                readWrite = true;
            }

			this.ServerParkDefinitionManager = new ServerParkDefinitionManager(filename, readWrite, connect);
		}

		/// <summary>
		/// Gets the server park definition manager.
		/// </summary>
		/// <value>
		/// The server park definition manager.
		/// </value>
		public IServerParkDefinitionManager ServerParkDefinitionManager { get; private set; }
	}
}
