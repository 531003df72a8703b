using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Meta.Model")]
[assembly: AssemblyDescription("Blaise meta model library")]

[assembly: Guid("2809af01-e954-476b-8c85-cb0ddb55a3bf")]
[assembly: InternalsVisibleTo("CSMETA32_Tests")]
[assembly: InternalsVisibleTo("CSMETA32_cs_Tests")]
