using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class FileEntry{ /// Return Type: char[260]
/// <summary>
/// The path buffer holds 260 characters, and longer paths are cut to fit.
/// </summary>
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)] 
public string FullPath;

/// Return Type: int
public int Attributes;

/// Return Type: System.Int64
public Int64 Length;

/// Return Type: System.Int64
public Int64 Modified;

public FileEntry()
{
	this.FullPath = string.Empty;
	Attributes = 0;
	Length = 0L;
	Modified = 0L;
}
}
