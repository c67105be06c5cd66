/*
 * Plugs a TeamCity event listener into NUnit: the constructors bind any given assemblies and the
 * executing assembly into a container, Install resolves INUnitEventListener from it and registers
 * it with the EventListeners extension point, and domain shutdown disposes the container.
 */
using System;
using System.Collections;
using System.Reflection;
using JetBrains.Container;
using JetBrains.TeamCity.NUnitCommon;
using JetBrains.TeamCity.Utils;
using NUnit.Core.Extensibility;

namespace JetBrains.BuildServer.NUnitAddin {
  [NUnitAddin]
  public class ListenerAddin: IAddin {
    private readonly IContainer myContainer = new JetContainer();
    
    /// <summary>
    /// Binds no extra assemblies, only the executing assembly.
    /// </summary>
    public ListenerAddin(): this(new ArrayList()) {}

    public ListenerAddin(ArrayList assemblies) {
      foreach(Assembly a in assemblies)
        myContainer.Binder.BindAssembly(a);
      // The executing assembly is bound after the caller's assemblies, whatever list was passed
      // in.
      myContainer.Binder.BindExecutingAssemblyRecursive();
    }
    
    public bool Install(IExtensionHost host) {
      Version nunitVersion = typeof (IExtensionHost).Assembly.GetName().Version;
      IExtensionPoint listeners = host.GetExtensionPoint("EventListeners");
      if (listeners == null) {
        // NUnit 2.4.6 has a bug when EventListeners are not reported properly.
        if (nunitVersion.Major == 2 && nunitVersion.Minor == 4 && nunitVersion.Build < 6) {
          Console.Error.WriteLine("TeamCity addin doesn't support NUnit < 2.4.6");
          return false;
        } else if (nunitVersion.Major == 2 && nunitVersion.Minor == 4 && nunitVersion.Build == 6) {
          // As NUnit 2.4.6 doesn't support NUnit.Core.Extensibility.EventListenerPointAttribute
          // we may access EventListeners extension point directly.
          // See bug report http://www.nunit.org/jira/browse/NUN-63
          listeners = (IExtensionPoint) host.GetType().GetField("listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host);
        } else {
          Console.Error.WriteLine("TeamCity addin: can't locate EventListeners extension point");
          return false;
        }
      }
      // The listener is resolved only after an extension point was found, so a false return above
      // leaves the container unused.
      listeners.Install(myContainer.GetComponent(typeof (INUnitEventListener)));
      // The shutdown hook is added only on a successful install, so a failed install never
      // disposes the container through it.
      ShutdownHelper.OnCurrentDomainShutdown += OnCurrentDomainShutdown;
      return true;
    }

    private void OnCurrentDomainShutdown() {
      myContainer.Dispose();
    }
  }
}
