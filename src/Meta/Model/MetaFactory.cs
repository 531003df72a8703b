/*
 * Builds the objects of the meta model and reads them from XML. Entities come from a file, a
 * string or a gzip stream, and all three routes end in the XmlReader overload of ReadMetaEntity.
 * That overload probes for a data model element, then a library element. The Read helpers for
 * types, statements, definitions and aliens share one pattern: confirm the start element, read the
 * structure or kind value from it, create the matching concrete class through the switch factory,
 * and let that object read its own content. Each switch factory returns null for any value it does
 * not list.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;

using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ModelInfo;

namespace PritaNor.Blaise.Meta.Model
{
/// <summary>
/// Holds no fields, so calls share no state; each call builds new objects or returns null.
/// </summary>
public static class MetaFactory
{
	#region create and read entities

	/// <summary>
	/// ReadMetaEntity creates entities through this method and CreateLibrary, so the concrete
	/// entity classes are named only here.
	/// </summary>
	public static IDataModel CreateDataModel()
	{
		return new DataModel();
	}

	public static ILibrary CreateLibrary()
	{
		return new Library();
	}

	/// <summary>
	/// Tries the data model element first, then library; returns null when the reader is at
	/// neither.
	/// </summary>
	public static IMetaEntity ReadMetaEntity(XmlReader reader)
	{
		// The library probe runs only when the data model probe returns false, so a reader is
		// never tested for both.
		if( DataModel.ReadStartElement(reader, true) )
		{
			IDataModel dataModel = CreateDataModel();
			// The new model fills itself from the reader after the probe has checked the element.
			dataModel.ReadXml(reader);
			return dataModel;
		}
		else if( Library.ReadStartElement(reader, true) )
		{
			ILibrary library = CreateLibrary();
			library.ReadXml(reader);
			return library;
		}
		// The file and string overloads return this null unchanged to their callers.
		return null;
	}

	/// <summary>
	/// Throws ArgumentNullException for a blank name, IOException for a missing file, and
	/// ArgumentException for a bad prepared file. It returns null when the XML root is neither
	/// entity.
	/// </summary>
	public static IMetaEntity ReadMetaEntity(string fileName)
	{
		// Empty or whitespace names are reported as a null argument.
		if( string.IsNullOrWhiteSpace(fileName) )
		{
			throw new ArgumentNullException("fileName");
		}

		// Checking existence first turns a missing file into an IOException that carries the file
		// name.
		if( !File.Exists(fileName) )
		{
			throw new IOException(string.Format("File {0} not found", fileName));
		}

		IMetaEntity metaEntity;

		// Prepared meta files carry the entity as gzip compressed XML inside entity info; other
		// files are read as plain XML.
		if( SystemContext.IsPreparedMetaExtension(Path.GetExtension(fileName)) )
		{
			ManagerFactory managerFactory = new ManagerFactory(fileName, true);
			// The entity info is read through the manager built on the same file; the meta XML
			// bytes it holds are decompressed below.
			IEntityInfo entityInfo = managerFactory.EntityInfoManager.ReadEntityInfo();
			if( entityInfo == null || entityInfo.MetaXml == null )
			{
				throw new ArgumentException("Invalid prepared meta file " + fileName);
			}

            // Accepted prepared versions are 6 through 20 inclusive.
            if (entityInfo.Version > EntityInfo.CurrentVersion || entityInfo.Version < 6)
			{
				throw new ArgumentException(String.Format("Prepared meta file {0} has incorrect version", fileName));
			}

			// Wrapping the bytes lets them go through the same gzip path as any other compressed
			// stream; disposing a MemoryStream twice is allowed.
			using( MemoryStream memoryStream = new MemoryStream(entityInfo.MetaXml) )
			{
				metaEntity = ReadMetaEntityFromCompressedStream(memoryStream);
			}
		}
		else
		{
			// Plain meta files are parsed straight from the path.
			using( XmlTextReader reader = new XmlTextReader(fileName) )
			{
				// A null resolver stops the reader from fetching external entities or DTDs.
				reader.XmlResolver = null;
				metaEntity = ReadMetaEntity(reader);
			}
		}
		// Only data models get the directory and file name; libraries keep empty values.
		if( metaEntity != null && metaEntity.EntityStructure == MetaEntityStructure.DataModel )
		{
			// GetFullPath runs first so a relative name still gives an absolute directory. For
			// example, models/a.xml with working directory /work gives /work/models and a.xml.
			metaEntity.FilePath = Path.GetDirectoryName(Path.GetFullPath(fileName));
			metaEntity.LocalFileName = Path.GetFileName(fileName);
		}
		return metaEntity;
	}

	/// <summary>
	/// Unlike the file overload, a null, empty or whitespace string gives null rather than an
	/// exception.
	/// </summary>
	public static IMetaEntity ReadMetaEntityFromString(string xml)
	{
		if( !string.IsNullOrWhiteSpace(xml) )
		{
			using( StringReader stringReader = new StringReader(xml) )
			using( XmlTextReader reader = new XmlTextReader(stringReader) )
			{
				reader.XmlResolver = null;
				// Returning inside the using blocks disposes both readers only after the entity
				// has been read.
				return ReadMetaEntity(reader);
			}
		}

		return null;
	}

	/// <summary>
	/// The stream must hold gzip data; a null stream gives null.
	/// </summary>
	public static IMetaEntity ReadMetaEntityFromCompressedStream(Stream sourceStream)
	{
		if( sourceStream != null )
		{
			// Disposing the gzip stream also closes the source stream passed in.
			using( GZipStream gZipStream = new GZipStream(sourceStream, CompressionMode.Decompress) )
			using( XmlTextReader reader = new XmlTextReader(gZipStream) )
			{
				reader.XmlResolver = null;
				return ReadMetaEntity(reader);
			}
		}

		return null;
	}

	#endregion

	#region create and read types
	/// <summary>
	/// The typed helpers below cast this result directly, so each of them depends on its structure
	/// being listed here.
	/// </summary>
	public static IBlaiseType CreateBlaiseType(TypeStructure typeStructure)
	{
		switch( typeStructure )
		{
			case TypeStructure.Array:
				return new ArrayType();
			case TypeStructure.Boolean:
				return new BooleanType();
			case TypeStructure.Classification:
				return new ClassificationType();
			case TypeStructure.Date:
				return new DateType();
			case TypeStructure.DeltaDate:
				return new DeltaDateType();
			case TypeStructure.DeltaTime:
				return new DeltaTimeType();
			case TypeStructure.Enumeration:
				return new EnumerationType();
			case TypeStructure.Name:
				return new NameType();
			case TypeStructure.Number:
				return new NumberType();
			case TypeStructure.Set:
				return new SetType();
			case TypeStructure.String:
				return new StringType();
			case TypeStructure.Time:
				return new TimeType();
			case TypeStructure.Void:
				return new VoidType();
			default:
				return null;
		}
	}

	/// <summary>
	/// An integer is a number type with zero decimals.
	/// </summary>
	public static INumberType CreateIntegerType()
	{
		// Only this step separates an integer from a real; CreateRealType skips it.
		INumberType integerType = (INumberType)CreateBlaiseType(TypeStructure.Number);
		integerType.Decimals = 0;
		return integerType;
	}

	/// <summary>
	/// Real type keeps the number type default decimals.
	/// </summary>
	public static INumberType CreateRealType()
	{
		return (INumberType)CreateBlaiseType(TypeStructure.Number);
	}

	/// <summary>
	/// The int bounds widen to decimal, so CreateRangeType(1, 5) gives an integer type with one
	/// range 1 to 5.
	/// </summary>
	public static INumberType CreateRangeType(int minValue, int maxValue)
	{
		INumberType intType = CreateIntegerType();
		AddRange(intType, minValue, maxValue);
		return intType;
	}

	/// <summary>
	/// Uses a real type, so fractional bounds such as 0.5 to 9.5 keep their decimals.
	/// </summary>
	public static INumberType CreateRangeType(decimal minValue, decimal maxValue)
	{
		INumberType realtype = CreateRealType();
		AddRange(realtype, minValue, maxValue);
		return realtype;
	}

	private static void AddRange(INumberType n, decimal minValue, decimal maxValue)
	{
		// Add creates a new range on the type and returns it, so each call appends one more range
		// and never replaces an earlier one.
		INumberRange rng = n.Ranges.Add();
		rng.MinValue.Value = minValue;
		rng.MaxValue.Value = maxValue;
	}

	/// <summary>
	/// The index type is an integer range, so CreateArrayType(1, 10, t) has indexes 1 to 10.
	/// </summary>
	public static IArrayType CreateArrayType(int minIndex, int maxIndex, IBlaiseType memberType)
	{
		IArrayType arrayType = (IArrayType)CreateBlaiseType(TypeStructure.Array);
		// A new index type is built on each call, while the member type is stored as the same
		// object that was passed in.
		arrayType.IndexType = CreateRangeType(minIndex, maxIndex);
		arrayType.MemberType = memberType;
		return arrayType;
	}

	public static ISetType CreateSetType()
	{
		// The member type stays unset; the overload below assigns it afterwards.
		return (ISetType)CreateBlaiseType(TypeStructure.Set);
	}

	public static ISetType CreateSetType(IBlaiseType memberType)
	{
		ISetType setType = CreateSetType();
		setType.MemberType = memberType;
		return setType;
	}

	/// <summary>
	/// The default maximum length is 255.
	/// </summary>
	public static IStringType CreateStringType()
	{
		return CreateStringType(255);
	}

	public static IStringType CreateStringType(int maxLength)
	{
		IStringType stringType = (IStringType)CreateBlaiseType(TypeStructure.String);
		// No bound check is made here, so any int, including zero or a negative value, is stored.
		stringType.MaxLength = maxLength;
		return stringType;
	}

	/// <summary>
	/// An open type is a string type with no maximum length set.
	/// </summary>
	public static IStringType CreateOpenType()
	{
		return (IStringType)CreateBlaiseType(TypeStructure.String);
	}

	public static INameType CreateNameType(string name)
	{
		INameType nameType = (INameType)CreateBlaiseType(TypeStructure.Name);
		// The name is stored as given; no definition lookup happens here.
		nameType.Name = name;
		return nameType;
	}


	public static IClassificationType CreateClassificationType()
	{
		return (IClassificationType)CreateBlaiseType(TypeStructure.Classification);
	}

	public static IEnumerationType CreateEnumerationType()
	{
		return (IEnumerationType)CreateBlaiseType(TypeStructure.Enumeration);
	}

	public static ICategory CreateCategory()
	{
		// Categories are always built as EnumCategory.
		return new EnumCategory();
	}

	public static IClassificationItem CreateClassificationItem()
	{
		return new ClassificationItem();
	}

	#endregion

	#region read
	/// <summary>
	/// An unknown type structure makes the cast give null and reading the content then throws.
	/// </summary>
	public static IBlaiseType ReadBlaiseType(XmlReader reader, bool isOptional)
	{
		if (BlaiseType.ReadStartElement(reader, isOptional))
		{
			// Reads the type structure from the current element before the content, so the
			// concrete type is known before any of its own data is parsed.
			BlaiseType blaiseType = CreateBlaiseType(BlaiseType.ReadXmlTypeStructure(reader)) as BlaiseType;
			blaiseType.ReadXmlContent(reader);
			return blaiseType;
		}
		return null;
	}

	/// <summary>
	/// Same mapping pattern as CreateBlaiseType: an unlisted statement structure gives null.
	/// </summary>
	public static IStatement CreateStatement(StatementStructure structure)
	{
		switch (structure)
		{
			case StatementStructure.Assignment:
				return new AssignmentStatement();
			case StatementStructure.Check:
				return new CheckStatement();
			case StatementStructure.ForLoop:
				return new ForLoopStatement();
			case StatementStructure.IfThenElse:
				return new IfThenElseStatement();
			case StatementStructure.Piping:
				return new PipingStatement();
			case StatementStructure.Route:
				return new RouteStatement();
			case StatementStructure.ProcedureCall:
				return new ProcedureCallStatement();
			default:
				return null;
		}
	}

	internal static Statement ReadStatement(XmlReader reader, bool isOptional)
	{
		if (Statement.ReadStartElement(reader,  isOptional))
		{
			// For an unlisted structure the as cast yields null, and the ReadXmlContent call then
			// throws a NullReferenceException.
			Statement statement = CreateStatement(Statement.ReadXmlStructure(reader)) as Statement;
			statement.ReadXmlContent(reader);
			return statement;
		}
		return null;
	}

	public static IStatementCollection CreateStatements()
	{
		return new StatementCollection();
	}

	/// <summary>
	/// Takes no optional flag; when the start element check fails it returns null.
	/// </summary>
	internal static StatementCollection ReadStatements(XmlReader reader)
	{
		if (StatementCollection.ReadStartElement(reader))
		{
			// The cast back to the concrete collection gives access to the internal ReadXmlContent
			// method.
			StatementCollection statements = CreateStatements() as StatementCollection;
			statements.ReadXmlContent(reader);
			return statements;
		}
		return null;
	}

	/// <summary>
	/// Ten definition structures are listed; any other value gives null.
	/// </summary>
	public static IMetaDefinition CreateMetaDefinition(DefinitionStructure definitionStructure)
	{
		switch( definitionStructure )
		{
			case DefinitionStructure.Block:
				return new BlockDefinition();
			case DefinitionStructure.Check:
				return new CheckDefinition();
			case DefinitionStructure.Field:
				return new FieldDefinition();
			case DefinitionStructure.Local:
				return new LocalDefinition();
			case DefinitionStructure.Parameter:
				return new ParameterDefinition();
			case DefinitionStructure.Type:
				return new TypeDefinition();
			case DefinitionStructure.External:
				return new ExternalDefinition();
			case DefinitionStructure.Procedure:
				return new ProcedureDefinition();
			case DefinitionStructure.Group:
				return new GroupDefinition();
			case DefinitionStructure.Constant:
				return new ConstantDefinition();
			default:
				return null;
		}
	}

	/// <summary>
	/// A definition structure this factory does not create gives null and the content read then
	/// throws.
	/// </summary>
	internal static MetaDefinition ReadMetaDefinition(XmlReader reader, bool isOptional)
	{
		if( !MetaDefinition.ReadStartElement(reader, isOptional) )
		{
			return null;
		}

		MetaDefinition metaDefinition = CreateMetaDefinition(MetaDefinition.ReadXmlDefinitionStructure(reader)) as MetaDefinition;
		metaDefinition.ReadXmlContent(reader);
		return metaDefinition;
	}


	#endregion

	/// <summary>
	/// Only COM, Manipula and WcfService kinds are built; any other kind gives null, and ReadAlien
	/// then fails on the null.
	/// </summary>
	public static IAlien CreateAlien(AlienKind kind)
	{
		switch (kind)
		{
			case AlienKind.COM:
				return new ComAlien();
			case AlienKind.Manipula:
				return new ManipulaAlien();
			case AlienKind.WcfService:
				return new WcfServiceAlien();
			default:
				return null;
		}
	}

	internal static Alien ReadAlien(XmlReader reader, bool isOptional)
	{
		if( Alien.ReadStartElement(reader, isOptional) )
		{
			// Same pattern as the other readers: an unlisted kind makes alien null, and the next
			// call throws.
			Alien alien = CreateAlien(Alien.ReadXmlAlienKind(reader)) as Alien;
			alien.ReadXmlContent(reader);
			return alien;
		}
		return null;
	}

	public static ITextCollection CreateTextCollection()
	{
		return new TextCollection();
	}

	public static IDocumentSettings CreateDocumentSettings()
	{
		return new DocumentSettings();
	}

	/// <summary>
	/// Picks the reference class by entity structure; any value other than DataModel or Library
	/// gives null.
	/// </summary>
	public static IFileReference CreateMetaFileReference(MetaEntityStructure entityStructure)
	{
		switch (entityStructure)
		{
			case MetaEntityStructure.DataModel:
				return new DataModelReference();
			case MetaEntityStructure.Library:
				return new LibraryReference();
			default:
				return null;
		}
	}

	public static ISpecialAnswerSettingCollection CreateSpecialAnswerSettingCollection()
	{
		return new SpecialAnswerSettingCollection();
	}


	public static ILanguageCollection CreateLanguageCollection()
	{
		return new LanguageCollection();
	}

	public static ILanguage CreateLanguage()
	{
		return new Language();
	}
}
}
