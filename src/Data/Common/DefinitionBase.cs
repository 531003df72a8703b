/*
 * Abstract base that gives field and key definitions one shared Name, held as a plain field that
 * callers set directly.
 */
namespace PritaNor.Blaise.Data.Common
{
    #region Using Directives
    using System.Diagnostics.CodeAnalysis;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Meta.ValueTypes;
    using Path = System.IO.Path;

    #endregion

    internal abstract class DefinitionBase
    {
        #region Fields (1) 

        internal string Name; 

        #endregion Fields 

    }
}
