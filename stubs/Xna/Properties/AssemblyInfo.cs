// Stand-in for XNA Framework 1.0: assembly attributes (the tests reach the stand-in's test hooks).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("XRoad.Tests")]
