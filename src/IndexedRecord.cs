using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class IndexedRecord{
public int Id;

/// Return Type: char[512]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=512)] 
public string Path;

public int Index;

/// Return Type: char[512]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=512)] 
public string Source;

/// <summary>
/// A bool field marshals as a four-byte value by default.
/// </summary>
public bool IsActive;

/// Return Type: int
public int Flags;

public long Offset;

public IndexedRecord()
{
	Id = 0;
	this.Path = string.Empty;
	this.Source = string.Empty;
	// Index starts at -1, not zero.
	Index = -1;
	IsActive = false;
	Flags = 0;
	Offset = 0L;
}
}
