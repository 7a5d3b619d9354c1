using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Mibelix.Print.Tests")]
