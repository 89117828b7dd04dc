// Stand-in for the logging service of the program that loads this library; only what the
// library calls. A warning is one line on standard error.
using System;

namespace Maps.LoggingService
{
  public static class Log
  {
    /// <summary>
    /// Writes the source type's name and the message as one warning line to standard error.
    /// </summary>
    public static void Warning(Type source, String message)
    {
      Console.Error.WriteLine("WARNING " + source.Name + ": " + message);
    }
  }
}
