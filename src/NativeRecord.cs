using System;
using System.Runtime.InteropServices;

/// <summary>
/// Fields are marshaled in declaration order, so reordering or inserting one changes the native
/// layout. Each text field is an inline buffer of SizeConst characters, and longer strings are cut
/// to fit.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class NativeRecord{ /// Return Type: char[512]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=512)] 
public string FirstText;

/// Return Type: int
public int FirstFlags;

/// Return Type: char[512]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=512)] 
public string SecondText;

/// Return Type: int
public int SecondFlags;

/// Return Type: char[256]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] 
public string ThirdText;

/// Return Type: int
public int ThirdFlags;

/// Return Type: char[128]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
public string FourthText;

/// Return Type: System.Int64
public Int64 Timestamp;

/// Return Type: char[16]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)] 
public string Code;

public int Version;

/// Return Type: char[256]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] 
public string Note;

public int Status;

/// Return Type: char[64]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)] 
public string Tag;

/// Return Type: char[256]
[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] 
public string Remarks;

public NativeRecord()
{
	FirstText = string.Empty;
	this.SecondText = string.Empty;
	FirstFlags = 0;
	ThirdText = string.Empty;
	FourthText = string.Empty;
	Code = string.Empty;
	SecondFlags = 0;
	ThirdFlags = 0;
	Timestamp = 0L;
	// Version starts at 3 while every other number starts at zero.
	Version = 3;
	Note = string.Empty;
	Status = 0;
	Tag = string.Empty;
	Remarks = string.Empty;
}
}
