using System.Runtime.CompilerServices;

// ZKTeco is internal; its test reads the clock through it.
[assembly: InternalsVisibleTo("PeygirIOReader.Tests")]
