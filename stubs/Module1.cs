// A stand-in for the native engine, which this project does not have: it is not that engine.
// It keeps every request that NativeGateway sends as one line of text, answers the line's number,
// and reads a line back through b(code), so that every gateway call reaches an engine and can be
// seen. Its forms are those of ../shared/engine-calls.md and no others.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// What a handle request is for; the line names it before the handle's keys.
/// </summary>
public enum CallKind
{
    ByDataSource,
    RecordsByIndex,
    DataSourceCount,
    RowAt,
    Field,
    Filter,
    PrimaryKey,
    ItemById,
    ExtendedQuery,
    DataSourceFlag,
    ValueSourceCommand,
    ValueSourceAt,
    ValueSourceIndex,
    FilterQuery
}

/// <summary>
/// The kind of a reported message; the gateway only casts an int to it.
/// </summary>
public enum MessageKind
{
}

/// <summary>
/// A key-to-values map in unmanaged memory. Slots holds a GCHandle to the copied texts.
/// </summary>
public struct NativeHandle
{
    public CallKind Kind;
    public IntPtr Slots;
}

/// <summary>
/// The engine's entry points, named and shaped as NativeGateway calls them.
/// </summary>
public static unsafe class Module1
{
    /// <summary>
    /// Points at the session id, 1, from when Module1 loads.
    /// </summary>
    public static void* bp = Engine.NewSession(1);

    public static NativeHandle* a(int session, CallKind kind)
    {
        NativeHandle* handle = (NativeHandle*)Marshal.AllocHGlobal(sizeof(NativeHandle));
        handle->Kind = kind;
        handle->Slots = GCHandle.ToIntPtr(GCHandle.Alloc(new HandleSlots()));
        return handle;
    }

    public static void a(NativeHandle* h, int keyCount)
    {
        HandleSlots slots = Engine.SlotsOf(h);
        slots.Keys = new string[keyCount];
        slots.Values = new string[keyCount][];
    }

    public static void a(NativeHandle* h, int i, sbyte* key)
    {
        Engine.SlotsOf(h).Keys[i] = Marshal.PtrToStringAnsi((IntPtr)key);
    }

    public static void a(NativeHandle* h, int i, int valueCount)
    {
        Engine.SlotsOf(h).Values[i] = new string[valueCount];
    }

    public static void a(NativeHandle* h, int i, int j, sbyte* value)
    {
        Engine.SlotsOf(h).Values[i][j] = Marshal.PtrToStringAnsi((IntPtr)value);
    }

    public static void a(NativeHandle* h, int i, int j, int* indices, int count)
    {
        // Count 0 is no list; -1 with a null pointer is kept as -1.
        if (count != 0)
        {
            Engine.SlotsOf(h).Values[i][j] += "#" + (indices == null ? count.ToString(CultureInfo.InvariantCulture) : Engine.Ints(indices, count));
        }
    }

