/*
 * Builds runtime prepared datamodels and libraries from design-time models, and reads them back
 * from XML, strings, gzip-compressed streams or prepared meta files. The Convert overloads
 * validate the model if needed and reject it if validation errors remain. They create a
 * MultiModePreparedDatamodel when the model defines modes and a PreparedDatamodel otherwise, set
 * the entity provider, then call Init. The Read methods look ahead in the XML to choose the
 * concrete class before calling its ReadXml. RenewIntrumentID reads a file opened for writing,
 * gives it a new instrument id and writes the model info back inside a BeginWrite/CommitWrite
 * transaction.
 */
#region using

using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Statements;
using System.IO.Compression;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime.Expressions;

#endregion 

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Creates a prepared datamodel from an original datamodel
    /// </summary>
    public class PreparedDatamodelCreator 
    {
        /// <summary>
        /// Raised only while ConvertWithWarning is running, because that is the only method that
        /// sets the prepared datamodel's Creator to this instance.
        /// </summary>
        public event EventHandler<WarningEventArgs> Warning;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        internal void IssueWarning(WarningEventArgs args)
        {
            if (Warning != null)
            {
                Warning(this,args);
            }
        }

        /// <summary>
        /// Converts without a meta entity provider.
        /// </summary>
        public static IPreparedDatamodel Convert(IDataModel datamodel)
        {
            return Convert(datamodel, null);
        }

        public static IPreparedDatamodel Convert(IDataModel datamodel, IMetaEntityProvider provider)
        {
            if (datamodel == null) 
            {
                throw new ArgumentNullException("datamodel");
            }
            // Validation runs only once per model; a model that was already validated keeps its
            // existing error list.
            if (!datamodel.IsValidated)
            {
                datamodel.Validate();
            }
            if (datamodel.ValidationErrors.Count > 0)
            {
                throw new ArgumentException("Datamodel is not valid");
            }
            BasePreparedDatamodel preparedDatamodel = null;
            // Any mode at all, even a single one, selects the multi-mode implementation.
            if (datamodel.Modes.Count > 0)
            {
                preparedDatamodel = new MultiModePreparedDatamodel();
            }
            else
            {
                preparedDatamodel = new PreparedDatamodel();
            }
            
            preparedDatamodel.MetaEntityProvider = provider;
            preparedDatamodel.Init(datamodel);
            return preparedDatamodel;
        }

        /// <summary>
        /// Also passes data entry settings and an instrument id to Init; otherwise behaves like the
        /// two-argument overload.
        /// </summary>
        public static IPreparedDatamodel Convert(IDataModel datamodel, IMetaEntityProvider provider, Instrument.Settings.DataEntrySettingsCollection settings, string instrumentId)
        {
            CheckDatamodel(datamodel);
            BasePreparedDatamodel preparedDatamodel = null;
            if (datamodel.Modes.Count > 0)
            {
                preparedDatamodel = new MultiModePreparedDatamodel();
            }
            else
            {
                preparedDatamodel = new PreparedDatamodel();
            }

            preparedDatamodel.MetaEntityProvider = provider;
            preparedDatamodel.Init(datamodel, settings, instrumentId);
            return preparedDatamodel;

        }

        /// <summary>
        /// Only well-defined expressions are accepted, and a null datamodel is rejected too. The
        /// datamodel is passed both as BasePreparedDatamodel and as IObjectScope, and the explicit
        /// IObjectScope cast throws for an implementation that lacks that interface.
        /// </summary>
        public static Expressions.IExpression Convert(Model.IExpression expression, IPreparedDatamodel datamodel)
        {
            if (expression != null && expression.IsWellDefined && datamodel != null)
            {
                return Expressions.Expression.Convert(expression, datamodel as BasePreparedDatamodel, (IObjectScope)datamodel).GetExpression(datamodel);
            }
            else
            {
                throw new ArgumentException("Invalid expression or datamodel");
            }
        }

        private static void CheckDatamodel(IDataModel datamodel)
        {
            if (datamodel == null)
            {
                throw new ArgumentNullException("datamodel");
            }
            if (!datamodel.IsValidated)
            {
                datamodel.Validate();
            }
            if (datamodel.ValidationErrors.Count > 0)
            {
                throw new ArgumentException("Datamodel is not valid");
            }
        }

        /// <summary>
        /// Instance counterpart of the four-argument Convert. Creator is set to this only for the
        /// duration of Init, so warnings from Init reach this instance's Warning event.
        /// </summary>
        public IPreparedDatamodel ConvertWithWarning(IDataModel datamodel, IMetaEntityProvider provider, Instrument.Settings.DataEntrySettingsCollection settings, string instrumentId)
        {
            CheckDatamodel(datamodel);
            BasePreparedDatamodel preparedDatamodel = null;
            if (datamodel.Modes.Count > 0)
            {
                preparedDatamodel = new MultiModePreparedDatamodel();
            }
            else
            {
                preparedDatamodel = new PreparedDatamodel();
            }

            preparedDatamodel.MetaEntityProvider = provider;
            preparedDatamodel.Creator = this;
            preparedDatamodel.Init(datamodel, settings, instrumentId);
            preparedDatamodel.Creator = null;
            return preparedDatamodel;

        }

        public static IPreparedDatamodel ReadDatamodel(XmlReader reader)
        {
            BasePreparedDatamodel prDatamodel = null;
            // The lookahead decides which concrete type parses the XML, because each type reads
            // only its own format.
            if (MultiModePreparedDatamodel.MultiModePreparedDatamodelAhead(reader))
            {
                prDatamodel = new MultiModePreparedDatamodel();
            }
            else
            {
                prDatamodel = new PreparedDatamodel();
            }

            prDatamodel.ReadXml(reader);

            return prDatamodel;
        }

		/// <summary>
		/// Returns null for any entity structure other than a datamodel or a library.
		/// </summary>
		public static IPreparedMetaEntity Convert(IMetaEntity entity)
		{
			if (entity == null) 
			{
				throw new ArgumentNullException("entity");
			}
		
			switch (entity.EntityStructure)
			{
				case MetaEntityStructure.DataModel:
					return Convert(entity as IDataModel);
				
				case MetaEntityStructure.Library:
					return Convert(entity as ILibrary);

				default:
					return null;
			}
		}

		public static IPreparedLibrary Convert(ILibrary library)
		{
			if (library == null) 
			{
				throw new ArgumentNullException("library");
			}
			if (!library.IsValidated)
			{
				library.Validate();
			}
			if (library.ValidationErrors.Count > 0)
			{
				throw new ArgumentException("Datamodel is not valid");
			}
			PreparedLibrary prLibrary = new PreparedLibrary();
			prLibrary.Init(library);
			return prLibrary;
		}

		public static IPreparedLibrary ReadLibrary(XmlReader reader)
		{
			PreparedLibrary prLibrary = new PreparedLibrary();
			prLibrary.ReadXml(reader);
			return prLibrary;
		}

		public static IPreparedMetaEntity ReadMetaEntity(XmlReader reader)
		{
			// Both datamodel formats are checked before the library format. A reader positioned on
			// none of the three known elements yields null.
			if (BasePreparedDatamodel.PreparedDatamodelAhead(reader) || 
                MultiModePreparedDatamodel.MultiModePreparedDatamodelAhead(reader))
			{
				return ReadDatamodel(reader);
			}
			
			if (PreparedLibrary.PreparedLibraryAhead(reader))
			{
				return ReadLibrary(reader);
			}
			
			return null;
		}

		public static IPreparedMetaEntity ReadMetaEntityFromString(string xml)
		{
			// A null or empty string yields null instead of an exception.
			if (!string.IsNullOrEmpty(xml))
			{
				using (StringReader stringReader = new StringReader(xml))
				{
                    XmlTextReader reader = new XmlTextReader(stringReader);
                    // Clearing XmlResolver keeps the reader from fetching external DTDs or
                    // entities referenced in the text.
                    reader.XmlResolver = null;
					try
					{
						return ReadMetaEntity(reader);
					}
					finally
					{
						stringReader.Close();
					}
				}
			}
			return null;
		}

		public static IPreparedMetaEntity ReadMetaEntityFromCompressedStream(Stream sourceStream)
		{
			if (sourceStream != null)
			{
				// Because GZipStream is created without leaveOpen, disposing it also closes the
				// caller's sourceStream.
				using (GZipStream compressedStream = new GZipStream(sourceStream, CompressionMode.Decompress))
				{
                    using (XmlTextReader reader = new XmlTextReader(compressedStream))
                    {
                        reader.XmlResolver = null;
                        return ReadMetaEntity(reader);
                    }
				}
			}
			return null;
		}

		public static IPreparedMetaEntity ReadMetaEntity(string fileName)
		{
			IEntityInfo entityInfo;
			return ReadMetaEntity(fileName, out entityInfo);
		}

		public static IPreparedMetaEntity ReadMetaEntity(string fileName, out IEntityInfo entityInfo)
		{
			ManagerFactory managerFactory;
			return ReadMetaEntity(fileName, out entityInfo, out managerFactory);
		}

        /// <summary>
        /// readOnly decides how ManagerFactory opens the file. Callers that will write back, such
        /// as RenewIntrumentID, pass false and also get the factory out.
        /// </summary>
        internal static IPreparedMetaEntity ReadMetaEntity(string fileName, out IEntityInfo entityInfo, out ManagerFactory managerFactory, bool readOnly = true)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("fileName");
			}
			if (!File.Exists(fileName))
			{
				throw new IOException(string.Format("File {0} not found", fileName));
			}
			managerFactory = new ManagerFactory(fileName, readOnly);
			entityInfo = managerFactory.EntityInfoManager.ReadEntityInfo();
			// The file must contain an entity info record with prepared meta XML; otherwise it is
			// not treated as a prepared meta file.
			if (entityInfo == null || entityInfo.PreparedMetaXml == null)
			{
				throw new ArgumentException("Invalid prepared meta file " + fileName);
			}
            // Only versions 6 through 20 inclusive are accepted; for example, 5 and 21 are both
            // rejected.
            if (entityInfo.Version > 20 || entityInfo.Version < 6)
			{
				throw new ArgumentException(string.Format("Prepared meta file {0} has incorrect version", fileName));
			}
			// PreparedMetaXml holds the gzip-compressed XML, so it is decompressed through
			// ReadMetaEntityFromCompressedStream.
			using(var stream = new MemoryStream(entityInfo.PreparedMetaXml))
			{
				return ReadMetaEntityFromCompressedStream(stream);
			}
		}

		public static Guid RenewIntrumentID(string fileName)
		{
			ManagerFactory managerFactory;
			IEntityInfo entityInfo;

            // The cast gives null for libraries, so only datamodels get a new id.
            BasePreparedDatamodel data = ReadMetaEntity(fileName, out entityInfo, out managerFactory, false) as BasePreparedDatamodel;
            if (data != null)
            {
                Guid newInstrumentId = Guid.NewGuid();
                data.InstrumentId = newInstrumentId.ToString();
                EntityInfo e = entityInfo as EntityInfo;
                using (var stream = new MemoryStream())
                {
                    // The datamodel is serialized again with the new InstrumentId, and the
                    // compressed bytes replace the stored prepared meta XML.
                    data.WriteCompressedToStream(stream);
                    // ToArray copies only the bytes actually written, not the whole internal
                    // buffer.
                    e.PreparedMetaXml = stream.ToArray();
                }

                // The write is transactional: if WriteModelInfo or CommitWrite throws,
                // RollBackWrite runs before the exception is rethrown.
                managerFactory.BeginWrite();
                try
                {
                    managerFactory.ModelInfoManager.WriteModelInfo(e as IModelInfo);
                    managerFactory.CommitWrite();
                    return newInstrumentId;
                }
                catch (Exception ex)
                {
                    managerFactory.RollBackWrite();
                    throw ex;
                }
            }
            else
            {
                // Guid.Empty tells the caller that the file held no datamodel and that nothing was
                // written.
                return Guid.Empty;
            }
		}

	}


	
}
