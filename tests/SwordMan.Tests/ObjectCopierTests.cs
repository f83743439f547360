/*
 * Checks that ObjectCopier.Clone copies nested arrays instead of sharing them, and throws
 * ArgumentException for a class without the Serializable attribute.
 */
using System.Collections.Generic;
using Xunit;

public class ObjectCopierTests
{
    private class Plain
    {
    }

    [Fact]
    public void CloneCopiesDeeplyAndRefusesUnserializableTypes()
    {
        var source = new List<int[]> { new[] { 1, 2 } };
        var copy = ObjectCopier.Clone(source);
        copy[0][0] = 9;
        Assert.Equal(1, source[0][0]);
        Assert.Throws<System.ArgumentException>(() => ObjectCopier.Clone(new Plain()));
    }
}
