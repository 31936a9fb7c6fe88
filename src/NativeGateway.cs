/*
 * Exposes one shared gateway object whose methods, apart from GetInstance and GetVersion, read the
 * int stored at the address in Module1.bp and pass it, with the caller's arguments, to a Module1
 * routine, returning that routine's result. String arguments are copied into unmanaged ANSI
 * buffers that are freed right after the native call, so they are valid only while that call runs.
 * Methods taking a MultiMap first turn it into a NativeHandle through BuildHandle. BuildHandle
 * walks every key and its values and, for the two value-source call kinds, attaches a list of
 * indices for each value taken from a NestedMultiMap. Callers reach the object only through
 * GetInstance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

public unsafe class NativeGateway
{
    /// <summary>
    /// Holds the one object handed out by GetInstance; it stays null until the first GetInstance
    /// call.
    /// </summary>
    private static NativeGateway instance;

    /// <summary>
    /// Private, so GetInstance is the only way for outside code to get an object.
    /// </summary>
    private NativeGateway()
    {
    }

    /// <summary>
    /// Copies a MultiMap into a NativeHandle through a fixed order of Module1 calls: the key count,
    /// then for each key its text, its value count and each value. For example, a map holding "a"
    /// with values "x" and "y" gives a(handle,1), a(handle,0,"a"), a(handle,0,2), a(handle,0,0,"x")
    /// and a(handle,0,1,"y"). The slot numbers are list positions, so keys and values are numbered
    /// from zero in the order GetKeys and GetValues return them.
    /// </summary>
    private NativeHandle* BuildHandle(MultiMap source, CallKind kind)
    {
        // The call kind is given when the handle is created and is checked again below to decide
        // whether index lists are sent.
        NativeHandle* handle = Module1.a(*(int*)Module1.bp, kind);
        
        // Keys are copied into an ArrayList so they can be read by position; position i is the
        // slot number used in every later call for that key.
        var keys = new ArrayList(source.GetKeys());
        // The key count is sent before any slot is filled, and the loop then fills exactly that
        // many slots.
        Module1.a(handle, keys.Count);
        for (int i = 0; i < keys.Count; i++)
        {
            var values = new ArrayList(source.GetValues((string)keys[i]));
            
            IntPtr keyPointer = Marshal.StringToCoTaskMemAnsi((string)keys[i]);
            Module1.a(handle, i, (sbyte*)keyPointer);
            // The key buffer is freed as soon as its call returns, so its pointer is valid only
            // during that call.
            Marshal.FreeCoTaskMem(keyPointer);
            
            // The value count for slot i is sent before any of that key's values.
            Module1.a(handle, i, values.Count);
            
            for (int j = 0; j < values.Count; j++)
            {
                IntPtr valuePointer = Marshal.StringToCoTaskMemAnsi((string)values[j]);
                // This value buffer is not freed until the end of the loop body, so it stays valid
                // through the index step below.
                Module1.a(handle, i, j, (sbyte*)valuePointer);
                
                // Only ValueSourceIndex and ValueSourceAt send index lists; every other kind skips
                // this step.
                if (kind == CallKind.ValueSourceIndex || kind == CallKind.ValueSourceAt)
                {
                    // A source that is not a NestedMultiMap gets no index call at all, even for
                    // these two kinds.
                    var nestedSource = source as NestedMultiMap;
                    if (nestedSource != null)
                    {
                        int* indexPointer = null;
                        int elementCount = 0;
                        
                        // A flagged source sends a null pointer with count -1 in place of an index
                        // list, and GetIndices is not consulted.
                        if (nestedSource.Flagged)
                        {
                            elementCount = -1;
                        }
                        else
                        {
                            // A null or empty index list leaves the pointer null and the count
                            // zero, and the index call below is still made.
                            var indices = nestedSource.GetIndices((string)keys[i], (string)values[j]);
                            if (indices != null && indices.Count > 0)
                            {
                                elementCount = indices.Count;
                                // The byte size is four bytes per int: 3 indices give 3 << 2 = 12.
                                // Counts above 0x3FFFFFFF give -1, which the uint cast passes to
                                // Module1.dx as 0xFFFFFFFF.
                                int allocationSize = (uint)elementCount <= 0x3FFFFFFF ? elementCount << 2 : -1;
                                indexPointer = (int*)Module1.dx((uint)allocationSize);
                                
                                for (int k = 0; k < elementCount; k++)
                                {
                                    // Each element is unboxed with (int), so anything in the list
                                    // other than a boxed int throws InvalidCastException.
                                    indexPointer[k] = (int)indices[k];
                                }
                            }
                        }
                        
                        // Called once for every value of a nested source, whether it carries
                        // indices, an empty list or the -1 marker.
                        Module1.a(handle, i, j, indexPointer, elementCount);
                        if (indexPointer != null)
                        {
                            // The buffer from Module1.dx is handed to Module1.b only after the
                            // index call has returned.
                            Module1.b(indexPointer);
                        }
                    }
                }
                
                Marshal.FreeCoTaskMem(valuePointer);
            }
        }
        
        // The handle is not released here; every caller passes it straight on to its own Module1
        // call.
        return handle;
    }

    /// <summary>
    /// Creates the object on the first call and returns that same object on every later call.
    /// </summary>
    public static NativeGateway GetInstance()
    {
        if (instance == null)
        {
            instance = new NativeGateway();
        }
        return instance;
    }

    public int GetVersion()
    {
        // Returns a constant and makes no native call.
        return 315;
    }

    public int GetStatus()
    {
        // Passes only the int stored at Module1.bp and returns what Module1.a gives back.
        return Module1.a(*(int*)Module1.bp);
    }

    public uint RunCommandWithArgs(string first, string second, string third, int code, int option)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        // The arguments reach Module1.a in an order that differs from the parameters: code, first,
        // option, second, third, followed by two zeros.
        uint num = Module1.a(*(int*)Module1.bp, code, (sbyte*)ptr, option, (sbyte*)ptr2, (sbyte*)ptr3, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr3);
        return num;
    }

    public uint RunCommand(string command)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(command);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint QueryByDataSource(MultiMap source)
    {
        // The handle is built with the ByDataSource kind and passed on directly, followed by three
        // zeros.
        return Module1.a(*(int*)Module1.bp, this.BuildHandle(source, CallKind.ByDataSource), 0, 0, 0);
    }

    public uint RunCommandWithTwoArgs(string first, string second)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, 0, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint QueryRecordsByIndex(MultiMap source, int index)
    {
        // Same pattern as QueryByDataSource, but with the RecordsByIndex kind and the caller's
        // index, followed by two zeros.
        return Module1.b(*(int*)Module1.bp, this.BuildHandle(source, CallKind.RecordsByIndex), index, 0, 0);
    }

    public uint RunCommandWithCount(string first, string second, int count)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        // Passes the count between the two strings and the two trailing zeros.
        uint num = Module1.b(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, count, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint QueryDataSourceCount(MultiMap source)
    {
        // Builds the handle with the DataSourceCount kind and passes it to Module1.c with three
        // zeros.
        return Module1.c(*(int*)Module1.bp, this.BuildHandle(source, CallKind.DataSourceCount), 0, 0, 0);
    }

    public uint RunPairCommand(string first, string second)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.c(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, 0, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint QueryRowAt(MultiMap source, int index)
    {
        // Builds the handle with the RowAt kind; the index follows it, then two zeros.
        return Module1.d(*(int*)Module1.bp, this.BuildHandle(source, CallKind.RowAt), index, 0, 0);
    }

    public uint RunIndexedCommand(string first, string second, int index)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.d(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, index, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint QueryField(MultiMap source, int field)
    {
        // Builds the handle with the Field kind; the field number follows it, then three zeros.
        return Module1.a(*(int*)Module1.bp, this.BuildHandle(source, CallKind.Field), field, 0, 0, 0);
    }

    public uint RunFieldCommand(string first, string second, int field)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, field, 0, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint ExecuteWithFilter(MultiMap source, string first, string second)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        // The handle is built after both string buffers exist, and both strings follow it in the
        // call.
        NativeHandle* handle = this.BuildHandle(source, CallKind.Filter);
        uint num = Module1.dy(*(int*)Module1.bp, handle, (sbyte*)ptr, (sbyte*)ptr2, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint RunFourArgCommand(string first, string second, string third, string fourth)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        uint num = Module1.ec(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr4);
        return num;
    }

    public uint QueryPrimaryKey(MultiMap source)
    {
        // Builds the handle with the PrimaryKey kind and passes it with two zeros.
        return Module1.a(*(int*)Module1.bp, this.BuildHandle(source, CallKind.PrimaryKey), 0, 0);
    }

    public uint RunNamedCommand(string first, string second)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint QueryItemById(MultiMap source, int id)
    {
        NativeHandle* handle = this.BuildHandle(source, CallKind.ItemById);
        // Besides the handle, the call also takes the source's own PrimaryText and SecondaryText,
        // copied like the other strings.
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(source.PrimaryText);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(source.SecondaryText);
        // The id comes after the two texts, followed by two zeros.
        uint num = Module1.ea(*(int*)Module1.bp, handle, (sbyte*)ptr, (sbyte*)ptr2, id, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint RunExtendedCommand(string first, string second, string third, string fourth, int value)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        uint num = Module1.eb(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, value, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr4);
        return num;
    }

    public uint ExecuteExtendedQuery(MultiMap source, string first, string optional, string second, int value)
    {
        NativeHandle* handle = this.BuildHandle(source, CallKind.ExtendedQuery);
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = IntPtr.Zero;
        // An empty optional string is passed as a null pointer and not as an empty ANSI string;
        // any other value, including null, goes through StringToCoTaskMemAnsi.
        if (optional != "")
        {
            ptr3 = Marshal.StringToCoTaskMemAnsi(optional);
        }
        // The optional string sits in third position, between first and second, even though it is
        // the middle parameter.
        uint num = Module1.a(*(int*)Module1.bp, handle, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, value, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr3);
        return num;
    }

    public uint RunCommandWithLongArg(string first, string second, int value)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        // The int is widened to ulong, so a negative value is sign-extended: -1 becomes
        // 0xFFFFFFFFFFFFFFFF.
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (ulong)value, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint RunCommandWithFallback(string first, string second, string third, string fourth)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, 0, 0);
        // A result of zero from the first call triggers a second attempt through Module1.eb.
        if (num == 0)
        {
            // The retry passes first, second and fourth, then a null pointer and 1; third is not
            // used, though all four buffers are still freed afterwards.
            num = Module1.eb(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr4, null, 1, 0, 0);
        }
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr4);
        return num;
    }

    public string GetErrorText(uint code)
    {
        // Copies the null-terminated text returned for the code into a new managed string.
        return new string(Module1.b(code));
    }

    public void ReleaseSession()
    {
        // Passes only the int stored at Module1.bp and returns nothing.
        Module1.b(*(int*)Module1.bp);
    }

    public uint SetDataSourceFlag(MultiMap source, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        // Builds the handle with the DataSourceFlag kind and passes the flag straight after it.
        return Module1.a(*(int*)Module1.bp, this.BuildHandle(source, CallKind.DataSourceFlag), flag);
    }

    public void SetMode(int mode)
    {
        // Passes the mode unchanged after the int from Module1.bp.
        Module1.a(*(int*)Module1.bp, mode);
    }

    public void ReportMessage(int kind, string text, string detail)
    {
        // Chooses one of three Module1.a overloads by which strings are present; a detail given
        // without text is dropped, because only text is checked in the second branch.
        if ((text != null) && (detail != null))
        {
            IntPtr ptr = Marshal.StringToCoTaskMemAnsi(text);
            IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(detail);
            // The int kind is cast to MessageKind without a range check, so any int value is
            // passed through.
            Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (MessageKind)kind);
            Marshal.FreeCoTaskMem(ptr);
            Marshal.FreeCoTaskMem(ptr2);
        }
        else if (text != null)
        {
            IntPtr ptr = Marshal.StringToCoTaskMemAnsi(text);
            Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (MessageKind)kind);
            Marshal.FreeCoTaskMem(ptr);
        }
        else
        {
            Module1.a(*(int*)Module1.bp, (MessageKind)kind);
        }
    }

    public uint RunHGlobalCommand(string first, string second, string third, string fourth)
    {
        // These buffers come from the HGlobal allocator, so they must be released with
        // FreeHGlobal, as below, rather than FreeCoTaskMem.
        IntPtr ptr = Marshal.StringToHGlobalAnsi(first);
        IntPtr ptr2 = Marshal.StringToHGlobalAnsi(second);
        IntPtr ptr3 = Marshal.StringToHGlobalAnsi(third);
        IntPtr ptr4 = Marshal.StringToHGlobalAnsi(fourth);
        // The constant 1 follows the four strings, then two zeros.
        uint num = Module1.b(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, 1, 0, 0);
        Marshal.FreeHGlobal(ptr);
        Marshal.FreeHGlobal(ptr2);
        Marshal.FreeHGlobal(ptr3);
        Marshal.FreeHGlobal(ptr4);
        return num;
    }

    public uint RunTripleCommand(string first, string second, string third)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr3);
        return num;
    }

    public uint ExecuteValueSourceCommand(NestedMultiMap source, string first, string second, int value)
    {
        // The ValueSourceCommand kind is not one of the two kinds BuildHandle sends indices for,
        // so this handle carries keys and values only.
        NativeHandle* handle = this.BuildHandle(source, CallKind.ValueSourceCommand);
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.a(*(int*)Module1.bp, handle, (sbyte*)ptr, (sbyte*)ptr2, value, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint RunFiveArgCommand(string first, string second, string third, string fourth, int value)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        // The int value follows the four strings, then two zeros; the buffers are freed in reverse
        // order of allocation.
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, value, 0, 0);
        Marshal.FreeCoTaskMem(ptr4);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint QueryValueSourceAt(NestedMultiMap source, int index)
    {
        // Uses the ValueSourceAt kind, so BuildHandle also sends index lists for each value of the
        // nested source.
        return Module1.e(*(int*)Module1.bp, this.BuildHandle(source, CallKind.ValueSourceAt), index, 0, 0);
    }

    public uint RunIntPairCommand(string first, string second, int firstValue, int secondValue)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        // Both ints follow the two strings, then two zeros.
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, firstValue, secondValue, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint QueryValueSourceIndex(NestedMultiMap source, int index)
    {
        // Uses the ValueSourceIndex kind; the index goes in the second position after the handle,
        // behind a leading zero.
        return Module1.a(*(int*)Module1.bp, this.BuildHandle(source, CallKind.ValueSourceIndex), 0, index, 0, 0);
    }

    /// <summary>
    /// Sends two strings and an int list, flattened the same way BuildHandle flattens per-value
    /// indices.
    /// </summary>
    public uint RunListCommand(string first, string second, ArrayList values, int value, [MarshalAs(UnmanagedType.U1)] bool all)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        int* listPointer = null;
        int elementCount = 0;
        // When all is set, the list is ignored and a null pointer is passed with count -1.
        if (all)
        {
            elementCount = -1;
        }
        else if ((values != null) && (values.Count > 0))
        {
            elementCount = values.Count;
            int allocationSize;
            // Four bytes per element: a list of 5 and 9 gives a count of 2 and 2 << 2 = 8 bytes,
            // and the elements must be boxed ints to survive the cast.
            if (((uint) elementCount) <= 0x3fffffff)
            {
                allocationSize = elementCount << 2;
            }
            else
            {
                allocationSize = -1;
            }
            listPointer = (int*)Module1.dx((uint) allocationSize);
            for (int j = 0; j < elementCount; j++)
            {
                listPointer[j] = (int)values[j];
            }
        }
        // The list pointer and its count follow the two strings, then a zero, the caller's value
        // and two zeros.
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, listPointer, elementCount, 0, value, 0, 0);
        if (listPointer != null)
        {
            // The list buffer is passed to Module1.b only after the call has returned, as in
            // BuildHandle.
            Module1.b(listPointer);
        }
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint RunQuadCommand(string first, string second, string third, string fourth)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        uint num = Module1.b(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, 0, 0);
        Marshal.FreeCoTaskMem(ptr4);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint QueryWithFilter(MultiMap source, string first, string second)
    {
        NativeHandle* handle = this.BuildHandle(source, CallKind.FilterQuery);
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        uint num = Module1.a(*(int*)Module1.bp, handle, (sbyte*)ptr, (sbyte*)ptr2, 0, 0);
        Marshal.FreeCoTaskMem(ptr);
        Marshal.FreeCoTaskMem(ptr2);
        return num;
    }

    public uint RunQuadQuery(string first, string second, string third, string fourth)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, 0, 0);
        Marshal.FreeCoTaskMem(ptr4);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint RunSextupleCommand(string first, string second, string third, string fourth, string fifth, string sixth)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        IntPtr ptr5 = Marshal.StringToCoTaskMemAnsi(fifth);
        IntPtr ptr6 = Marshal.StringToCoTaskMemAnsi(sixth);
        // All six strings are passed with no trailing zeros, unlike the other string commands.
        uint num = Module1.a(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, (sbyte*)ptr5, (sbyte*)ptr6);
        Marshal.FreeCoTaskMem(ptr6);
        Marshal.FreeCoTaskMem(ptr5);
        Marshal.FreeCoTaskMem(ptr4);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint RunTripleQuery(string first, string second, string third)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        // Three strings go to Module1.b followed by two zeros, and the buffers are freed in
        // reverse order.
        uint num = Module1.b(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, 0, 0);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint RunQuadCommandB(string first, string second, string third, string fourth)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        IntPtr ptr4 = Marshal.StringToCoTaskMemAnsi(fourth);
        // Four strings go to Module1.c followed by two zeros.
        uint num = Module1.c(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, (sbyte*)ptr4, 0, 0);
        Marshal.FreeCoTaskMem(ptr4);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint RunTripleAltCommand(string first, string second, string third)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        // Three strings go to Module1.c followed by two zeros.
        uint num = Module1.c(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, 0, 0);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }

    public uint RunTripleBetaCommand(string first, string second, string third)
    {
        IntPtr ptr = Marshal.StringToCoTaskMemAnsi(first);
        IntPtr ptr2 = Marshal.StringToCoTaskMemAnsi(second);
        IntPtr ptr3 = Marshal.StringToCoTaskMemAnsi(third);
        // Three strings go to Module1.d followed by two zeros, and the buffers are freed in
        // reverse order.
        uint num = Module1.d(*(int*)Module1.bp, (sbyte*)ptr, (sbyte*)ptr2, (sbyte*)ptr3, 0, 0);
        Marshal.FreeCoTaskMem(ptr3);
        Marshal.FreeCoTaskMem(ptr2);
        Marshal.FreeCoTaskMem(ptr);
        return num;
    }
}