    public static void* dx(uint bytes)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)bytes);
    }

    public static void b(void* block)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    public static int a(int session)
    {
        return Engine.Kept(session).Count;
    }

    public static uint a(int session, int code, sbyte* first, int option, sbyte* second, sbyte* third, int x, int y)
    {
        return Engine.Request("a", session, code, Engine.Text(first), option, Engine.Text(second), Engine.Text(third), x, y);
    }

    public static uint a(int session, sbyte* command)
    {
        return Engine.Request("a", session, Engine.Text(command));
    }

    public static uint a(int session, NativeHandle* h, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Read(h), x, y, z);
    }

    public static uint a(int session, sbyte* first, sbyte* second, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), x, y, z);
    }

    public static uint b(int session, NativeHandle* h, int x, int y, int z)
    {
        return Engine.Request("b", session, Engine.Read(h), x, y, z);
    }

    public static uint b(int session, sbyte* first, sbyte* second, int x, int y, int z)
    {
        return Engine.Request("b", session, Engine.Text(first), Engine.Text(second), x, y, z);
    }

    public static uint c(int session, NativeHandle* h, int x, int y, int z)
    {
        return Engine.Request("c", session, Engine.Read(h), x, y, z);
    }

    public static uint c(int session, sbyte* first, sbyte* second, int x, int y, int z)
    {
        return Engine.Request("c", session, Engine.Text(first), Engine.Text(second), x, y, z);
    }

    public static uint d(int session, NativeHandle* h, int x, int y, int z)
    {
        return Engine.Request("d", session, Engine.Read(h), x, y, z);
    }

    public static uint d(int session, sbyte* first, sbyte* second, int x, int y, int z)
    {
        return Engine.Request("d", session, Engine.Text(first), Engine.Text(second), x, y, z);
    }

    public static uint a(int session, NativeHandle* h, int w, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Read(h), w, x, y, z);
    }

    public static uint a(int session, sbyte* first, sbyte* second, int w, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), w, x, y, z);
    }

    public static uint dy(int session, NativeHandle* h, sbyte* first, sbyte* second, int x, int y)
    {
        return Engine.Request("dy", session, Engine.Read(h), Engine.Text(first), Engine.Text(second), x, y);
    }

    public static uint ec(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y)
    {
        return Engine.Request("ec", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y);
    }

    public static uint a(int session, NativeHandle* h, int x, int y)
    {
        return Engine.Request("a", session, Engine.Read(h), x, y);
    }

    public static uint a(int session, sbyte* first, sbyte* second, int x, int y)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), x, y);
    }

    public static uint ea(int session, NativeHandle* h, sbyte* first, sbyte* second, int x, int y, int z)
    {
        return Engine.Request("ea", session, Engine.Read(h), Engine.Text(first), Engine.Text(second), x, y, z);
    }

    public static uint eb(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y, int z)
    {
        return Engine.Request("eb", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y, z);
    }

    public static uint a(int session, NativeHandle* h, sbyte* first, sbyte* second, sbyte* third, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Read(h), Engine.Text(first), Engine.Text(second), Engine.Text(third), x, y, z);
    }

    public static uint a(int session, sbyte* first, sbyte* second, ulong value, int x, int y)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), value, x, y);
    }

    public static uint a(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y);
    }

    /// <summary>
    /// The line of request number code, or why there is none; valid until the next call.
    /// </summary>
    public static char* b(uint code)
    {
        List<string> kept = Engine.Kept(*(int*)bp);
        string text;
        if (code == 0)
        {
            text = "A request with an empty text was refused.";
        }
        else if (code <= kept.Count)
        {
            text = kept[(int)code - 1];
        }
        else
        {
            text = "No request " + code + " is kept.";
        }
        return Engine.Answer(text);
    }

    public static void b(int session)
    {
        Engine.Kept(session).Clear();
    }

    public static uint a(int session, NativeHandle* h, bool flag)
    {
        return Engine.Request("a", session, Engine.Read(h), flag);
    }

    public static void a(int session, int mode)
    {
        Engine.Request("a", session, mode);
    }

    public static void a(int session, sbyte* text, sbyte* detail, MessageKind kind)
    {
        Engine.Request("a", session, Engine.Text(text), Engine.Text(detail), kind);
    }

    public static void a(int session, sbyte* text, MessageKind kind)
    {
        Engine.Request("a", session, Engine.Text(text), kind);
    }

    public static void a(int session, MessageKind kind)
    {
        Engine.Request("a", session, kind);
    }

    public static uint b(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y, int z)
    {
        return Engine.Request("b", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y, z);
    }

    public static uint a(int session, sbyte* first, sbyte* second, sbyte* third, int x, int y)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), x, y);
    }

    public static uint a(int session, NativeHandle* h, sbyte* first, sbyte* second, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Read(h), Engine.Text(first), Engine.Text(second), x, y, z);
    }

    public static uint a(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y, int z)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y, z);
    }

    public static uint e(int session, NativeHandle* h, int x, int y, int z)
    {
        return Engine.Request("e", session, Engine.Read(h), x, y, z);
    }

    public static uint a(int session, sbyte* first, sbyte* second, int* values, int count, int v, int w, int x, int y)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), Engine.Ints(values, count), count, v, w, x, y);
    }

    public static uint b(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y)
    {
        return Engine.Request("b", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y);
    }

    public static uint a(int session, NativeHandle* h, sbyte* first, sbyte* second, int x, int y)
    {
        return Engine.Request("a", session, Engine.Read(h), Engine.Text(first), Engine.Text(second), x, y);
    }

    public static uint a(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, sbyte* fifth, sbyte* sixth)
    {
        return Engine.Request("a", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), Engine.Text(fifth), Engine.Text(sixth));
    }

    public static uint b(int session, sbyte* first, sbyte* second, sbyte* third, int x, int y)
    {
        return Engine.Request("b", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), x, y);
    }

    public static uint c(int session, sbyte* first, sbyte* second, sbyte* third, sbyte* fourth, int x, int y)
    {
        return Engine.Request("c", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), Engine.Text(fourth), x, y);
    }

    public static uint c(int session, sbyte* first, sbyte* second, sbyte* third, int x, int y)
    {
        return Engine.Request("c", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), x, y);
    }

    public static uint d(int session, sbyte* first, sbyte* second, sbyte* third, int x, int y)
    {
        return Engine.Request("d", session, Engine.Text(first), Engine.Text(second), Engine.Text(third), x, y);
    }
}

