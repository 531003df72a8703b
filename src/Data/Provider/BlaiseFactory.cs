/*
 * Creates the provider's ADO.NET objects, so code written against DbProviderFactory can use this
 * provider without naming its concrete types. Each Create method returns a new object with default
 * settings. The factory keeps no state of its own.
 */
namespace PritaNor.Blaise.Data.Provider {
  using System.Data.Common;
  using PritaNor.Blaise.Data.Common;

  /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory"]/*' />
  public sealed class BlaiseFactory : DbProviderFactory {
    /// <summary>
    /// Shared instance created once when the type initialises; DbProviderFactories looks for a
    /// public static field named Instance. The constructor stays public, so other instances can
    /// still be made.
    /// </summary>
    public static readonly BlaiseFactory Instance = new BlaiseFactory();
    public BlaiseFactory() : base() {}

    /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory.CreateCommand"]/*' />
    public override DbCommand CreateCommand() {
      // A new command with no connection or text; the caller sets these before running it.
      return new BlaiseCommand();
    }

    /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory.CreateCommandBuilder"]/*' />
    public override DbCommandBuilder CreateCommandBuilder() {
      return new BlaiseCommandBuilder();
    }

    /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory.CreateConnection"]/*' />
    public override DbConnection CreateConnection() {
      return new BlaiseConnection();
    }

    /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory.CreateConnectionStringBuilder"]/*' />
    public override DbConnectionStringBuilder CreateConnectionStringBuilder() {
      return new BlaiseConnectionStringBuilder();
    }
    /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory.CreateDataAdapter"]/*' />
    public override DbDataAdapter CreateDataAdapter() {
      return new BlaiseDataAdapter();
    }

     /// <include file='doc\SqlClientFactory.uex' path='docs/doc[@for="SqlClientFactory.CreateParameter"]/*' />
    public override DbParameter CreateParameter() {
      return new BlaiseParameter();
    }
  }
}
