using System.Collections;
using System.Linq;
using Xunit;

/// <summary>
/// The engine stand-in keeps one shared state, so every test that calls NativeGateway is here,
/// and each reads what the engine received as GetErrorText(answer).
/// </summary>
public class GatewayTests
{
    private readonly NativeGateway gateway = NativeGateway.GetInstance();

    private string LastLine()
    {
        return gateway.GetErrorText((uint)gateway.GetStatus());
    }

    private string Call(string method, object[] args)
    {
        return gateway.GetErrorText((uint)typeof(NativeGateway).GetMethod(method).Invoke(gateway, args));
    }

    [Fact]
    public void Instance_is_shared_and_status_counts_kept_requests()
    {
        Assert.Same(gateway, NativeGateway.GetInstance());
        Assert.Equal(315, gateway.GetVersion());
        int before = gateway.GetStatus();
        uint answer = gateway.RunCommand("open");
        Assert.Equal(before + 1, gateway.GetStatus());
        Assert.Equal("a(1, \"open\")", gateway.GetErrorText(answer));
    }

    [Theory]
    [InlineData("RunCommandWithArgs", "a(1, 5, \"p\", 6, \"q\", \"r\", 0, 0)", "p", "q", "r", 5, 6)]
    [InlineData("RunCommandWithTwoArgs", "a(1, \"p\", \"q\", 0, 0, 0)", "p", "q")]
    [InlineData("RunCommandWithCount", "b(1, \"p\", \"q\", 5, 0, 0)", "p", "q", 5)]
    [InlineData("RunPairCommand", "c(1, \"p\", \"q\", 0, 0, 0)", "p", "q")]
    [InlineData("RunIndexedCommand", "d(1, \"p\", \"q\", 5, 0, 0)", "p", "q", 5)]
    [InlineData("RunFieldCommand", "a(1, \"p\", \"q\", 5, 0, 0, 0)", "p", "q", 5)]
    [InlineData("RunFourArgCommand", "ec(1, \"p\", \"q\", \"r\", \"s\", 0, 0)", "p", "q", "r", "s")]
    [InlineData("RunNamedCommand", "a(1, \"p\", \"q\", 0, 0)", "p", "q")]
    [InlineData("RunExtendedCommand", "eb(1, \"p\", \"q\", \"r\", \"s\", 5, 0, 0)", "p", "q", "r", "s", 5)]
    [InlineData("RunCommandWithLongArg", "a(1, \"p\", \"q\", 18446744073709551615, 0, 0)", "p", "q", -1)]
    [InlineData("RunHGlobalCommand", "b(1, \"p\", \"q\", \"r\", \"s\", 1, 0, 0)", "p", "q", "r", "s")]
    [InlineData("RunTripleCommand", "a(1, \"p\", \"q\", \"r\", 0, 0)", "p", "q", "r")]
    [InlineData("RunFiveArgCommand", "a(1, \"p\", \"q\", \"r\", \"s\", 5, 0, 0)", "p", "q", "r", "s", 5)]
    [InlineData("RunIntPairCommand", "a(1, \"p\", \"q\", 5, 6, 0, 0)", "p", "q", 5, 6)]
    [InlineData("RunQuadCommand", "b(1, \"p\", \"q\", \"r\", \"s\", 0, 0)", "p", "q", "r", "s")]
    [InlineData("RunQuadQuery", "a(1, \"p\", \"q\", \"r\", \"s\", 0, 0)", "p", "q", "r", "s")]
    [InlineData("RunSextupleCommand", "a(1, \"p\", \"q\", \"r\", \"s\", \"t\", \"u\")", "p", "q", "r", "s", "t", "u")]
    [InlineData("RunTripleQuery", "b(1, \"p\", \"q\", \"r\", 0, 0)", "p", "q", "r")]
    [InlineData("RunQuadCommandB", "c(1, \"p\", \"q\", \"r\", \"s\", 0, 0)", "p", "q", "r", "s")]
    [InlineData("RunTripleAltCommand", "c(1, \"p\", \"q\", \"r\", 0, 0)", "p", "q", "r")]
    [InlineData("RunTripleBetaCommand", "d(1, \"p\", \"q\", \"r\", 0, 0)", "p", "q", "r")]
    public void Text_commands_send_their_arguments_in_order(string method, string line, params object[] args)
    {
        Assert.Equal(line, Call(method, args));
    }

    [Fact]
    public void Fallback_runs_only_when_the_first_request_is_refused()
    {
        uint answer = gateway.RunCommandWithFallback("p", "q", "", "s");
        Assert.Equal("eb(1, \"p\", \"q\", \"s\", null, 1, 0, 0)", gateway.GetErrorText(answer));

        int before = gateway.GetStatus();
        answer = gateway.RunCommandWithFallback("p", "q", "r", "s");
        Assert.Equal(before + 1, gateway.GetStatus());
        Assert.Equal("a(1, \"p\", \"q\", \"r\", \"s\", 0, 0)", gateway.GetErrorText(answer));
    }

