// The host stand-in (Player) reads the world's internals (components of an object).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Player")]
