// Stand-in for the notify service of the park's ADMIN server (part of the park's hosts, not of this project):
// each notification hands on to NotifyLogic, which installs, removes, activates or deactivates the
// instrument on this server. A deployed package is taken from the park's store (Deploy.DataLayer, through DeployLogic),
// as this server is the park's master.
using System.IO;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Notify.BusinessLogic;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Constants;
using File = System.IO.File;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class NotifyService : INotifyService
    {
        public void NotifyInstrumentDeployed(InstrumentMeta meta)
        {
            string packageFile = Path.GetTempFileName();
            using (InstrumentDownloadMessage package = new DeployLogic().GetInstrument(new InstrumentDownloadRequestMessage { Meta = meta }))
            {
                IO.SaveStreamToDisk(package.FileByteStream, packageFile);
            }
            try
            {
                new NotifyLogic().ExtractAndConfigureInstrument(null, meta, packageFile);
            }
            finally
            {
                File.Delete(packageFile);
            }
        }

        public void NotifyInstrumentRemoved(InstrumentMeta meta)
        {
            new NotifyLogic().RemoveFilesAndConfiguration(meta);
        }

        public void NotifyInstrumentActivated(InstrumentMeta meta)
        {
            new NotifyLogic().ActivateInstrument(meta);
        }

        public void NotifyInstrumentDeactivated(InstrumentMeta meta)
        {
            new NotifyLogic().DeactivateInstrument(meta);
        }

        public void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port)
        {
            new NotifyLogic().UpdateWebserverInSurveys(meta, newWebserver, port);
        }

        /// <summary>
        /// This machine's name, by which the park's notifications reach each machine once.
        /// </summary>
        public string GetMachineId()
        {
            return ServiceNames.LocalHost;
        }
    }
}