    [Fact]
    public void List_command_sends_the_ints_with_their_count()
    {
        var values = new ArrayList { 4, 7 };
        Assert.Equal("a(1, \"x\", \"y\", [4, 7], 2, 0, 9, 0, 0)", gateway.GetErrorText(gateway.RunListCommand("x", "y", values, 9, false)));
        Assert.Equal("a(1, \"x\", \"y\", null, -1, 0, 9, 0, 0)", gateway.GetErrorText(gateway.RunListCommand("x", "y", values, 9, true)));
        Assert.Equal("a(1, \"x\", \"y\", null, 0, 0, 9, 0, 0)", gateway.GetErrorText(gateway.RunListCommand("x", "y", null, 9, false)));
        Assert.Equal("a(1, \"x\", \"y\", null, 0, 0, 9, 0, 0)", gateway.GetErrorText(gateway.RunListCommand("x", "y", new ArrayList(), 9, false)));
    }

    [Theory]
    [InlineData("QueryByDataSource", "a(1, ByDataSource{color=[red, blue]}, 0, 0, 0)")]
    [InlineData("QueryRecordsByIndex", "b(1, RecordsByIndex{color=[red, blue]}, 5, 0, 0)", 5)]
    [InlineData("QueryDataSourceCount", "c(1, DataSourceCount{color=[red, blue]}, 0, 0, 0)")]
    [InlineData("QueryRowAt", "d(1, RowAt{color=[red, blue]}, 5, 0, 0)", 5)]
    [InlineData("QueryField", "a(1, Field{color=[red, blue]}, 5, 0, 0, 0)", 5)]
    [InlineData("ExecuteWithFilter", "dy(1, Filter{color=[red, blue]}, \"p\", \"q\", 0, 0)", "p", "q")]
    [InlineData("QueryPrimaryKey", "a(1, PrimaryKey{color=[red, blue]}, 0, 0)")]
    [InlineData("QueryItemById", "ea(1, ItemById{color=[red, blue]}, \"pt\", \"st\", 5, 0, 0)", 5)]
    [InlineData("ExecuteExtendedQuery", "a(1, ExtendedQuery{color=[red, blue]}, \"p\", \"q\", \"o\", 5, 0, 0)", "p", "o", "q", 5)]
    [InlineData("ExecuteExtendedQuery", "a(1, ExtendedQuery{color=[red, blue]}, \"p\", \"q\", null, 5, 0, 0)", "p", "", "q", 5)]
    [InlineData("ExecuteExtendedQuery", "a(1, ExtendedQuery{color=[red, blue]}, \"p\", \"q\", null, 5, 0, 0)", "p", null, "q", 5)]
    [InlineData("SetDataSourceFlag", "a(1, DataSourceFlag{color=[red, blue]}, True)", true)]
    [InlineData("QueryWithFilter", "a(1, FilterQuery{color=[red, blue]}, \"p\", \"q\", 0, 0)", "p", "q")]
    public void Map_queries_send_a_handle_of_their_kind(string method, string line, params object[] args)
    {
        var map = new MultiMap { PrimaryText = "pt", SecondaryText = "st" };
        map.Add2("color", "red");
        map.Add2("color", "blue");
        Assert.Equal(line, Call(method, new object[] { map }.Concat(args).ToArray()));
    }

    [Fact]
    public void Value_source_queries_send_index_lists()
    {
        var map = new NestedMultiMap();
        map.AddIndex("color", "red", 4);
        map.AddIndex("color", "red", 7);
        map.Add2("color", "red"); // keeps red's indices
        var later = new ArrayList { 1 };
        map.SetIndices("color", "blue", later);
        later.Add(2);
        map.Add2("color", "green");
        map.AddRecord("color", "gray", new IndexedRecord());
        var sent = new Hashtable { ["red"] = "red#[4, 7]", ["blue"] = "blue#[1, 2]", ["green"] = "green", ["gray"] = "gray" };
        var values = map.GetValues("color").Cast<string>().ToList();
        string Handle(string kind, System.Func<string, string> value) => kind + "{color=[" + string.Join(", ", values.Select(value)) + "]}";

        Assert.Equal("a(1, " + Handle("ValueSourceIndex", v => (string)sent[v]) + ", 0, 2, 0, 0)", gateway.GetErrorText(gateway.QueryValueSourceIndex(map, 2)));
        Assert.Equal("e(1, " + Handle("ValueSourceAt", v => (string)sent[v]) + ", 3, 0, 0)", gateway.GetErrorText(gateway.QueryValueSourceAt(map, 3)));
        Assert.Equal("a(1, " + Handle("ValueSourceCommand", v => v) + ", \"p\", \"q\", 5, 0, 0)", gateway.GetErrorText(gateway.ExecuteValueSourceCommand(map, "p", "q", 5)));
        map.Flagged = true;
        Assert.Equal("e(1, " + Handle("ValueSourceAt", v => v + "#-1") + ", 3, 0, 0)", gateway.GetErrorText(gateway.QueryValueSourceAt(map, 3)));
    }

    [Fact]
    public void Mode_and_messages_are_kept_until_the_session_is_released()
    {
        gateway.SetMode(5);
        Assert.Equal("a(1, 5)", LastLine());
        gateway.ReportMessage(3, "t", "d");
        Assert.Equal("a(1, \"t\", \"d\", 3)", LastLine());
        gateway.ReportMessage(3, "t", null);
        Assert.Equal("a(1, \"t\", 3)", LastLine());
        gateway.ReportMessage(3, null, "d");
        Assert.Equal("a(1, 3)", LastLine());
        gateway.ReleaseSession();
        Assert.Equal(0, gateway.GetStatus());
    }
}
