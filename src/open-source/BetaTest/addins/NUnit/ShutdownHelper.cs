/*
 * Raises OnCurrentDomainShutdown when the current application domain unloads, hooked once on first
 * use of the class.
 */
using System;

namespace JetBrains.TeamCity.Utils {
  public static class ShutdownHelper {
    public static event Action OnCurrentDomainShutdown;

    static ShutdownHelper() {
      AppDomain.CurrentDomain.DomainUnload += delegate { OnCurrentDomainShutdown(); };
    }
  }
}
