/*
 * Collects the assemblies reachable by reference from a start assembly and answers each request
 * with a new instance of the first concrete type in them that fits, keeping every instance so
 * Dispose can release it.
 */
using System;
using System.Collections;
using System.Reflection;

namespace JetBrains.Container {
  public interface IContainer: IDisposable {
    Binder Binder { get; }
    object GetComponent(Type type);
  }

  public class Binder {
    public readonly ArrayList Assemblies = new ArrayList();

    public void BindAssembly(Assembly assembly) {
      // The list check ends recursion on cyclic references; GAC assemblies are skipped along with
      // their references.
      if (assembly.GlobalAssemblyCache || Assemblies.Contains(assembly))
        return;
      Assemblies.Add(assembly);
      foreach(AssemblyName name in assembly.GetReferencedAssemblies())
        BindAssembly(Assembly.Load(name));
    }

    public void BindExecutingAssemblyRecursive() {
      BindAssembly(Assembly.GetExecutingAssembly());
    }
  }

  public class JetContainer: IContainer {
    private readonly Binder myBinder = new Binder();
    private readonly ArrayList myComponents = new ArrayList();

    public Binder Binder { get { return myBinder; } }

    public object GetComponent(Type type) {
      foreach(Assembly a in myBinder.Assemblies)
        foreach(Type t in a.GetTypes())
          if (!t.IsAbstract && type.IsAssignableFrom(t))
            return myComponents[myComponents.Add(Activator.CreateInstance(t))];
      return null;
    }

    public void Dispose() {
      foreach(object component in myComponents)
        if (component is IDisposable)
          ((IDisposable) component).Dispose();
    }
  }
}
