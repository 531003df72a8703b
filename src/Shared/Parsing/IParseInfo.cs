using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
	/// <summary>
	/// Outcome of parsing one file, its includes and any errors.
	/// </summary>
	public interface IParseInfo
	{
        /// <summary>
        /// Gets the name of the file that was parsed.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets the files that were included while parsing.
        /// </summary>
        IEnumerable<IIncludeFileInfo> IncludedFiles { get; }

        /// <summary>
        /// Gets the parse errors.
        /// </summary>
        List<ParseError> Errors { get; }

        /// <summary>
        /// Gets a boolean indicating whether parsing succeeded or failed.
        /// </summary>
        bool Succeeded { get; }

        /// <summary>
        /// Gets the time and date that parsing ended.
        /// </summary>
        DateTime ParseEndingTime { get; }

        /// <summary>
        /// Gets the parsed entity.
        /// </summary>
        object MetaEntity { get; }
	}
}
