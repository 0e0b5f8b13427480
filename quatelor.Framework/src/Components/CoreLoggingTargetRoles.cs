/*
 * Four string constants naming logging target roles: trace, console, file and database.
 */
using System;

namespace quatelor.Framework.Components
{
  public static class CoreLoggingTargetRoles
  {
    public const string Trace = "TRACE";

    public const string Console = "CONSOLE";

    public const string File = "FILE";

    public const string Database = "DATABASE";
  }
}
