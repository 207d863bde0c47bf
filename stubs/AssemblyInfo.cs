// Stand-in for the Unity engine: lets the host and the tests reach the stand-ins' internal controls.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]
