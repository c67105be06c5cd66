/*
 * Holds one failing and one ignored NUnit test.
 */
using NUnit.Framework;

public class Sample {
  [Test]
  public void Fails() {
    // The reported message escapes to it|'s|n|[bad|].
    Assert.Fail("it's\n[bad]");
  }

  [Test, Ignore]
  public void Skipped() {}
}
