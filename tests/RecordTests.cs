using System;
using System.Runtime.InteropServices;
using Xunit;

public class RecordTests
{
    /// <summary>
    /// Marshals the record to native memory and back.
    /// </summary>
    private static T RoundTrip<T>(T record)
    {
        IntPtr memory = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
        try
        {
            Marshal.StructureToPtr(record, memory, false);
            return Marshal.PtrToStructure<T>(memory);
        }
        finally
        {
            Marshal.FreeHGlobal(memory);
        }
    }

    [Fact]
    public void Records_keep_their_layout_and_cut_long_text()
    {
        Assert.Equal(280, Marshal.SizeOf<FileEntry>());
        var file = RoundTrip(new FileEntry { FullPath = new string('f', 300), Attributes = 2, Length = 3L, Modified = 4L });
        Assert.Equal((new string('f', 259), 2, 3L, 4L), (file.FullPath, file.Attributes, file.Length, file.Modified));

        Assert.Equal(1048, Marshal.SizeOf<IndexedRecord>());
        Assert.Equal(4, (int)Marshal.OffsetOf<IndexedRecord>("Flags") - (int)Marshal.OffsetOf<IndexedRecord>("IsActive"));
        var indexed = RoundTrip(new IndexedRecord { Id = 1, Path = "p", Index = 2, Source = new string('s', 600), IsActive = true, Flags = 3, Offset = 4L });
        Assert.Equal((1, "p", 2, new string('s', 511), true, 3, 4L), (indexed.Id, indexed.Path, indexed.Index, indexed.Source, indexed.IsActive, indexed.Flags, indexed.Offset));

        Assert.Equal(356, Marshal.SizeOf<SmallRecord>());
        var small = RoundTrip(new SmallRecord { Name = "n", Category = new string('c', 40), Label = "l", Description = "d", Size = 5 });
        Assert.Equal(("n", new string('c', 31), "l", "d", 5), (small.Name, small.Category, small.Label, small.Description, small.Size));

        Assert.Equal(2032, Marshal.SizeOf<NativeRecord>());
        var native = RoundTrip(new NativeRecord { FirstText = "a", FirstFlags = 1, SecondText = "b", SecondFlags = 2, ThirdText = "c", ThirdFlags = 3, FourthText = "d", Timestamp = 4L, Code = new string('k', 20), Version = 5, Note = "n", Status = 6, Tag = "t", Remarks = "r" });
        Assert.Equal(("a", 1, "b", 2, "c", 3, "d", 4L), (native.FirstText, native.FirstFlags, native.SecondText, native.SecondFlags, native.ThirdText, native.ThirdFlags, native.FourthText, native.Timestamp));
        Assert.Equal((new string('k', 15), 5, "n", 6, "t", "r"), (native.Code, native.Version, native.Note, native.Status, native.Tag, native.Remarks));
    }
}
