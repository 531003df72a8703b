// The namespaces that the Meta.Model files name in using directives. The files use no type of
// theirs (visitors, enumerators, helpers and the like are not part of this program), so they
// are declared here empty, to let those using directives resolve.

namespace PritaNor.Blaise.API.Meta { }
namespace PritaNor.Blaise.Meta.Checksums { }
namespace PritaNor.Blaise.Meta.CompareExpressions { }
namespace PritaNor.Blaise.Meta.Expressions { }
namespace PritaNor.Blaise.Meta.Globalization { }
namespace PritaNor.Blaise.Meta.Helper { }
namespace PritaNor.Blaise.Meta.Mml { }
namespace PritaNor.Blaise.Meta.Model.Enumerators { }
namespace PritaNor.Blaise.Meta.Model.Functions { }
namespace PritaNor.Blaise.Meta.Model.Rules { }
namespace PritaNor.Blaise.Meta.Model.Visitors { }
namespace PritaNor.Blaise.Meta.Model.Visitors.Specialized { }
namespace PritaNor.Blaise.Meta.Parsing { }
namespace PritaNor.Blaise.Meta.Validation.Validators { }
namespace PritaNor.Blaise.Runtime.Db { }
namespace PritaNor.Blaise.Runtime.Internal { }
namespace PritaNor.Blaise.Shared.Collections.Generic { }
namespace PritaNor.Blaise.Shared.Resources { }
namespace PritaNor.Blaise.Shared.Exceptions { }
namespace PritaNor.Blaise.Shared.Resources.Exceptions { }
