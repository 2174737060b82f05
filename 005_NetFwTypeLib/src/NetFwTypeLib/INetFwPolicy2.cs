/*
 * Late-bound IDispatch view of the firewall policy, so calls go by DispId: 2 must stay the
 * per-profile enabled flag, read through an indexer taking one profile, and 7 the rule collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	[ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface INetFwPolicy2
	{
		[IndexerName("FirewallEnabled")]
		[DispId(2)]
		bool this[[In] NET_FW_PROFILE_TYPE2_ profileType]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			[param: In]
			set;
		}

		[DispId(7)]
		INetFwRules Rules
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
