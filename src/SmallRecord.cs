using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declaration order and the buffer sizes 128, 32, 64 and 128 set the native layout, so change them
/// only together.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class SmallRecord{ /// Return Type: char[128]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
public string Name;

/// Return Type: char[32]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)] 
public string Category;

/// Return Type: char[64]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)] 
public string Label;

/// Return Type: char[128]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
public string Description;

/// Return Type: int
public int Size;

public SmallRecord()
{
	this.Name = string.Empty;
	this.Category = string.Empty;
	this.Label = string.Empty;
	this.Description = string.Empty;
	Size = 0;
}
}
