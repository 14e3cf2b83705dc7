// Stand-ins for packages the scripts name in a using directive but take nothing from.
namespace TMPro { }
namespace ConsoliDLL { }
namespace UnityEngine.Advertisements { }
namespace Invector.vMelee { }
