/*
 * Loads and saves RemoteConfig and RemoteConfig2 objects as XML files through the shared
 * Serialization helper. Each load opens an existing file, deserializes the requested type and
 * closes the stream in finally. Each save deletes any existing file, creates a new one and
 * serializes into it. Because of the as cast, a deserialized object of another type comes back as
 * null rather than throwing.
 */
using System;
using System.IO;
using PritaNor.Blaise.Data.Common;

namespace PritaNor.Blaise.Shared.App
{
    public static class RemoteConfigFactory
    {
        public static RemoteConfig LoadFromFile(string fileName)
        {
            RemoteConfig remoteConfig = null;
            // The file is opened outside the try, so a missing file throws FileNotFoundException
            // right here, before any of the catch blocks below apply.
            FileStream filestream = new FileStream(fileName, FileMode.Open);
            try
            {
                remoteConfig = Serialization.Deserialize(typeof(RemoteConfig), filestream, Serialization.SerializationFormatEnum.Xml) as RemoteConfig;
            }
            catch (System.IO.FileNotFoundException fnf)
            {
                throw fnf;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (filestream != null)
                    filestream.Close();
            }

            return remoteConfig;
        }

        public static void SaveToFile(RemoteConfig remoteConfig, string fileName)
        {
            FileStream filestream = null;
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);

                filestream = new FileStream(fileName, FileMode.Create);
                // The finally block closes the stream whether or not serialization throws.
                Serialization.Serialize(remoteConfig, filestream, Serialization.SerializationFormatEnum.Xml);
            }
            catch(System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // filestream is still null if deleting or creating the file failed, hence the
                // check.
                if (filestream != null) filestream.Close();
            }
        }

        public static RemoteConfig2 LoadFromFile2(string fileName)
        {
            RemoteConfig2 remoteConfig2 = null;
            // Same pattern as LoadFromFile; only the requested type differs.
            FileStream filestream = new FileStream(fileName, FileMode.Open);
            try
            {
                remoteConfig2 = Serialization.Deserialize(typeof(RemoteConfig2), filestream, Serialization.SerializationFormatEnum.Xml) as RemoteConfig2;
            }
            catch (System.IO.FileNotFoundException fnf)
            {
                throw fnf;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (filestream != null)
                    filestream.Close();
            }

            return remoteConfig2;
        }

        /// <summary>
        /// Mirrors SaveToFile for the type that carries a binding.
        /// </summary>
        public static void SaveToFile2(RemoteConfig2 remoteConfig2, string fileName)
        {
            FileStream filestream = null;
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);

                filestream = new FileStream(fileName, FileMode.Create);
                Serialization.Serialize(remoteConfig2, filestream, Serialization.SerializationFormatEnum.Xml);
            }
            catch(System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (filestream != null) filestream.Close();
            }
        }
    }
}
