using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("ControlRemote")]
[assembly: AssemblyDescription("Maps the buttons of a media center remote control to actions")]
[assembly: AssemblyProduct("ControlRemote")]
[assembly: AssemblyCopyright("© Jane Developer")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.8.0.0")]
[assembly: AssemblyFileVersion("1.8.0.0")]
[assembly: InternalsVisibleTo("ControlRemote.Tests")]
