using System;

/// <summary>
/// Uses the library as a caller does: sends a map and a text command, then prints each answer
/// with the engine's text for it, and the engine's status.
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        NativeGateway gateway = NativeGateway.GetInstance();
        Console.WriteLine("version " + gateway.GetVersion());

        // One key with two values; only red carries an index list.
        var source = new NestedMultiMap();
        source.AddIndex("color", "red", 4);
        source.AddIndex("color", "red", 7);
        source.Add2("color", "blue");
        uint answer = gateway.QueryValueSourceIndex(source, 2);
        Console.WriteLine(answer + ": " + gateway.GetErrorText(answer));

        answer = gateway.RunCommand(args.Length > 0 ? args[0] : "open");
        Console.WriteLine(answer + ": " + gateway.GetErrorText(answer));

        Console.WriteLine("status " + gateway.GetStatus());
    }
}
