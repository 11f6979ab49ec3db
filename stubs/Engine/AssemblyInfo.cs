// The host stand-in (Player) and the tests read the world's internals (components of an object).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Player")]
[assembly: InternalsVisibleTo("Game.Tests")]