/// <summary>
/// The texts copied into a handle: key i and its values, each with its index list.
/// </summary>
file class HandleSlots
{
    public string[] Keys;
    public string[][] Values;
}

/// <summary>
/// The engine's state and the writing of request lines, kept out of Module1's entry points.
/// </summary>
file static unsafe class Engine
{
    /// <summary>
    /// Each session's kept request lines; request number n is line n - 1.
    /// </summary>
    private static readonly Dictionary<int, List<string>> sessions = new Dictionary<int, List<string>>();

    /// <summary>
    /// The last text handed out by Module1.b(code), freed at the next one.
    /// </summary>
    private static IntPtr answer;

    public static void* NewSession(int session)
    {
        int* id = (int*)Marshal.AllocHGlobal(sizeof(int));
        *id = session;
        return id;
    }

    public static List<string> Kept(int session)
    {
        if (!sessions.TryGetValue(session, out List<string> kept))
        {
            kept = new List<string>();
            sessions[session] = kept;
        }
        return kept;
    }

    /// <summary>
    /// Writes the request as one line and keeps it under the session's next number, unless an
    /// argument is an empty text: then it answers 0 and keeps nothing.
    /// </summary>
    public static uint Request(string name, int session, params object[] args)
    {
        string[] parts = args.Select(arg => Convert.ToString(arg, CultureInfo.InvariantCulture)).ToArray();
        if (parts.Contains("\"\""))
        {
            return 0;
        }
        List<string> kept = Kept(session);
        kept.Add(name + "(" + session.ToString(CultureInfo.InvariantCulture) + ", " + string.Join(", ", parts) + ")");
        return (uint)kept.Count;
    }

    /// <summary>
    /// A text argument in double quotes, decoded as ANSI; a null pointer is null.
    /// </summary>
    public static string Text(sbyte* text)
    {
        return text == null ? "null" : "\"" + Marshal.PtrToStringAnsi((IntPtr)text) + "\"";
    }

    /// <summary>
    /// Count ints as [4, 7]; a null pointer is null.
    /// </summary>
    public static string Ints(int* values, int count)
    {
        if (values == null)
        {
            return "null";
        }
        return "[" + string.Join(", ", Enumerable.Range(0, count).Select(k => values[k].ToString(CultureInfo.InvariantCulture))) + "]";
    }

    public static HandleSlots SlotsOf(NativeHandle* h)
    {
        return (HandleSlots)GCHandle.FromIntPtr(h->Slots).Target;
    }

    /// <summary>
    /// Reads a handle as Kind{key=[value, value]; key=[value]} in slot order, then frees it.
    /// </summary>
    public static string Read(NativeHandle* h)
    {
        HandleSlots slots = SlotsOf(h);
        string line = h->Kind + "{" + string.Join("; ", slots.Keys.Select((key, i) => key + "=[" + string.Join(", ", slots.Values[i]) + "]")) + "}";
        GCHandle.FromIntPtr(h->Slots).Free();
        Marshal.FreeHGlobal((IntPtr)h);
        return line;
    }

    /// <summary>
    /// Copies text to a UTF-16, null-terminated block that stays valid until the next answer.
    /// </summary>
    public static char* Answer(string text)
    {
        Marshal.FreeHGlobal(answer);
        answer = Marshal.StringToHGlobalUni(text);
        return (char*)answer;
    }
}
