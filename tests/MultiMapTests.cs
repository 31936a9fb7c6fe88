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
}
