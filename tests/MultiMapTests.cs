using System.Linq;
using Xunit;

public class MultiMapTests
{
    [Fact]
    public void MultiMap_keeps_duplicate_values_and_counts_them()
    {
        var map = new MultiMap();
        map.Add2("color", "red");
        map.Add2("color", "red");
        map.Add2("size", "big");
        Assert.Equal(2, map.GetKeyCount());
        Assert.Equal(2, map.GetValueCount("color"));
        Assert.Equal(new[] { "red", "red" }, map.GetValues("color"));
        Assert.Equal(0, map.GetValueCount("shape"));
        Assert.Null(map.GetValues("shape"));
    }

    [Fact]
    public void NestedMultiMap_keeps_each_value_once()
    {
        var map = new NestedMultiMap();
        map.Add2("color", "red");
        map.Add2("color", "red");
        map.Add2("color", "blue");
        Assert.Equal(2, map.GetValueCount("color"));
        Assert.Equal(new[] { "blue", "red" }, map.GetValues("color").Cast<string>().OrderBy(v => v));
        Assert.Equal(0, map.GetValueCount("colour"));
        Assert.Null(map.GetValues("colour"));
    }
}
