/*
 * IDispatch view of one firewall rule. Each property is reached through its DispId, so those
 * numbers must match the COM type, whatever the member order. Strings cross as BSTRs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	[ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface INetFwRule
	{
		[DispId(1)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(2)]
		string Description
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(3)]
		string ApplicationName
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Carried as an int; the code casts it to and from FWProtocol, e.g. 6 for TCP.
		/// </summary>
		[DispId(5)]
		int Protocol
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
			[param: In]
			set;
		}

		/// <summary>
		/// Compared as a whole string by GetRules, so "80,443" does not match a filter of "80".
		/// </summary>
		[DispId(6)]
		string LocalPorts
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Read only by GetRules, where the value "*" passes any address filter.
		/// </summary>
		[DispId(8)]
		string LocalAddresses
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(14)]
		bool Enabled
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
			[param: In]
			set;
		}

		/// <summary>
		/// Profile bit mask as an int, cast to and from EFirewallProfiles; Domain | Public is 5.
		/// </summary>
		[DispId(16)]
		int Profiles
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
			[param: In]
			set;
		}

		/// <summary>
		/// GetRules and CreateRule treat only the BLOCK value as blocking; Program.AddRule always
		/// writes ALLOW.
		/// </summary>
		[DispId(18)]
		NET_FW_ACTION_ Action
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(18)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(18)]
			[param: In]
			set;
		}
	}
}
