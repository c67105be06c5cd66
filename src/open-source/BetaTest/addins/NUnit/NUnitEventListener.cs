/*
 * Reports NUnit test start, failure, ignore and finish events as TeamCity service messages written
 * to standard output.
 */
using System;
using NUnit.Core;

namespace JetBrains.TeamCity.NUnitCommon {
  public interface INUnitEventListener: EventListener {}

  public class NUnitEventListener: NullListener, INUnitEventListener {
    public new void TestStarted(TestName name) {
      Send("testStarted name='{0}'", name.FullName);
    }

    public new void TestFinished(TestResult result) {
      string name = result.FullName;
      if (result.IsFailure || result.IsError)
        Send("testFailed name='{0}' message='{1}' details='{2}'", name, result.Message, result.StackTrace);
      else if (!result.Executed)
        Send("testIgnored name='{0}' message='{1}'", name, result.Message);
      // testFinished follows every result, so failed and ignored tests get two messages each.
      Send("testFinished name='{0}'", name);
    }

    private static void Send(string format, params string[] values) {
      for (int i = 0; i < values.Length; i++)
        values[i] = (values[i] ?? "").Replace("|", "||").Replace("'", "|'").Replace("\n", "|n").Replace("\r", "|r").Replace("[", "|[").Replace("]", "|]");
      Console.WriteLine("##teamcity[" + format + "]", values);
    }
  }
}
