/*
 * The policy's rule collection. Being IEnumerable lets the code filter it with OfType<INetFwRule>.
 * Add takes a filled rule object, and Remove deletes by rule name.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	[ComImport, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface INetFwRules : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwRule rule);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		void Remove([In, MarshalAs(UnmanagedType.BStr)] string Name);
	}
}
