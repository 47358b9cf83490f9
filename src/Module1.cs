/*
 * Bridges a Windows Forms front end to a native device library, so that managed code and native
 * structures can share memory. It declares the native entry points, and for native strings,
 * vectors, file buffers and callable wrappers it reads and writes the fields by byte offset.
 * Managed data is converted to and from native buffers: transponder tables in 18-byte records,
 * ASCII strings, GUIDs, and delegates held through GCHandle values kept in a 32-bit word. Module
 * load and unload bookkeeping keeps a domain counter and encoded at-exit function lists, with a
 * reference-counted lock around them. Main reads the command line and runs the main form.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    /// <summary>
    /// Progress-typed static that ajr resets to b.Progress._0. FixedAddressValueType keeps this
    /// field, and each one below, at one address for the life of the domain, so native code can
    /// hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress sm;

    /// <summary>
    /// Set to 1 through Interlocked.Exchange in akd, so the unload work there runs at most once
    /// until ajn sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int sp;

    /// <summary>
    /// Progress-typed static that ajs resets to b.Progress._0.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress sq;

    /// <summary>
    /// akd does nothing while this is 0; ajm clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int sx;

    /// <summary>
    /// Progress-typed static that ajq resets to b.Progress._0.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress sy;

    /// <summary>
    /// Flag that ajo clears.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ta;

    /// <summary>
    /// Progress-typed static that ajp resets to b.Progress._0.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress tb;

    /// <summary>
    /// Encoded pointer one slot past the last registered app-domain exit function; it equals the
    /// begin pointer while the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw IntPtr form of the GCHandle behind the at-exit lock object; aku rebuilds the handle from
    /// it, null means none, and akv clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static void* ts;

    /// <summary>
    /// Nesting count for ala/alb; ala resets it to 0 when it creates a new lock object, and alb
    /// calls aky when the count falls back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int tt;

    /// <summary>
    /// Capacity of the app-domain exit list counted in entries, not bytes; _initatexit_app_domain
    /// starts it at 32.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Stored only in EncodePointer form, so every reader must pass it through DecodePointer before
    /// it can be used as an address.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Binds the user32 RegisterDeviceNotification export under a separate managed name, with
    /// Unicode marshalling and raw pointers for the window, filter and result handle.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "RegisterDeviceNotification", CharSet = CharSet.Unicode)]
    public static extern void* RegisterDeviceNotificationUM(void* hRecipient, void* NotificationFilter, uint Flags);

    /// <summary>
    /// Reverses EncodePointer; _atexit_helper calls it to get usable begin and end addresses back
    /// from the stored exit-list pointers.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Pairs with DecodePointer; the exit-list pointers are written back through it after every
    /// change.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll")]
    public static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// C++ exception-object support entry points from the native library, all cdecl.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxDetectRethrow(void* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// ThisCall imports pass the native object as p0, which the callee uses as its this pointer;
    /// each ThisCall declaration below follows the same rule.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint alk(std.locale.id* p0);

    /// <summary>
    /// The native bool result is one byte, hence the U1 marshalling; the CBootLib imports further
    /// down use the same convention.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool all(std.codecvt_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.ff* alm(std.ff* p0, sbyte* p1, long p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void aln(std.ff* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern std.fd* alo(std.fg* p0, std.fd* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.fg* alp(std.fg* p0, long p1, int p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern long alq(std.fg* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.fg* alr(std.fg* p0, sbyte* p1, long p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern void als(std.fg* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern long alt(std.fc* p0, sbyte* p1, long p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern long alu(std.fc* p0, sbyte* p1, long p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void alv(std.fc* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void alw(std.fh* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int alx(std.er* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int aly(std.er* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.ff* alz(std.ff* p0, std.fc* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern std.fg* ama(std.fg* p0, std.fc* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern long amb(std.fc* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern sbyte* amc(std.fc* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void amd(std.fc* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern long ame(std.fc* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern sbyte* amf(std.fc* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern sbyte* amg(std.fc* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern sbyte* amh(std.fc* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern void ami(std.fc* p0, int p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern sbyte* amj(std.fc* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern sbyte* amk(std.fc* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern sbyte* aml(std.fc* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern sbyte* amm(std.fc* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern std.fh* amn(std.fh* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void amo(std.fh* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void amp(std.fh* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int amq(std.er* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void amr(std.fc* p0, sbyte** p1, sbyte** p2, int* p3, sbyte** p4, sbyte** p5, int* p6);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void amr(std.fc* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void ams(std.fc* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern std.fc* amt(std.fc* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.locale* amu(std.fc* p0, std.locale* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint amv(std.locale.facet** p0, std.locale* p1);

    /// <summary>
    /// Cdecl import returning a C FILE pointer built from a byte string and two ints; fclose below
    /// releases such a pointer.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern _iobuf* amw(sbyte* p0, int p1, int p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int fclose(_iobuf* p0);

    /// <summary>
    /// C runtime call that returns pointers into a FILE's internal buffer state through the three
    /// out parameters.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int _get_stream_buffer_pointers(_iobuf* p0, sbyte*** p1, sbyte*** p2, int** p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void amx(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _lock_file(_iobuf* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _unlock_file(_iobuf* p0);

    /// <summary>
    /// fread and fwrite return how many whole elements of size p1 were transferred, which can be
    /// fewer than p2.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int fgetpos(_iobuf* p0, long* p1);

    /// <summary>
    /// Seek with a 64-bit offset, so positions past 2 GB fit on a 32-bit build.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int _fseeki64(_iobuf* p0, long p1, int p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int fsetpos(_iobuf* p0, long* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int setvbuf(_iobuf* p0, sbyte* p1, int p2, uint p3);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int fflush(_iobuf* p0);

    /// <summary>
    /// Declared without DllImport; MethodImpl Unmanaged with PreserveSig binds it to an unmanaged
    /// implementation in this module. xs uses it to get buffers that xr later passes to aok.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* amy(uint p0);

    /// <summary>
    /// Member calls on the native CBootLib object, each taking the instance as p0; results that are
    /// bool come back as a single byte.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void amz(CBootLib* p0, std.ef* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern bool ana(CBootLib* p0, float* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool anb(CBootLib* p0, tp_t* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool anc(CBootLib* p0, CBootLib.LedState p1, CBootLib.LedState p2);

    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool ane(CBootLib* p0, TestJob p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern bool anf(CBootLib* p0, std.dg* p1, std.dg* p2);

    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool ang(CBootLib* p0, std.dg* p1, CertType p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool anh(CBootLib* p0, std.dg* p1, int p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool ani(CBootLib* p0, std.dg* p1, int p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool anj(CBootLib* p0, std.dg* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool ank(CBootLib* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool anl(CBootLib* p0, std.dg* p1, std.dg* p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool anm(CBootLib* p0, std.dg* p1, std.dg* p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern CBootLib.SimStatus ann(CBootLib* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool ano(CBootLib* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool anp(CBootLib* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool anq(CBootLib* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern bool anr(CBootLib* p0, std.dg* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool ant(CBootLib* p0, std.dg* p1);

    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool anu(CBootLib* p0, std.du* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int anv(CBootLib* p0, byte* p1, byte* p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool anw(CBootLib* p0, std.du* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern bool anx(CBootLib* p0, uint p1, uint p2, std.du* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool any(CBootLib* p0, std.dg* p1, byte* p2);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int anz(CBootLib* p0, std.dg* p1, byte* p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool aoa(CBootLib* p0, std.dg* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern bool aob(CBootLib* p0, std.dg* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ushort aoc(CBootLib* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool aod(CBootLib* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern ushort aoe(CBootLib* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern bool aof(CBootLib* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void aog(CBootLib* p0, std.dy* p1);

    /// <summary>
    /// Cdecl and without arguments, this returns a CBootLib pointer for the member imports above to
    /// use.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern CBootLib* aoh();

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void aoi(CBootLib* p0, std.dv* p1);

    /// <summary>
    /// StdCall import of the Windows wide-to-multibyte conversion routine through the native
    /// library.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    internal static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int ungetc(int p0, _iobuf* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int fputc(int p0, _iobuf* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int fgetc(_iobuf* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void aoj(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void aok(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern std.locale._Locimp* aol();

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void aom(std._Lockit* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    internal static extern std._Lockit* aon(std._Lockit* p0, int p1);

    /// <summary>
    /// StdCall import used to raise a native C++ exception from a thrown object and its throw-info
    /// table.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Raw allocation that the container helpers use for requests below 4096 bytes; afz also builds
    /// on it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* @new(uint p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void __ExceptionPtrCopy(void* p0, void* p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void __ExceptionPtrDestroy(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void aok(void* p0, uint p1);

    /// <summary>
    /// Sized release; the wrapper destructors below call it with 8 to free their 8-byte blocks.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void delete(void* p0, uint p1);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern uint strnlen(sbyte* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void* memmove(void* p0, void* p1, uint p2);

    /// <summary>
    /// Returns the C runtime's standard stream at the given index.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern _iobuf* __acrt_iob_func(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int aoo(CBootLib* p0, sbyte* p1, byte* p2, uint p3);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern char* asr(char* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* _getFiberPtrId();

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _cexit();

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void Sleep(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void abort();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void __security_init_cookie();

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Placement form: it allocates nothing and returns _Where, so the object gets built in memory
    /// the caller already owns.
    /// </summary>
    internal static void* @new(uint _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Destroys the native exception_ptr at e; any reference it held is given up.
    /// </summary>
    internal static void ub(std.exception_ptr* e)
    {
        Module1.__ExceptionPtrDestroy(e);
    }

    /// <summary>
    /// Copy-assigns an exception_ptr through the native copy routine and returns e, so assignments
    /// can be chained.
    /// </summary>
    [SpecialName]
    internal static std.exception_ptr* uc(std.exception_ptr* e, std.exception_ptr* _Rhs)
    {
        Module1.__ExceptionPtrCopy(e, _Rhs);
        return e;
    }

    /// <summary>
    /// Largest size the callers accept, int.MaxValue.
    /// </summary>
    internal static int ud()
    {
        return 0x7FFFFFFF;
    }

    /// <summary>
    /// Compares up to _Count bytes as unsigned values, memcmp style. It returns 1 when _First1 is
    /// greater, -1 when it is smaller, and 0 when all are equal or _Count is 0. Example: "abc"
    /// against "abd" with count 3 matches 'a' and 'b', then finds 'c' below 'd' and returns -1.
    /// </summary>
    internal static int ue(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        uint remaining = _Count;
        sbyte* current = _First2;
        if (_Count == 0)
        {
            return 0;
        }

        // Casting to byte makes 0x80..0xFF rank above 0x7F, not below 0 as signed chars would.
        byte left = (byte)(*(_First1));
        byte right = (byte)(*(_First2));
        if (left >= right)
        {
            // Only current walks through _First2; the byte of _First1 at the same position is read
            // at the fixed distance offset.
            long offset = _First1 - _First2;
            while (true)
            {
                if (left > right)
                {
                    return 1;
                }

                // A count of 1 left means the last byte compared equal, so the ranges match.
                if (remaining == 1)
                {
                    return 0;
                }

                remaining--;
                current++;
                left = (byte)(*(current + offset));
                right = (byte)(*(current));
                if (left < right)
                {
                    break;
                }
            }
        }

        // Reached when the first byte is already smaller or when a later byte of _First1 is
        // smaller.
        return -1;
    }

    /// <summary>
    /// Counts the bytes before the first zero. An empty string gives 0 and "abc" gives 3; the
    /// string must be terminated.
    /// </summary>
    internal static uint uf(sbyte* _First)
    {
        sbyte* end = _First;
        if (*(_First) != 0)
        {
            do
            {
                end++;
            }while (*(end) != 0);
        }

        return (uint)(end - _First);
    }

    /// <summary>
    /// Uses memmove, so the copy stays correct when the source and destination overlap.
    /// </summary>
    internal static sbyte* uh(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return (sbyte*)Module1.memmove(_First1, _First2, _Count);
    }

    internal static void ui(sbyte* _Left, sbyte* _Right)
    {
        *(_Left) = *(_Right);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool uj(sbyte* _Left, sbyte* _Right)
    {
        return (byte)((*(_Left) == *(_Right)) ? 1u : 0u) != 0;
    }

    /// <summary>
    /// Keeps only the low 8 bits of the int value.
    /// </summary>
    internal static sbyte uk(int* _Meta)
    {
        return (sbyte)(*(_Meta));
    }

    /// <summary>
    /// Reading through byte maps chars 0x80..0xFF to 128..255, so a valid char never equals the -1
    /// end-of-file value. Example: (sbyte)-1 becomes 255.
    /// </summary>
    internal static int ul(sbyte* _Ch)
    {
        return (byte)(*(_Ch));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool um(int* _Left, int* _Right)
    {
        return (byte)((*(_Left) == *(_Right)) ? 1u : 0u) != 0;
    }

    /// <summary>
    /// Maps the end-of-file value -1 to 0 and leaves every other value unchanged, so the result is
    /// never taken for end of file.
    /// </summary>
    internal static int un(int* _Meta)
    {
        int meta = *(_Meta);
        int result;
        if (meta == -1)
        {
            result = 0;
        }
        else
        {
            result = meta;
        }

        return result;
    }

    /// <summary>
    /// End-of-file marker, -1, the value that vr, vs and vt test the C calls against.
    /// </summary>
    internal static int uo()
    {
        return -1;
    }

    internal static void up(std._Container_base0* e)
    {
    }

    internal static void uq(std._Iterator_base0* e, void* _Unnamed_0)
    {
    }

    /// <summary>
    /// Assignment that only zeroes the first 32-bit word of e; the source is never read.
    /// </summary>
    [SpecialName]
    internal static std._Container_base12* ur(std._Container_base12* e, std._Container_base12* _Unnamed_0)
    {
        *(int*)e = 0;
        return e;
    }

    /// <summary>
    /// Copies the first word of the parent into the iterator; with a null parent the iterator is
    /// left as it was.
    /// </summary>
    internal static void uu(std._Iterator_base12* e, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(int*)e = *(int*)_Parent;
        }
    }

    internal static uint uv(uint _Count)
    {
        return _Count;
    }

    internal static void* uw(uint _Bytes)
    {
        return @new(_Bytes);
    }

    internal static uint uy(uint _Len)
    {
        return _Len;
    }

    /// <summary>
    /// Reads one char from the file. At end of file or on error (-1) it returns false and leaves
    /// *_Byte unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool vr(sbyte* _Byte, _iobuf* _File)
    {
        int ch = Module1.fgetc(_File);
        if (ch == -1)
        {
            return false;
        }

        *_Byte = (sbyte)ch;
        return true;
    }

    /// <summary>
    /// Writes one char and reports false when fputc returns -1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool vs(sbyte _Byte, _iobuf* _File)
    {
        int result;
        if (Module1.fputc((int)_Byte, _File) == -1)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (byte)result != 0;
    }

    /// <summary>
    /// Pushes the char back onto the stream. Passing it through byte first keeps 0xFF from being
    /// sent as -1, which ungetc would refuse.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool vt(sbyte* _Byte, _iobuf* _File)
    {
        int result;
        if (Module1.ungetc((byte)(*(_Byte)), _File) == -1)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (byte)result != 0;
    }

    [SpecialName]
    internal static std.ds* vw(std.ds* e, std.ds* _Unnamed_0)
    {
        return e;
    }

    /// <summary>
    /// Copies a managed string into the native string at stdString as ASCII bytes. It resizes the
    /// target to the exact byte count and then writes the bytes in place. A null string leaves the
    /// target unchanged.
    /// </summary>
    internal static void toStdString(string @managed, std.dg* stdString)
    {
        if (!(@managed == null))
        {
            // Encoding.ASCII replaces each character outside 7-bit ASCII with '?', so the byte
            // count equals the UTF-16 unit count.
            byte[] array = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, Encoding.Unicode.GetBytes(@managed));
            if (array != null)
            {
                uint newSize = (uint)(array.Length);
                // The current length sits at byte offset 16 of the native string.
                uint oldSize = *(uint*)((byte*)stdString + 16);
                // Shrinking goes through aax, which also rewrites the terminator. Growing asks abg
                // for the shortfall, filled with zero chars.
                if (newSize <= oldSize)
                {
                    aax(stdString, newSize);
                }
                else
                {
                    abg(stdString, newSize - oldSize, (sbyte)0);
                }

                int index = 0;
                if (0 < array.Length)
                {
                    uint* capacity = (uint*)((byte*)stdString + 20);
                    do
                    {
                        sbyte* data = (sbyte*)stdString;
                        // The data pointer is read again after the resize, because a capacity of
                        // 16 or more means the chars live in a heap block whose address is at
                        // offset 0; smaller strings use the inline buffer at offset 0.
                        if (16u <= *capacity)
                        {
                            data = *(sbyte**)stdString;
                        }

                        data[index] = (sbyte)(array[index]);
                        index++;
                    }while (index < array.Length);
                }
            }
        }
    }

    /// <summary>
    /// Compares the part of path from the dot found by adq onward against ext, so ext must include
    /// its own dot. For example, "update.bin" with ".bin" matches. A path where adq finds no
    /// character 46 (ASCII '.') returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool checkExtension(std.dg* path, sbyte* ext)
    {
        sbyte* data = (sbyte*)path;
        if (16u <= *(uint*)((byte*)path + 20))
        {
            data = *(sbyte**)path;
        }

        // adq gets the data pointer, the length, uint.MaxValue as the start offset and character
        // 46; a result of uint.MaxValue is taken to mean not found.
        uint dotPos = adq(data, *(uint*)((byte*)path + 16), uint.MaxValue, 46);
        if (dotPos != uint.MaxValue)
        {
            // An xt result of 0 counts as equal.
            return (byte)((xt(path, dotPos, uint.MaxValue, ext) == 0) ? 1u : 0u) != 0;
        }

        return false;
    }

    /// <summary>
    /// Computes a CRC-8 over size bytes: the initial value is 0, bits are processed from the most
    /// significant end, and 0x1D is XORed in whenever the top bit shifts out. Example: the single
    /// byte 0x01 reaches 0x80 after seven shifts, and the eighth shift gives 0x00 ^ 0x1D = 0x1D. An
    /// empty input returns 0.
    /// </summary>
    internal static byte vx(byte* bytes, uint size)
    {
        byte crc = 0;
        uint index = 0;
        if (0 < size)
        {
            do
            {
                crc = (byte)((int)(*(bytes + index)) ^ crc);
                sbyte bit = 0;
                do
                {
                    if ((crc & 0x80) != 0)
                    {
                        crc = (byte)(((byte)(crc << 1) ^ 0x1D));
                    }
                    else
                    {
                        crc = (byte)(crc << 1);
                    }

                    bit = (sbyte)(bit + 1);
                }while (bit < 8);
                index++;
            }while (index < size);
        }

        return crc;
    }

    /// <summary>
    /// Builds one Transponder per array slot from consecutive 18-byte records in the byte vector
    /// tpsSector. The number of records read is tpList.Length, so the vector must hold at least 18
    /// times that many bytes; nothing checks this.
    /// </summary>
    internal static void vz(GarteRex.Transponder[] tpList, std.du* tpsSector)
    {
        uint count = (uint)(tpList.Length);
        uint index = 0;
        if (0 < count)
        {
            int offset = 0;
            do
            {
                // Record start = vector data pointer + index * 18.
                byte* entry = *(byte**)tpsSector + offset;
                GarteRex.Transponder transponder = new GarteRex.Transponder((int)index);
                // A first byte with its high bit set gives an empty nickname.
                if ((sbyte)(*(entry)) < 0)
                {
                    transponder.NickName = "";
                }
                else if ((sbyte)(*(entry + 3)) != 0)
                {
                    transponder.NickName = new string((sbyte*)entry, 0, 4);
                }
                else
                {
                    transponder.NickName = new string((sbyte*)entry);
                }

                // The 16-bit fields at offsets 4, 6 and 8 are read in native byte order.
                transponder.Frequency = *(ushort*)(entry + 4);
                transponder.RealFrequency = *(ushort*)(entry + 6);
                transponder.SymbolRate = *(ushort*)(entry + 8);
                // Byte 12 is a bit field: bit 0 band, bit 1 polarization, bit 2 voltage, bit 3
                // standard, bit 4 unicable, bits 5 to 7 a DiSEqC count.
                byte band = (byte)(*(entry + 12) & 1);
                transponder.Band = (GarteRex.BAND)band;
                GarteRex.POLARIZATION polarization = (GarteRex.POLARIZATION)((byte)(*(entry + 12) & 2));
                transponder.Polarization = polarization;
                // Voltage and unicable are set only when the frequency is nonzero; otherwise they
                // keep the values the constructor gave them.
                if (transponder.Frequency != 0)
                {
                    byte voltage = (byte)((byte)(*(entry + 12) & 4) >> 2);
                    transponder.voltage = voltage != 0;
                    int unicable = (*(entry + 12) >> 4) & 1;
                    transponder.unicable = unicable != 0;
                }

                GarteRex.DVB_STD standard = (GarteRex.DVB_STD)((byte)((byte)(*(entry + 12) & 8) >> 3));
                transponder.Standard = standard;
                // MER is stored in tenths and level in half units. Example: byte 10 = 75 gives
                // 7.5, and byte 11 = 90 gives 45.0.
                transponder.MinMER = (float)(*(entry + 10) / 10d);
                transponder.MinLevel = (float)(*(entry + 11) * 0.5);
                // The top three bits give 0 to 7, capped at 5, so the DiSEqC bytes read from
                // offset 13 end by byte 17 and stay inside the 18-byte record. Example: flags 0xE0
                // give 7, which becomes 5.
                int diseqcCount = *(entry + 12) >> 5;
                if ((uint)diseqcCount > 5u)
                {
                    diseqcCount = 5;
                }

                transponder.setDiseqBytes(entry + 13, diseqcCount);
                ushort realFrequency = *(ushort*)(entry + 6);
                if (realFrequency != 0)
                {
                    transponder.RealFrequency = realFrequency;
                }
                else
                {
                    transponder.Frequency = *(ushort*)(entry + 4);
                }

                tpList[index] = transponder;
                index++;
                offset += 18;
            }while (index < count);
        }
    }

    /// <summary>
    /// Writes each Transponder back through wb into the same 18-byte slot that vz reads, again for
    /// tpList.Length records with no size check.
    /// </summary>
    internal static void wa(GarteRex.Transponder[] tpList, std.du* tpsSector)
    {
        uint count = (uint)(tpList.Length);
        uint index = 0;
        if (0 < count)
        {
            int offset = 0;
            do
            {
                wb(tpList[index], (tp_t*)(*(byte**)tpsSector + offset));
                index++;
                offset += 18;
            }while (index < count);
        }
    }

    /// <summary>
    /// Gets the ProgressDelegate from the GCHandle word in e and invokes it with p.
    /// </summary>
    internal static void wd(GarteRex.c.__l2.dw* e, int p)
    {
        wu((dx*)e).Invoke(p);
    }

    /// <summary>
    /// Copy construction: ww allocates a second handle to the same delegate, so e and f each own a
    /// handle and each must be freed.
    /// </summary>
    internal static GarteRex.c.__l2.dw* we(GarteRex.c.__l2.dw* e, dx* f)
    {
        ww((dx*)e, f);
        return e;
    }

    /// <summary>
    /// Frees the handle in e through wv.
    /// </summary>
    internal static void wf(GarteRex.c.__l2.dw* e)
    {
        wv((dx*)e);
    }

    [SpecialName]
    internal static GarteRex.c.__l2.dw* we(GarteRex.c.__l2.dw* e, GarteRex.c.__l2.dw* _Unnamed_0)
    {
        ww((dx*)e, (dx*)_Unnamed_0);
        return e;
    }

    internal static void wg(std.dv* e)
    {
        zn((std.ee*)e);
    }

    internal static GarteRex.d.__l2.dz* wi(GarteRex.d.__l2.dz* e, ea* f)
    {
        ws((ea*)e, f);
        return e;
    }

    internal static void wj(GarteRex.d.__l2.dz* e)
    {
        wr((ea*)e);
    }

    [SpecialName]
    internal static GarteRex.d.__l2.dz* wi(GarteRex.d.__l2.dz* e, GarteRex.d.__l2.dz* _Unnamed_0)
    {
        ws((ea*)e, (ea*)_Unnamed_0);
        return e;
    }

    internal static void wk(std.dy* e)
    {
        zk((std.ed*)e);
    }

    /// <summary>
    /// Tears down the stream part that lies 112 bytes into e: yk runs first, then alw on the same
    /// address.
    /// </summary>
    internal static void wn(std.eb* e)
    {
        std.eb* stream = (std.eb*)((byte*)e + 112);
        yk(stream);
        Module1.alw((std.fh*)stream);
    }

    /// <summary>
    /// Same teardown for the stream part at offset 104, with yh instead of yk.
    /// </summary>
    internal static void wo(std.ec* e)
    {
        std.ec* stream = (std.ec*)((byte*)e + 104);
        yh(stream);
        Module1.alw((std.fh*)stream);
    }

    /// <summary>
    /// Values 1 to 3 carry over unchanged; anything else, 0 included, becomes CBootLib state 0.
    /// </summary>
    internal static CBootLib.LedState wp(GarteRex.LedState ls)
    {
        switch (ls)
        {
            case (GarteRex.LedState)1:
                return (CBootLib.LedState)1;
            case (GarteRex.LedState)2:
                return (CBootLib.LedState)2;
            case (GarteRex.LedState)3:
                return (CBootLib.LedState)3;
            default:
                return (CBootLib.LedState)0;
        }
    }

    /// <summary>
    /// The first 32-bit word of e holds a GCHandle. Its Target is cast to the delegate type, so a
    /// different target type raises InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static GarteRex.ModemTransDelegate wq(ea* e)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        return (GarteRex.ModemTransDelegate)((GCHandle)handle).Target;
    }

    /// <summary>
    /// Frees the handle and zeroes the word, so the stored value cannot be used again.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void wr(ea* e)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        ((GCHandle)handle).Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Copies by allocating a new handle to r's target, not by sharing r's handle; the two objects
    /// are then freed independently.
    /// </summary>
    [SpecialName]
    internal static ea* ws(ea* e, ea* r)
    {
        IntPtr handle = new IntPtr(*(int*)r);
        GCHandle source = (GCHandle)handle;
        handle = (IntPtr)GCHandle.Alloc(source.Target);
        *(int*)e = handle.ToInt32();
        return e;
    }

    /// <summary>
    /// A normal GCHandle keeps the delegate reachable while native memory holds only its integer
    /// value.
    /// </summary>
    internal static ea* ws(ea* e, GarteRex.ModemTransDelegate t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(int*)e = handle.ToInt32();
        return e;
    }

    internal static void wt(std.ed* e)
    {
        zk(e);
    }

    /// <summary>
    /// ProgressDelegate counterpart of wq, same layout: the handle is the first 32-bit word of e.
    /// </summary>
    [SecuritySafeCritical]
    internal static GarteRex.ProgressDelegate wu(dx* e)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        return (GarteRex.ProgressDelegate)((GCHandle)handle).Target;
    }

    /// <summary>
    /// Counterpart of wr: frees the handle and zeroes the word.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void wv(dx* e)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        ((GCHandle)handle).Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Counterpart of the ws copy: it gives e its own new handle to r's target.
    /// </summary>
    [SpecialName]
    internal static dx* ww(dx* e, dx* r)
    {
        IntPtr handle = new IntPtr(*(int*)r);
        GCHandle source = (GCHandle)handle;
        handle = (IntPtr)GCHandle.Alloc(source.Target);
        *(int*)e = handle.ToInt32();
        return e;
    }

    /// <summary>
    /// Wraps a ProgressDelegate in a new handle stored in e's first word.
    /// </summary>
    internal static dx* ww(dx* e, GarteRex.ProgressDelegate t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(int*)e = handle.ToInt32();
        return e;
    }

    internal static void wx(std.ee* e)
    {
        zn(e);
    }

    /// <summary>
    /// Element address = begin + _Pos * 16, without a bounds check. Example: position 3 is 48 bytes
    /// past begin.
    /// </summary>
    internal static KeywordInfo* wy(std.ef* e, uint _Pos)
    {
        return (KeywordInfo*)(*(byte**)e + _Pos * 16);
    }

    /// <summary>
    /// The word at 0 is begin and the word at 4 is end; the byte distance divided by 16 is the
    /// element count. Example: 64 bytes give 4 elements.
    /// </summary>
    internal static uint wz(std.ef* e)
    {
        return (uint)((*(int*)((byte*)e + 4) - *(int*)e) >> 4);
    }

    /// <summary>
    /// Reserve: it returns at once when the capacity, (word 8 - word 0) / 16, already covers the
    /// request, and otherwise reallocates through zz.
    /// </summary>
    internal static void xa(std.ef* e, uint _Newcapacity)
    {
        if (_Newcapacity <= (uint)((*(int*)((byte*)e + 8) - *(int*)e) >> 4))
        {
            return;
        }

        // 0xFFFFFFF is the largest count whose size in bytes, count * 16, still fits in 32 bits; a
        // larger request goes to zv.
        if (_Newcapacity > 0xFFFFFFFu)
        {
            zv();
        }

        zz(e, _Newcapacity);
    }

    internal static void xb(std.ef* e)
    {
        zw(e);
    }

    /// <summary>
    /// Three null words form an empty vector, so wz and zx both report 0.
    /// </summary>
    internal static std.ef* xc(std.ef* e)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    /// <summary>
    /// Zeroing the pointer at offset 36 marks the callable wrapper as empty; acd and aci test the
    /// same word.
    /// </summary>
    internal static std.dy* xd(std.dy* e, void* _Unnamed_0)
    {
        *(int*)((byte*)e + 36) = 0;
        return e;
    }

    internal static std.dv* xe(std.dv* e, void* _Unnamed_0)
    {
        *(int*)((byte*)e + 36) = 0;
        return e;
    }

    /// <summary>
    /// Byte address at _Pos from the vector's begin pointer, without a range check.
    /// </summary>
    internal static byte* xf(std.du* e, uint _Pos)
    {
        return *(byte**)e + _Pos;
    }

    /// <summary>
    /// Size in bytes, end minus begin.
    /// </summary>
    internal static uint xg(std.du* e)
    {
        return (uint)(*(int*)((byte*)e + 4) - *(int*)e);
    }

    internal static byte* xh(std.du* e)
    {
        return *(byte**)e;
    }

    /// <summary>
    /// Stores the owning vector pointer in the first word of e.
    /// </summary>
    internal static std.ab.__l2.bo* xk(std.ab.__l2.bo* e, std.du* _This)
    {
        *(std.du**)e = _This;
        return e;
    }

    internal static void xm(std.du* e)
    {
        aab(e);
    }

    /// <summary>
    /// Null begin, end and capacity words: an empty byte vector that owns no memory.
    /// </summary>
    internal static std.du* xn(std.du* e)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static std.eg* xo(std.eg* e)
    {
        return e;
    }

    /// <summary>
    /// Hands the buffer over to the caller and zeroes the stored pointer, so a later xr does not
    /// release it.
    /// </summary>
    internal static unsafe sbyte* xp(msclr.interop.details.eh* e)
    {
        sbyte* buffer = *(sbyte**)e;
        *(int*)e = 0;
        return buffer;
    }

    internal static unsafe sbyte* xq(msclr.interop.details.eh* e)
    {
        return *(sbyte**)e;
    }

    /// <summary>
    /// Passes the held buffer to aok.
    /// </summary>
    internal static unsafe void xr(msclr.interop.details.eh* e)
    {
        Module1.aok(*(void**)e);
    }

    /// <summary>
    /// Gets a buffer of _size bytes from amy and stores its pointer in e.
    /// </summary>
    internal static unsafe msclr.interop.details.eh* xs(msclr.interop.details.eh* e, uint _size)
    {
        *(void**)e = Module1.amy(_size);
        return e;
    }

    /// <summary>
    /// Looks for _Ch from _Off within the current length, using the same inline-or-heap rule for
    /// the data pointer.
    /// </summary>
    internal static unsafe uint xu(std.dg* e, sbyte _Ch, uint _Off)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return adq(data, *(uint*)((byte*)e + 16), _Off, _Ch);
    }

    /// <summary>
    /// Resize with a fill char. Example: length 5 to 8 with 'x' asks abg for 3 chars; length 8 to 5
    /// truncates through aax, which writes the terminator.
    /// </summary>
    internal static unsafe void xx(std.dg* e, uint _Newsize, sbyte _Ch)
    {
        uint size = *(uint*)((byte*)e + 16);
        if (_Newsize <= size)
        {
            aax(e, _Newsize);
        }
        else
        {
            abg(e, _Newsize - size, _Ch);
        }
    }

    internal static unsafe uint xy(std.dg* e)
    {
        return *(uint*)((byte*)e + 16);
    }

    internal static unsafe uint xz(std.dg* e)
    {
        return *(uint*)((byte*)e + 16);
    }

    /// <summary>
    /// Data pointer: the inline buffer at offset 0 while the capacity at offset 20 is below 16,
    /// otherwise the heap pointer stored at offset 0.
    /// </summary>
    internal static unsafe sbyte* ya(std.dg* e)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return data;
    }

    internal static unsafe sbyte* yb(std.dg* e)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return data;
    }

    /// <summary>
    /// Pointer to the char at _Off, with no check against the length.
    /// </summary>
    internal static unsafe sbyte* yc(std.dg* e, uint _Off)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return data + (int)_Off;
    }

    /// <summary>
    /// Forwards the string's char pointer to the char-pointer overload, so the string must stay
    /// alive and unchanged during the call.
    /// </summary>
    internal static unsafe void yg(std.ec* e, std.dg* _Str, int _Mode, int _Prot)
    {
        sbyte* data = (sbyte*)_Str;
        if (16u <= *(uint*)((byte*)_Str + 20))
        {
            data = *(sbyte**)_Str;
        }

        yg(e, data, _Mode, _Prot);
    }

    internal static unsafe void yj(std.eb* e, std.dg* _Str, int _Mode, int _Prot)
    {
        sbyte* data = (sbyte*)_Str;
        if (16u <= *(uint*)((byte*)_Str + 20))
        {
            data = *(sbyte**)_Str;
        }

        yj(e, data, _Mode, _Prot);
    }

    /// <summary>
    /// Takes the converter facet from _Loc. If all reports true for it, the converter slot at
    /// offset 56 is cleared and nothing else happens; otherwise the facet is stored there and amr
    /// is called.
    /// </summary>
    internal static unsafe void ym(std.fb* e, std.locale* _Loc)
    {
        std.er* converter = adu(_Loc);
        if (Module1.all((std.codecvt_base*)converter))
        {
            *(int*)((byte*)e + 56) = 0;
            return;
        }

        *(std.er**)((byte*)e + 56) = converter;
        Module1.amr((std.fc*)e);
    }

    /// <summary>
    /// Sets the buffer of the attached FILE (offset 76). Mode 4 is passed only when the buffer is
    /// null and the count is 0; every other case passes mode 0. On success abn refreshes the state
    /// and e is returned; with no file, or when setvbuf fails, the result is null.
    /// </summary>
    internal static unsafe std.fc* yo(std.fb* e, sbyte* _Buffer, long _Count)
    {
        _iobuf* file = *(_iobuf**)((byte*)e + 76);
        if (file != null)
        {
            int mode;
            if (_Buffer == null && _Count == 0)
            {
                mode = 4;
            }
            else
            {
                mode = 0;
            }

            if (Module1.setvbuf(file, _Buffer, mode, (uint)_Count) == 0)
            {
                abn(e, *(_iobuf**)((byte*)e + 76), (std.fb._Initfl)1);
                return (std.fc*)e;
            }
        }

        return null;
    }

    /// <summary>
    /// Puts a char back, trying three routes in order: stepping back inside the current read area,
    /// ungetc on the file, and finally the one-char slot at offset 60. It returns -1 when none of
    /// them applies.
    /// </summary>
    internal static unsafe int yv(std.fb* e, int _Meta)
    {
        // The first route needs a char before the read position, and _Meta must be -1 or equal
        // that char; then amg moves back one place.
        if (Module1.aml((std.fc*)e) != null && Module1.amm((std.fc*)e) < Module1.aml((std.fc*)e) && ((-1 == _Meta) || (byte)(*(Module1.aml((std.fc*)e) - 1)) == _Meta))
        {
            Module1.amg((std.fc*)e);
            int result;
            // A successful put back of -1 reports 0, so the caller does not see end of file.
            if (_Meta == -1)
            {
                result = 0;
            }
            else
            {
                result = _Meta;
            }

            return result;
        }

        _iobuf* file = *(_iobuf**)((byte*)e + 76);
        if (file != null && (-1 != _Meta))
        {
            // ungetc is tried only when no converter is stored at offset 56.
            if (*(int*)((byte*)e + 56) == 0)
            {
                if (Module1.ungetc((byte)_Meta, file) != -1)
                {
                    return _Meta;
                }
            }

            // Fallback: the char goes into the slot at offset 60 and abj makes that slot the read
            // area. This is refused when aml already returns that slot, since it holds one char
            // only.
            sbyte* putbackBuffer = (sbyte*)e + 60;
            if (Module1.aml((std.fc*)e) != putbackBuffer)
            {
                *putbackBuffer = (sbyte)_Meta;
                abj(e);
                return _Meta;
            }

            return -1;
        }

        // Reached when _Meta is -1 or no file is attached.
        return -1;
    }

    /// <summary>
    /// Releases the C runtime file lock; with no attached file it does nothing.
    /// </summary>
    internal static unsafe void yx(std.fb* e)
    {
        _iobuf* file = *(_iobuf**)((byte*)e + 76);
        if (file != null)
        {
            Module1._unlock_file(file);
        }
    }

    /// <summary>
    /// Takes the C runtime file lock; it must be paired with yx and does nothing when no file is
    /// attached.
    /// </summary>
    internal static unsafe void yy(std.fb* e)
    {
        _iobuf* file = *(_iobuf**)((byte*)e + 76);
        if (file != null)
        {
            Module1._lock_file(file);
        }
    }

    /// <summary>
    /// Stream position as the sum of the two 64-bit fields at offsets 0 and 8.
    /// </summary>
    internal static unsafe long za(std.fd* e)
    {
        return *(long*)((byte*)e + 8) + *(long*)e;
    }

    internal static void zb(std.fl* e)
    {
    }

    internal static void zf(std.fp* e)
    {
    }

    internal static void zg(std.ft* e)
    {
    }

    /// <summary>
    /// The words at 0, 4 and 8 of this vector type hold the first, last and end-of-storage
    /// pointers; the accessors below return their addresses.
    /// </summary>
    internal static unsafe KeywordInfo** zh(std.fu* e)
    {
        return (KeywordInfo**)((byte*)e + 4);
    }

    internal static unsafe KeywordInfo** zi(std.fu* e)
    {
        return (KeywordInfo**)e;
    }

    internal static unsafe KeywordInfo** arv(std.fu* e)
    {
        return (KeywordInfo**)e;
    }

    /// <summary>
    /// Nulls all three pointer words, giving an empty vector.
    /// </summary>
    internal static std.fu* zj(std.fu* e)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    /// <summary>
    /// Empties the callable wrapper by nulling its stored pointer at offset 36.
    /// </summary>
    internal static std.ed* zm(std.ed* e)
    {
        *(int*)((byte*)e + 36) = 0;
        return e;
    }

    internal static std.ee* zp(std.ee* e)
    {
        *(int*)((byte*)e + 36) = 0;
        return e;
    }

    /// <summary>
    /// The fv accessors return the address of the last-element word (offset 4), the first word
    /// (offset 0) or the end word (offset 8).
    /// </summary>
    internal static unsafe byte** zq(std.fv* e)
    {
        return (byte**)((byte*)e + 4);
    }

    internal static unsafe byte** arw(std.fv* e)
    {
        return (byte**)((byte*)e + 4);
    }

    internal static unsafe byte** zr(std.fv* e)
    {
        return (byte**)e;
    }

    internal static unsafe byte** arx(std.fv* e)
    {
        return (byte**)e;
    }

    internal static std.eg* zs(std.fv* e)
    {
        return (std.eg*)e;
    }

    internal static void zt(std.fv* e)
    {
    }

    internal static std.fv* zu(std.fv* e)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    /// <summary>
    /// Capacity in elements: (word 8 - word 0) / 16.
    /// </summary>
    internal static uint zx(std.ef* e)
    {
        return (uint)((*(int*)((byte*)e + 8) - *(int*)e) >> 4);
    }

    /// <summary>
    /// 268435455 is 0xFFFFFFF, the same limit xa enforces.
    /// </summary>
    internal static uint zy(std.ef* e)
    {
        return 268435455u;
    }

    /// <summary>
    /// Allocates exactly _Newcapacity bytes for an empty byte vector. The three words are zeroed
    /// first, so a request of 0 leaves an empty vector and returns false. Example: 100 gives begin
    /// = end = buffer and end of storage = buffer + 100.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool aac(std.du* e, uint _Newcapacity)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        if (_Newcapacity == 0)
        {
            return false;
        }

        // Requests above 0x7FFFFFFF go to aaa before any allocation is made.
        if (_Newcapacity > 0x7FFFFFFF)
        {
            aaa();
        }

        void* buffer;
        // Blocks of 4096 bytes or more come from afz, which aligns them; smaller ones come
        // straight from @new.
        if (_Newcapacity >= 4096)
        {
            buffer = afz(_Newcapacity);
        }
        else
        {
            buffer = @new(_Newcapacity);
        }

        *(byte**)e = (byte*)buffer;
        *(byte**)((byte*)e + 4) = (byte*)buffer;
        *(byte**)((byte*)e + 8) = (byte*)buffer + _Newcapacity;
        return true;
    }

    /// <summary>
    /// Growth rule: the new capacity is the old one plus half of it, or the requested size if that
    /// is larger. Example: old 10 gives 15, so a request of 12 becomes 15 and a request of 20 stays
    /// 20.
    /// </summary>
    internal static uint aad(std.du* e, uint _Newsize)
    {
        uint oldCapacity = (uint)(*(int*)((byte*)e + 8) - *(int*)e);
        uint newCapacity;
        uint half = oldCapacity >> 1;
        // When old + old/2 would pass 0x7FFFFFFF, the requested size is returned as it is.
        if (oldCapacity <= 0x7FFFFFFFu - half)
        {
            uint geometric = half + oldCapacity;
            if (geometric < _Newsize)
            {
                newCapacity = _Newsize;
            }
            else
            {
                newCapacity = geometric;
            }

            return newCapacity;
        }

        return _Newsize;
    }

    internal static void aae(std.du* e, byte* _First, byte* _Last)
    {
    }

    internal static uint aah(std.du* e)
    {
        return (uint)(*(int*)((byte*)e + 8) - *(int*)e);
    }

    internal static uint aai(std.du* e)
    {
        return 0x7FFFFFFF;
    }

    /// <summary>
    /// Returns the pointer to the larger value, compared unsigned; a tie returns _Left. Example: 3
    /// and 7 return _Right.
    /// </summary>
    internal static unsafe uint* aak(uint* _Left, uint* _Right)
    {
        uint* result;
        if ((uint)(*(int*)_Left) >= (uint)(*(int*)_Right))
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }

        return result;
    }

    internal static void aal(std.ft._Bxty* e)
    {
    }

    /// <summary>
    /// An offset equal to the length is accepted; only a larger one goes to acw.
    /// </summary>
    internal static void aan(std.ft* e, uint _Off)
    {
        if (*(uint*)((byte*)e + 16) < _Off)
        {
            acw();
        }
    }

    /// <summary>
    /// True when the capacity is 16 or more, which is when the chars live in a separate heap block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool aao(std.ft* e)
    {
        int result = (*(uint*)((byte*)e + 20) >= 16u) ? 1 : 0;
        return (byte)result != 0;
    }

    internal static unsafe sbyte* aap(std.ft* e)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return data;
    }

    internal static unsafe sbyte* arz(std.ft* e)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return data;
    }

    internal static unsafe std.fz* aaq(std.fz* e, std.fz* _Al)
    {
        return e;
    }

    internal static unsafe std.ft* aar(std.fl* e)
    {
        return (std.ft*)e;
    }

    internal static unsafe std.ft* asa(std.fl* e)
    {
        return (std.ft*)e;
    }

    internal static unsafe std.fz* aas(std.fl* e)
    {
        return (std.fz*)e;
    }

    internal static unsafe std.fz* asb(std.fl* e)
    {
        return (std.fz*)e;
    }

    internal static void aat(std.fl* e)
    {
    }

    /// <summary>
    /// Empty small string: length 0, capacity 15 (the 16-byte inline buffer less its terminator),
    /// and a zero first byte.
    /// </summary>
    internal static void aaw(std.dg* e)
    {
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 15;
        *(sbyte*)e = 0;
    }

    /// <summary>
    /// Sets the length and writes the terminator at that index. The capacity is not checked, so
    /// _Newsize must not exceed it.
    /// </summary>
    internal static void aax(std.dg* e, uint _Newsize)
    {
        *(int*)((byte*)e + 16) = (int)_Newsize;
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        *(data + (int)_Newsize) = 0;
    }

    internal static uint aaz(std.dg* e)
    {
        return 0x7FFFFFFF;
    }

    internal static unsafe sbyte* aba(std.dg* e)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        return data;
    }

    /// <summary>
    /// Counts the bytes up to the terminator and calls the overload that takes an explicit length.
    /// </summary>
    internal static std.dg* abe(std.dg* e, sbyte* _Ptr)
    {
        sbyte* end = _Ptr;
        if (*(_Ptr) != 0)
        {
            do
            {
                end++;
            }while (*(end) != 0);
        }

        int length = (int)(end - _Ptr);
        return abe(e, _Ptr, (uint)length);
    }

    /// <summary>
    /// Switches reading to the one-char slot at offsets 60 to 61. The current read pointers are
    /// first saved at offsets 80 and 84, unless reading already uses the slot, so that abk can
    /// restore them.
    /// </summary>
    internal static unsafe void abj(std.fb* e)
    {
        sbyte* putbackBuffer = (sbyte*)e + 60;
        if (Module1.amm((std.fc*)e) != putbackBuffer)
        {
            *(sbyte**)((byte*)e + 80) = Module1.amm((std.fc*)e);
            *(sbyte**)((byte*)e + 84) = Module1.amj((std.fc*)e);
        }

        Module1.ams((std.fc*)e, putbackBuffer, putbackBuffer, (sbyte*)e + 61);
    }

    /// <summary>
    /// Undoes abj: when reading uses the slot at offset 60, the saved pointers from offsets 80 and
    /// 84 become the read area again.
    /// </summary>
    internal static unsafe void abk(std.fb* e)
    {
        if (Module1.amm((std.fc*)e) == (sbyte*)e + 60)
        {
            sbyte* savedBegin = *(sbyte**)((byte*)e + 80);
            Module1.ams((std.fc*)e, savedBegin, savedBegin, *(sbyte**)((byte*)e + 84));
        }
    }

    /// <summary>
    /// Same converter rule as ym, applied to a facet passed in directly.
    /// </summary>
    internal static unsafe void abl(std.fb* e, std.er* _Newcvt)
    {
        if (Module1.all((std.codecvt_base*)_Newcvt))
        {
            *(int*)((byte*)e + 56) = 0;
            return;
        }

        *(std.er**)((byte*)e + 56) = _Newcvt;
        Module1.amr((std.fc*)e);
    }

    internal static unsafe sbyte* abq(std.fz* e, uint _Count)
    {
        void* result;
        if (_Count >= 4096)
        {
            result = afz(_Count);
        }
        else if (_Count != 0)
        {
            result = @new(_Count);
        }
        else
        {
            result = (void*)0L;
        }

        return (sbyte*)result;
    }

    /// <summary>
    /// Largest element count for 16-byte elements, the same limit as zy.
    /// </summary>
    internal static uint abu(std.gc* _Unnamed_0)
    {
        return 0xFFFFFFFu;
    }

    internal static unsafe KeywordInfo** abv(std.fu* e)
    {
        return (KeywordInfo**)((byte*)e + 8);
    }

    internal static unsafe KeywordInfo** asc(std.fu* e)
    {
        return (KeywordInfo**)((byte*)e + 8);
    }

    internal static unsafe KeywordInfo** aru(std.fu* e)
    {
        return (KeywordInfo**)((byte*)e + 4);
    }

    internal static std.gd* abw(std.fu* e)
    {
        return (std.gd*)e;
    }

    internal static std.gd* asd(std.fu* e)
    {
        return (std.gd*)e;
    }

    internal static std.gc* abx(std.fu* e)
    {
        return (std.gc*)e;
    }

    internal static std.gc* ase(std.fu* e)
    {
        return (std.gc*)e;
    }

    internal static void aby(std.fu* e)
    {
    }

    internal static unsafe void* abz(std.ed* e)
    {
        return e;
    }

    internal static unsafe void aca(std.ed* e, std.ge* _Ptr)
    {
        *(std.ge**)((byte*)e + 36) = _Ptr;
    }

    internal static unsafe std.ge* acb(std.ed* e)
    {
        return *(std.ge**)((byte*)e + 36);
    }

    /// <summary>
    /// True when the stored pointer at offset 36 points at the wrapper itself, meaning the callable
    /// is held inside the object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool acc(std.ed* e)
    {
        return (byte)((*(void**)((byte*)e + 36) == e) ? 1u : 0u) != 0;
    }

    /// <summary>
    /// True when the wrapper holds no callable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool acd(std.ed* e)
    {
        return (byte)((*(int*)((byte*)e + 36) == 0) ? 1u : 0u) != 0;
    }

    internal static unsafe void* ace(std.ee* e)
    {
        return e;
    }

    internal static unsafe void acf(std.ee* e, std.gf* _Ptr)
    {
        *(std.gf**)((byte*)e + 36) = _Ptr;
    }

    internal static unsafe std.gf* acg(std.ee* e)
    {
        return *(std.gf**)((byte*)e + 36);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ach(std.ee* e)
    {
        return (byte)((*(void**)((byte*)e + 36) == e) ? 1u : 0u) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool aci(std.ee* e)
    {
        return (byte)((*(int*)((byte*)e + 36) == 0) ? 1u : 0u) != 0;
    }

    internal static unsafe std.eg* acj(std.gg* e)
    {
        return (std.eg*)e;
    }

    internal static unsafe uint ack(std.eg* _Unnamed_0)
    {
        return uint.MaxValue;
    }

    internal static unsafe byte** acl(std.fv* e)
    {
        return (byte**)((byte*)e + 8);
    }

    internal static unsafe byte** asi(std.fv* e)
    {
        return (byte**)((byte*)e + 8);
    }

    internal static unsafe std.gi* acm(std.fv* e)
    {
        return (std.gi*)e;
    }

    internal static unsafe std.gi* asj(std.fv* e)
    {
        return (std.gi*)e;
    }

    internal static unsafe std.eg* ary(std.fv* e)
    {
        return (std.eg*)e;
    }

    internal static unsafe void aco(std.ef* e, KeywordInfo* _First, KeywordInfo* _Last)
    {
    }

    /// <summary>
    /// Relocates a range of 16-byte elements by byte copy through aeo.
    /// </summary>
    internal static unsafe void acp(std.ef* e, KeywordInfo* _First, KeywordInfo* _Last, KeywordInfo* _Dest)
    {
        aeo(_First, _Last, _Dest, (std.gc*)e);
    }

    internal static unsafe KeywordInfo* acq(std.gc* e, uint _Count)
    {
        uint size = _Count * 16;
        if (_Count > 0xFFFFFFFu)
        {
            size = uint.MaxValue;
        }

        void* result;
        if (size >= 4096)
        {
            result = afz(size);
        }
        else if (size != 0)
        {
            result = @new(size);
        }
        else
        {
            result = (void*)0L;
        }

        return (KeywordInfo*)result;
    }

    internal static unsafe byte* acs(std.eg* e, uint _Count)
    {
        void* result;
        if (_Count >= 4096)
        {
            result = afz(_Count);
        }
        else if (_Count != 0)
        {
            result = @new(_Count);
        }
        else
        {
            result = (void*)0L;
        }

        return (byte*)result;
    }

    internal static unsafe std.ft* act(std.fp* e)
    {
        return (std.ft*)e;
    }

    internal static unsafe std.ft* ask(std.fp* e)
    {
        return (std.ft*)e;
    }

    internal static unsafe std.fz* acu(std.fp* e)
    {
        return (std.fz*)e;
    }

    internal static unsafe std.fz* asl(std.fp* e)
    {
        return (std.fz*)e;
    }

    internal static unsafe sbyte* acv(std.gl* e)
    {
        return *(sbyte**)e;
    }

    internal static unsafe uint acx(std.fz* _Unnamed_0)
    {
        return uint.MaxValue;
    }

    /// <summary>
    /// Writes the string's current data pointer into the iterator f and returns f.
    /// </summary>
    internal static unsafe std.gl* acy(std.dg* e, std.gl* f)
    {
        sbyte* data = (sbyte*)e;
        if (16u <= *(uint*)((byte*)e + 20))
        {
            data = *(sbyte**)e;
        }

        *(sbyte**)f = data;
        return f;
    }

    internal static unsafe std.gd* ada(std.go* e)
    {
        return (std.gd*)e;
    }

    internal static unsafe std.gd* asm(std.go* e)
    {
        return (std.gd*)e;
    }

    internal static unsafe std.gc* adb(std.go* e)
    {
        return (std.gc*)e;
    }

    internal static unsafe std.gc* asn(std.go* e)
    {
        return (std.gc*)e;
    }

    internal static unsafe void* asf(std.ed* e)
    {
        return e;
    }

    internal static unsafe void* asg(std.ee* e)
    {
        return e;
    }

    internal static unsafe std.gi* adc(std.gg* e)
    {
        return (std.gi*)e;
    }

    internal static unsafe std.gi* aso(std.gg* e)
    {
        return (std.gi*)e;
    }

    internal static unsafe std.eg* ash(std.gg* e)
    {
        return (std.eg*)e;
    }

    internal static unsafe void ade(std.ef* e, KeywordInfo* _First, KeywordInfo* _Last, KeywordInfo* _Dest, std.bt _Unnamed_3)
    {
        aeo(_First, _Last, _Dest, (std.gc*)e);
    }

    internal static unsafe sbyte* adf(std.gp* e)
    {
        return *(sbyte**)e;
    }

    /// <summary>
    /// Stores the char pointer in the iterator; the container argument is not used.
    /// </summary>
    internal static unsafe std.gl* adg(std.gl* e, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(sbyte**)e = _Parg;
        return e;
    }

    internal static unsafe std.gp* adh(std.gp* e, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(sbyte**)e = _Parg;
        return e;
    }

    /// <summary>
    /// Returns the pointer to the smaller value, compared unsigned; a tie returns _Left.
    /// </summary>
    internal static unsafe uint* adi(uint* _Left, uint* _Right)
    {
        uint* result;
        if ((uint)(*(int*)_Right) >= (uint)(*(int*)_Left))
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }

        return result;
    }

    internal static unsafe byte* adl(byte* _Ptr)
    {
        return _Ptr;
    }

    internal static std.fv* ado(std.fv* e, std.eg* _Al)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static unsafe sbyte* ads(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static std.go* adv(std.go* e, std._Zero_then_variadic_args_t _Unnamed_0)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static std.gg* adw(std.gg* e, std._Zero_then_variadic_args_t _Unnamed_0)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static unsafe void adx(byte* _First, byte* _Last, std.eg* _Al)
    {
    }

    internal static unsafe sbyte** aec(sbyte** _Val)
    {
        return _Val;
    }

    internal static unsafe void aed(std.fz* _Unnamed_0, sbyte** _Ptr)
    {
    }

    /// <summary>
    /// Copies the first 32-bit word of _Val into _Ptr.
    /// </summary>
    internal static unsafe void aeh(std.fz* _Unnamed_0, sbyte** _Ptr, sbyte** _Val)
    {
        *(int*)_Ptr = *(int*)_Val;
    }

    internal static unsafe std.ft* aei(std.ft* _Val)
    {
        return _Val;
    }

    internal static unsafe std.er* aej(std.er* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The same size rule as abq, for a raw byte count.
    /// </summary>
    internal static unsafe void* aek(uint _Bytes)
    {
        if (_Bytes >= 4096)
        {
            return afz(_Bytes);
        }

        if (_Bytes != 0)
        {
            return @new(_Bytes);
        }

        return (void*)0L;
    }

    internal static unsafe void ael(KeywordInfo* _First, KeywordInfo* _Last, std.gc* _Al)
    {
    }

    /// <summary>
    /// Same saturating size as acq: for example 2 elements give 32 bytes, and counts above
    /// 0xFFFFFFF give uint.MaxValue.
    /// </summary>
    internal static uint aem(uint _Count)
    {
        uint size = _Count * 16;
        uint result;
        if (_Count <= 0xFFFFFFFu)
        {
            result = size;
        }
        else
        {
            result = uint.MaxValue;
        }

        size = result;
        return size;
    }

    internal static unsafe sbyte* aen(sbyte* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Moves the bytes between _First and _Last to _Dest with memmove and returns the end of the
    /// copy. Example: three elements move 48 bytes and return _Dest + 48.
    /// </summary>
    internal static unsafe KeywordInfo* aeo(KeywordInfo* _First, KeywordInfo* _Last, KeywordInfo* _Dest, std.gc* _Al)
    {
        uint size = (uint)((byte*)_Last - (byte*)_First);
        Module1.memmove(_Dest, _First, size);
        return (KeywordInfo*)((byte*)_Dest + size);
    }

    /// <summary>
    /// Element count between two iterators, the byte distance divided by 16.
    /// </summary>
    internal static unsafe int aep(KeywordInfo** _First, KeywordInfo** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) >> 4;
    }

    /// <summary>
    /// Hands over ownership: the facet pointer is returned and the holder is zeroed.
    /// </summary>
    internal static unsafe std._Facet_base* aeq(std.gy* e)
    {
        std._Facet_base* result = *(std._Facet_base**)e;
        *(int*)e = 0;
        return result;
    }

    internal static std.gd* aes(std.gd* e)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static std.gi* aet(std.gi* e)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static std.gc* aeu(std.gc* e)
    {
        return e;
    }

    internal static unsafe void aev(std.du* e, byte* _Unnamed_0, byte* _Unnamed_1)
    {
    }

    internal static unsafe void aex(std.du* e, byte* _First, byte* _Last, byte* _Dest)
    {
        agh(_First, _Last, _Dest, (std.eg*)e);
    }

    internal static unsafe std.fz* afb(std.fz* e)
    {
        return e;
    }

    internal static unsafe std._Facet_base** afc(std.gz* e)
    {
        return (std._Facet_base**)e;
    }

    internal static unsafe std.ha* afd(std.gz* e)
    {
        return (std.ha*)e;
    }

    internal static unsafe std._Facet_base* afe(std.gy* e)
    {
        return *(std._Facet_base**)e;
    }

    internal static unsafe void afg(std.du* e, byte* _First, byte* _Last, byte* _Dest, std.bt _Unnamed_3)
    {
        agh(_First, _Last, _Dest, (std.eg*)e);
    }

    internal static unsafe std.ft._Bxty* afh(std.ft._Bxty* e)
    {
        return e;
    }

    internal static unsafe std._Facet_base** afi(std.hb* e)
    {
        return (std._Facet_base**)e;
    }

    internal static unsafe std.ha* afj(std.hb* e)
    {
        return (std.ha*)e;
    }

    internal static unsafe std._Facet_base** asp(std.gz* e)
    {
        return (std._Facet_base**)e;
    }

    internal static unsafe std._Facet_base** asq(std.hb* e)
    {
        return (std._Facet_base**)e;
    }

    internal static unsafe std.gy* afk(std.gy* e, std._Facet_base* _Ptr)
    {
        *(std._Facet_base**)e = _Ptr;
        return e;
    }

    internal static unsafe GarteRex.c.__l2.dw* afl(GarteRex.c.__l2.dw* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the pointer that aie returns for _Val in the wrapper's slot at offset 36.
    /// </summary>
    internal static unsafe void afm(std.ee* e, GarteRex.c.__l2.dw* _Val)
    {
        *(void**)((byte*)e + 36) = aie(_Val);
    }

    internal static unsafe GarteRex.d.__l2.dz* afn(GarteRex.d.__l2.dz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void afo(std.ed* e, GarteRex.d.__l2.dz* _Val)
    {
        *(void**)((byte*)e + 36) = aig(_Val);
    }

    internal static unsafe std.eg* afr(std.eg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.gg* afs(std.gg* e, std._One_then_variadic_args_t _Unnamed_0, std.eg* _Val1)
    {
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = 0;
        *(int*)((byte*)e + 8) = 0;
        return e;
    }

    internal static unsafe std.fz* aft(std.fz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void afv(byte* A_0, byte* A_1, std.eg* A_2, std.bt A_3)
    {
    }

    internal static unsafe sbyte** afy(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Gives a block whose address is a multiple of 32. It requests 35 extra bytes, rounds the
    /// address down after adding 35, and stores the raw address in the 4 bytes just before the
    /// block. Example: a raw address of 0x1004 gives 0x1020, with 0x1004 stored at 0x101C. The gap
    /// is always at least 4 bytes.
    /// </summary>
    internal static unsafe void* afz(uint _Bytes)
    {
        uint paddedSize = _Bytes + 35;
        uint size;
        // If adding 35 wraps around, uint.MaxValue is requested instead, so the size cannot
        // shrink.
        if (paddedSize > _Bytes)
        {
            size = paddedSize;
        }
        else
        {
            size = uint.MaxValue;
        }

        // The address is handled as a 32-bit value.
        uint rawAddress = (uint)@new(size);
        if (rawAddress != 0)
        {
            void* aligned = (void*)((rawAddress + 35) & 0xFFFFFFE0u);
            *(uint*)((byte*)aligned - 4) = rawAddress;
            return aligned;
        }

        // A null allocation is passed to _invalid_parameter_noinfo_noreturn; the null return after
        // it is reached only if that call returns.
        Module1._invalid_parameter_noinfo_noreturn();
        return null;
    }

    internal static unsafe void aga(KeywordInfo* _Unnamed_0, KeywordInfo* _Unnamed_1, std.gc* _Unnamed_2, std.bt _Unnamed_3)
    {
    }

    internal static unsafe KeywordInfo* agb(KeywordInfo* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe int agc(KeywordInfo** _First, KeywordInfo** _Last, std.random_access_iterator_tag _Unnamed_2)
    {
        return (int)((byte*)*_Last - (byte*)*_First) >> 4;
    }

    internal static unsafe KeywordInfo* agd(KeywordInfo* _Src, int _Unnamed_1)
    {
        return _Src;
    }

    internal static unsafe std._Really_trivial_ptr_iterator_tag* age(std._Really_trivial_ptr_iterator_tag* e, KeywordInfo** _Unnamed_0, KeywordInfo** _Unnamed_1)
    {
        return e;
    }

    internal static unsafe KeywordInfo* agf(KeywordInfo* _First, KeywordInfo* _Last, KeywordInfo* _Dest, std.gc* _Unnamed_3, std._Really_trivial_ptr_iterator_tag _Unnamed_4, std.bt _Unnamed_5)
    {
        uint size = (uint)((byte*)_Last - (byte*)_First);
        Module1.memmove(_Dest, _First, size);
        return (KeywordInfo*)((byte*)_Dest + size);
    }

    internal static unsafe void agg(KeywordInfo** _It, KeywordInfo* _UIt)
    {
        *_It = _UIt;
    }

    internal static unsafe byte* agh(byte* _First, byte* _Last, byte* _Dest, std.eg* _Al)
    {
        uint size = (uint)(_Last - _First);
        Module1.memmove(_Dest, _First, size);
        return _Dest + size;
    }

    internal static unsafe int agi(byte** _First, byte** _Last)
    {
        return (int)(*_Last - *_First);
    }

    /// <summary>
    /// Destroys a wrapper whose delegate handle lies at offset 4, and frees the 8-byte wrapper
    /// block only when _Dealloc is true.
    /// </summary>
    internal static unsafe void agj(std.hc* e, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        ea* callable = (ea*)((byte*)e + 4);
        wr(callable);
        if (_Dealloc)
        {
            delete(e, 8);
        }
    }

    internal static unsafe void* agk(std.hc* e)
    {
        return (byte*)e + 4;
    }

    /// <summary>
    /// Hands the callable stored at offset 4 to ahv and returns its result.
    /// </summary>
    internal static unsafe std.ge* agn(std.hc* e, void* _Where)
    {
        return (std.ge*)ahv((GarteRex.d.__l2.dz*)((byte*)e + 4));
    }

    internal static unsafe void ago(std.hd* e, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        dx* callable = (dx*)((byte*)e + 4);
        wv(callable);
        if (_Dealloc)
        {
            delete(e, 8);
        }
    }

    internal static unsafe void* agp(std.hd* e)
    {
        return (byte*)e + 4;
    }

    internal static unsafe std.gf* ags(std.hd* e, void* _Where)
    {
        return (std.gf*)ahw((GarteRex.c.__l2.dw*)((byte*)e + 4));
    }

    /// <summary>
    /// Bit 0 of A_0 decides whether the 8-byte block is freed after the handle is released; e is
    /// returned either way.
    /// </summary>
    internal static unsafe void* agt(std.hc* e, uint A_0)
    {
        ea* callable = (ea*)((byte*)e + 4);
        wr(callable);
        if ((A_0 & 1) != 0)
        {
            delete(e, 8);
        }

        return e;
    }

    /// <summary>
    /// ProgressDelegate counterpart of agt, with the handle at offset 4.
    /// </summary>
    internal static unsafe void* agu(std.hd* e, uint A_0)
    {
        dx* callable = (dx*)((byte*)e + 4);
        wv(callable);
        if ((A_0 & 1) != 0)
        {
            delete(e, 8);
        }

        return e;
    }

    internal static unsafe void agv(std.hc* e)
    {
        ea* callable = (ea*)((byte*)e + 4);
        wr(callable);
    }

    internal static unsafe void agw(std.hd* e)
    {
        wv((dx*)((byte*)e + 4));
    }

    internal static unsafe std.ge* agx(std.hc* e, void* A_0, std.bt A_1)
    {
        return (std.ge*)ahv((GarteRex.d.__l2.dz*)((byte*)e + 4));
    }

    internal static unsafe std.gf* agy(std.hd* e, void* A_0, std.bt A_1)
    {
        return (std.gf*)ahw((GarteRex.c.__l2.dw*)((byte*)e + 4));
    }

    internal static unsafe std.gz* agz(std.gz* e, std._Facet_base* _Ptr)
    {
        *(std._Facet_base**)e = _Ptr;
        return e;
    }

    /// <summary>
    /// aha and ahe always return true, whatever the argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool aha(GarteRex.c.__l2.dw* _Arg)
    {
        return true;
    }

    /// <summary>
    /// Invokes the ProgressDelegate held at offset 4 with the int at f.
    /// </summary>
    internal static unsafe void ahb(std.hd* e, int* f)
    {
        wu((dx*)((byte*)e + 4)).Invoke(*f);
    }

    internal static unsafe GarteRex.c.__l2.dw* ahc(GarteRex.c.__l2.dw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ahd(std.ee* e, GarteRex.c.__l2.dw* _Val, std.bt _Unnamed_1)
    {
        *(void**)((byte*)e + 36) = aie(_Val);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ahe(GarteRex.d.__l2.dz* _Arg)
    {
        return true;
    }

    /// <summary>
    /// Dereferences each argument and passes them to wh; the bool is read as a raw byte, so any
    /// nonzero value counts as true.
    /// </summary>
    internal static unsafe void ahf(std.hc* e, bool* f, sbyte** m, int* n)
    {
        wh((GarteRex.d.__l2.dz*)((byte*)e + 4), *(byte*)f != 0, *m, *n);
    }

    internal static unsafe GarteRex.d.__l2.dz* ahg(GarteRex.d.__l2.dz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ahh(std.ed* e, GarteRex.d.__l2.dz* _Val, std.bt _Unnamed_1)
    {
        *(void**)((byte*)e + 36) = aig(_Val);
    }

    internal static unsafe KeywordInfo* ahj(KeywordInfo* _First, KeywordInfo* _Last, KeywordInfo* _Dest)
    {
        uint size = (uint)((byte*)_Last - (byte*)_First);
        Module1.memmove(_Dest, _First, size);
        return (KeywordInfo*)((byte*)_Dest + size);
    }

    internal static unsafe byte* ahk(byte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe int ahl(byte** _First, byte** _Last, std.random_access_iterator_tag _Unnamed_2)
    {
        return (int)(*_Last - *_First);
    }

    internal static unsafe byte* ahm(byte* _Src, int _Unnamed_1)
    {
        return _Src;
    }

    internal static unsafe std._Really_trivial_ptr_iterator_tag* ahn(std._Really_trivial_ptr_iterator_tag* e, byte** _Unnamed_0, byte** _Unnamed_1)
    {
        return e;
    }

    internal static unsafe byte* aho(byte* _First, byte* _Last, byte* _Dest, std.eg* _Unnamed_3, std._Really_trivial_ptr_iterator_tag _Unnamed_4, std.bt _Unnamed_5)
    {
        uint size = (uint)(_Last - _First);
        Module1.memmove(_Dest, _First, size);
        return _Dest + size;
    }

    internal static unsafe void ahp(byte** _It, byte* _UIt)
    {
        *_It = _UIt;
    }

    internal static unsafe GarteRex.d.__l2.dz* ahr(GarteRex.d.__l2.dz* _Val)
    {
        return _Val;
    }

    internal static unsafe GarteRex.c.__l2.dw* aht(GarteRex.c.__l2.dw* _Val)
    {
        return _Val;
    }

    internal static unsafe std.ge* ahx(std.ge* e)
    {
        return e;
    }

    internal static unsafe GarteRex.d.__l2.dz* art(GarteRex.d.__l2.dz* e, GarteRex.d.__l2.dz* _Unnamed_0)
    {
        ws((ea*)e, (ea*)_Unnamed_0);
        return e;
    }

    internal static unsafe std.gf* ahy(std.gf* e)
    {
        return e;
    }

    internal static unsafe GarteRex.c.__l2.dw* ars(GarteRex.c.__l2.dw* e, GarteRex.c.__l2.dw* _Unnamed_0)
    {
        ww((dx*)e, (dx*)_Unnamed_0);
        return e;
    }

    internal static unsafe int* ahz(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* aia(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** aib(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the first 32-bit word of f into e.
    /// </summary>
    internal static unsafe std.hb* aic(std.hb* e, std._Zero_then_variadic_args_t _Unnamed_0, std._Facet_base** f)
    {
        *(int*)e = *(int*)f;
        return e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool aha(GarteRex.c.__l2.dw* A_0, std.cl A_1)
    {
        return true;
    }

    internal static unsafe void aid(GarteRex.c.__l2.dw* e, int* f)
    {
        wu((dx*)e).Invoke(*f);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ahe(GarteRex.d.__l2.dz* A_0, std.cl A_1)
    {
        return true;
    }

    internal static unsafe void aif(GarteRex.d.__l2.dz* e, bool* f, sbyte** m, int* n)
    {
        wh(e, *(byte*)f != 0, *m, *n);
    }

    internal static unsafe byte* aih(byte* _First, byte* _Last, byte* _Dest)
    {
        uint size = (uint)(_Last - _First);
        Module1.memmove(_Dest, _First, size);
        return _Dest + size;
    }

    internal static unsafe GarteRex.d.__l2.dz* aii(GarteRex.d.__l2.dz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GarteRex.c.__l2.dw* aik(GarteRex.c.__l2.dw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GarteRex.c.__l2.dw* aim(GarteRex.c.__l2.dw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ain(GarteRex.c.__l2.dw* _Obj, int* e)
    {
        wu((dx*)_Obj).Invoke(*e);
    }

    internal static unsafe GarteRex.d.__l2.dz* aio(GarteRex.d.__l2.dz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void aip(GarteRex.d.__l2.dz* _Obj, bool* e, sbyte** f, int* m)
    {
        wh(_Obj, *(byte*)e != 0, *f, *m);
    }

    internal static unsafe std._Facet_base** aiq(std._Facet_base** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void air(GarteRex.c.__l2.dw* _Obj, int* e)
    {
        wu((dx*)_Obj).Invoke(*e);
    }

    internal static unsafe void ais(GarteRex.d.__l2.dz* _Obj, bool* e, sbyte** f, int* m)
    {
        wh(_Obj, *(byte*)e != 0, *f, *m);
    }

    /// <summary>
    /// True for the digits 0 to 9 and for the letters a to f in either case.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isHexChar([MarshalAs(UnmanagedType.U2)] char ch)
    {
        int result;
        if (!((ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F')))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (byte)result != 0;
    }

    /// <summary>
    /// Value of one hex digit: '7' gives 7, 'c' gives 12 and 'C' gives 12. Any other char returns
    /// 0, the same as '0', so only isHexChar can tell the two apart.
    /// </summary>
    internal static sbyte charToHexBin([MarshalAs(UnmanagedType.U2)] char ch)
    {
        if (ch >= '0' && ch <= '9')
        {
            return (sbyte)(ch - 48);
        }

        if (ch >= 'a' && ch <= 'f')
        {
            return (sbyte)(ch - 87);
        }

        if (ch >= 'A' && ch <= 'F')
        {
            return (sbyte)(ch - 55);
        }

        return 0;
    }

    /// <summary>
    /// Walks records laid out as tag, length, value, until a tag byte of 255. On a match it stores
    /// the length (when length is not null) and returns the address of the value. Example: bytes
    /// 1,2,A,B,5,1,C,255 with key 5 skip the first record and return a pointer to C with length 1.
    /// The scan has no bound besides the 255 tag, and key 255 is never found.
    /// </summary>
    internal static unsafe byte* aiv(int key, byte* p, byte* length)
    {
        byte tag = *(p);
        while (tag != 255)
        {
            if (tag == key)
            {
                if (length != null)
                {
                    *length = *(p + 1);
                }

                return p + 2;
            }

            p = p + *(p + 1) + 2;
            tag = *(p);
        }

        return null;
    }

    /// <summary>
    /// Does the same as toStdString: ASCII conversion, exact resize, then a byte copy; a null
    /// string leaves the target unchanged.
    /// </summary>
    internal static unsafe void aix(string @managed, std.dg* stdString)
    {
        if (!(@managed == null))
        {
            byte[] array = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, Encoding.Unicode.GetBytes(@managed));
            if (array != null)
            {
                uint newSize = (uint)(array.Length);
                uint oldSize = *(uint*)((byte*)stdString + 16);
                if (newSize <= oldSize)
                {
                    aax(stdString, newSize);
                }
                else
                {
                    abg(stdString, newSize - oldSize, (sbyte)0);
                }

                int index = 0;
                if (0 < array.Length)
                {
                    uint* capacity = (uint*)((byte*)stdString + 20);
                    do
                    {
                        sbyte* data = (sbyte*)stdString;
                        if (16u <= *capacity)
                        {
                            data = *(sbyte**)stdString;
                        }

                        data[index] = (sbyte)(array[index]);
                        index++;
                    }while (index < array.Length);
                }
            }
        }
    }

    /// <summary>
    /// Fills a placeholder in sb. The form "%TAG" is replaced by value. The form "%nnTAG" is
    /// replaced by value cut to nn chars. Example: "Name: %4NAME" with value "Satellite" becomes
    /// "Name: Sate".
    /// </summary>
    internal static void aiy(StringBuilder sb, string tag, string value)
    {
        string text = sb.ToString();
        string oldValue = tag.Insert(0, "%");
        int tagIndex = text.IndexOf(tag);
        // Only the first occurrence of tag is examined; a tag at index 0 or not found at all
        // leaves sb unchanged, since no '%' can come before it.
        if (tagIndex <= 0)
        {
            return;
        }
        else
        {
            // With '%' directly before the tag, every "%TAG" in sb is replaced by the full value.
            if ('%' == text[tagIndex - 1])
            {
                sb.Replace(oldValue, value);

                return;
            }

            int i = tagIndex - 1;
            StringBuilder stringBuilder = new StringBuilder();
            if (i >= 0)
            {
                // Collects the run of digits in front of the tag, stepping backward and keeping
                // their order.
                while (char.IsDigit(text[i]))
                {
                    stringBuilder.Insert(0, text[i]);
                    i = i - 1;
                    if (i < 0)
                    {
                        break;
                    }
                }
            }

            // The digits count only when a '%' comes right before them; otherwise sb is left
            // unchanged.
            if (i >= 0 && '%' == text[i])
            {
                // The digit run is never empty here. Convert.ToByte throws OverflowException for
                // counts above 255.
                byte maxLength = Convert.ToByte(stringBuilder.ToString(), 10);
                stringBuilder.Insert(0, text[i]);
                stringBuilder.Append(tag);
                // A limit of 0, or a value no longer than the limit, puts in the full value.
                if (0 < maxLength && maxLength < value.Length)
                {
                    sb.Replace(stringBuilder.ToString(), value.Remove((int)maxLength));
                }
                else
                {
                    sb.Replace(stringBuilder.ToString(), value);
                }
            }
        }
    }

    /// <summary>
    /// Forwards the wide-string search to asr.
    /// </summary>
    internal static char* wcsstr(char* _String, char* _SubStr)
    {
        return asr(_String, _SubStr);
    }

    /// <summary>
    /// Entry point. If any argument equals "FULL_VERSION" exactly (the match is case-sensitive),
    /// the main form is built in full mode; other arguments are ignored.
    /// </summary>
    [STAThread]
    internal static int Main(string[] args)
    {
        bool fullVersion = false;
        int index = 0;
        if (0 < args.Length)
        {
            while (true)
            {
                bool isFull;
                // Once the flag is set, later arguments cannot clear it.
                if (!(args[index] == "FULL_VERSION"))
                {
                    isFull = fullVersion;
                }
                else
                {
                    isFull = true;
                }

                fullVersion = isFull;
                index = index + 1;
                if (index >= args.Length)
                {
                    break;
                }
            }
        }

        // Visual styles are enabled before the first form is created; Application.Run blocks until
        // that form closes, and only then does Main return 0.
        Application.EnableVisualStyles();
        Application.Run((Form)new GarteRex.MainFormImpl(fullVersion));
        return 0;
    }

    /// <summary>
    /// Used when cleanup after a failed load throws as well; both exceptions are kept in the one
    /// that is raised.
    /// </summary>
    internal static void aja(Exception innerException, Exception nestedException)
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Raises the module load failure, either with the message alone or with the message and the
    /// cause.
    /// </summary>
    internal static void ajb(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ajb(string errorMessage, Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to the list that b.ModuleUninitializer calls when the module unloads.
    /// </summary>
    internal static void ajc(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Copies a native GUID field by field: a 32-bit value at offset 0, 16-bit values at offsets 4
    /// and 6, then 8 single bytes.
    /// </summary>
    [SecuritySafeCritical]
    internal static Guid ajd(_GUID* guid)
    {
        Guid result = new Guid(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
        return result;
    }

    /// <summary>
    /// True only when the stored startup reason is above 1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        return __scrt_native_dllmain_reason > 1u;
    }

    /// <summary>
    /// Keeps a boxed int.MaxValue reachable until this call and returns 0; the cookie is not used.
    /// </summary>
    [SecuritySafeCritical]
    internal static int ajg(void* cookie)
    {
        GC.KeepAlive((object)int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when ajh holds and sv is clear, or when aji holds, tc is clear and native startup is
    /// still uninitialized.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [SecuritySafeCritical]
    internal static bool ajj()
    {
        int result;
        if (ajh() && !sv || (aji() && !tc && __scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_is_uninitialized))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ajk()
    {
        return ss;
    }

    /// <summary>
    /// ajm through ajs each return one of the shared statics above to zero or b.Progress._0.
    /// </summary>
    internal static void ajm()
    {
        sx = 0;
    }

    internal static void ajn()
    {
        sp = 0;
    }

    internal static void ajo()
    {
        ta = false;
    }

    internal static void ajp()
    {
        tb = b.Progress._0;
    }

    internal static void ajq()
    {
        sy = b.Progress._0;
    }

    internal static void ajr()
    {
        sm = b.Progress._0;
    }

    internal static void ajs()
    {
        sq = b.Progress._0;
    }

    /// <summary>
    /// Stores the message in e before ajl runs, so if ajl throws, the text that akh reads back
    /// through aki names this step.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void aju(b.LanguageSupport* e)
    {
        akj((kt*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ajl();
    }

    /// <summary>
    /// Sets the step message, then registers akd to run on module unload.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ajy(b.LanguageSupport* e)
    {
        akj((kt*)e, "The C++ module failed to load during registration for the unload events.\n");
        ajc(akd);
    }

    [SecurityCritical]
    internal static void aka()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callbacks and clears sv. When sz shows that native startup was done, it also
    /// calls _cexit, marks native startup as uninitialized and clears sz. Finally it clears tc and
    /// returns 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int akb(void* cookie)
    {
        _exit_callback();
        sv = false;
        if (sz)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_is_uninitialized;
            sz = false;
        }

        tc = false;
        return 0;
    }

    /// <summary>
    /// Unload handler. The swap of sp to 1 lets only the first call do the work, even if several
    /// unload events arrive. The exit callbacks always run, and akc runs too when this was the last
    /// counted domain.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void akd(object _param0, EventArgs _param1)
    {
        if (sx != 0 && System.Threading.Interlocked.Exchange(ref sp, 1) == 0)
        {
            // The count must be decremented before aka runs, so that the last-unload decision is
            // already fixed.
            bool lastUnload = System.Threading.Interlocked.Decrement(ref sw) == 0;
            aka();
            if (lastUnload)
            {
                akc();
            }
        }
    }

    /// <summary>
    /// Cleanup after a failed load: it undoes the domain count and runs the exit callbacks. If that
    /// cleanup throws, aja raises one exception that carries both the original cause and the new
    /// one.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void ake(b.LanguageSupport* e, Exception innerException)
    {
        try
        {
            bool lastUnload = System.Threading.Interlocked.Decrement(ref sw) == 0;
            aka();
            if (lastUnload)
            {
                akc();
            }
        }
        catch (Exception ex)
        {
            aja(innerException, ex);
        }
    }

    /// <summary>
    /// akl gives e a fresh handle with a null target, which later akj calls fill with step
    /// messages.
    /// </summary>
    [SecurityCritical]
    internal static unsafe b.LanguageSupport* akf(b.LanguageSupport* e)
    {
        akl((kt*)e);
        return e;
    }

    [SecurityCritical]
    internal static unsafe void akg(b.LanguageSupport* e)
    {
        akk((kt*)e);
    }

    /// <summary>
    /// Loads the module. Before each step a message is stored in e, the domain count sw is
    /// incremented, and ajz runs. On failure the count is undone when it had been taken, and the
    /// error is raised as a load exception carrying the stored message.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void akh(b.LanguageSupport* e)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            akj((kt*)e, "The C++ module failed to load.\n");
            // The increment and flag = true happen in the finally of a constrained region, so a
            // thread abort cannot leave the count raised with the flag unset.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref sw);
                flag = true;
            }

            ajz(e);
        }
        catch (Exception ex)
        {
            // Cleanup runs only when sw was actually incremented.
            if (flag)
            {
                ake(e, ex);
            }

            ajb(aki((kt*)e), ex);
        }
    }

    /// <summary>
    /// Returns the string target of the handle held in the first word of e.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string aki(kt* e)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        return (string)((GCHandle)handle).Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle and allocates nothing, so akl must have run
    /// first.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe kt* akj(kt* e, string t)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = t;
        return e;
    }

    /// <summary>
    /// Frees the handle and zeroes the word.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void akk(kt* e)
    {
        IntPtr handle = new IntPtr(*(int*)e);
        ((GCHandle)handle).Free();
        *(int*)e = 0;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe kt* akl(kt* e)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)e = handle.ToInt32();
        return e;
    }

    /// <summary>
    /// Node layout: the next pointer at offset 0 and the facet pointer at offset 4.
    /// </summary>
    internal static unsafe std._Fac_node* akm(std._Fac_node* e, std._Fac_node* _Nextarg, std._Facet_base* _Facptrarg)
    {
        *(std._Fac_node**)e = _Nextarg;
        *(std._Facet_base**)((byte*)e + 4) = _Facptrarg;
        return e;
    }

    /// <summary>
    /// Empties the shared facet list headed by to: each node is unlinked before akn handles it and
    /// its 8 bytes are freed, so to ends up null.
    /// </summary>
    internal static unsafe void ako(std._Fac_tidy_reg_t* e)
    {
        if (!(to == null))
        {
            do
            {
                std._Fac_node* node = to;
                to = *(std._Fac_node**)to;
                akn(node);
                delete(node, 8);
            }while (to != null);
        }
    }

    /// <summary>
    /// Frees the node's 8 bytes after akn only when bit 0 of A_0 is set.
    /// </summary>
    internal static unsafe void* akp(std._Fac_node* e, uint A_0)
    {
        akn(e);
        if ((A_0 & 1) != 0)
        {
            delete(e, 8u);
        }

        return e;
    }

    /// <summary>
    /// Registers akr to run at exit through _atexit_m.
    /// </summary>
    internal static unsafe void akq()
    {
        _atexit_m(&akr);
    }

    /// <summary>
    /// Pushes _This onto the front of the facet list: the new node points to the old head and
    /// becomes the head. constructed is set on both branches, so the finally frees the node only if
    /// an exception leaves the try.
    /// </summary>
    internal static void aks(std._Facet_base* _This)
    {
        std._Fac_node* node = (std._Fac_node*)@new(8u);
        bool constructed = false;
        std._Fac_node* result;
        try
        {
            if (!(node == null))
            {
                *(std._Fac_node**)node = to;
                *(std._Facet_base**)((byte*)node + 4) = _This;
                result = node;
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(node, 8u);
            }
        }

        to = result;
    }

    /// <summary>
    /// Forwards to the overload that takes the count as uint.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void __ehvec_dtor(void* ptr, uint size, int count, delegate*<void*, void> destructor)
    {
        __ehvec_dtor(ptr, size, (uint)count, destructor);
    }

    /// <summary>
    /// Rebuilds the GCHandle from the raw pointer in ts and returns it boxed, or returns null when
    /// ts is null.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ValueType aku()
    {
        if (ts != null)
        {
            IntPtr handle = new IntPtr(ts);
            return (ValueType)GCHandle.FromIntPtr(handle);
        }

        return null;
    }

    /// <summary>
    /// Clears ts, then passes value on to akw.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void akv(object value)
    {
        ts = null;
        akw(value);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool akz()
    {
        int result;
        if (akx() == null)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (byte)result != 0;
    }

    /// <summary>
    /// Takes one reference on the at-exit lock. The first call creates the lock object and resets
    /// tt, and every call adds 1. Each call must be matched by alb.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ala()
    {
        if (!akz())
        {
            akv(new object());
            tt = 0;
        }

        tt = tt + 1;
    }

    /// <summary>
    /// Drops one reference; when the count reaches 0, aky is called.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void alb()
    {
        tt = tt - 1;
        if (tt == 0)
        {
            aky();
        }
    }

    /// <summary>
    /// alc and ald enter and leave the monitor of the lock object that akx returns, so they must be
    /// called in pairs on the same thread.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void alc()
    {
        Monitor.Enter(akx());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ald()
    {
        Monitor.Exit(akx());
    }

    /// <summary>
    /// Enters the lock only if the lock object exists and reports whether it did; _atexit_helper
    /// does nothing when this is false.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ale()
    {
        bool result = false;
        if (akz())
        {
            alc();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Leaves the lock only if the lock object exists.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool alf()
    {
        bool result = false;
        if (akz())
        {
            ald();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Adds a reference, then reports whether a lock object is now present.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool alg()
    {
        ala();
        return akz();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void alh()
    {
        alb();
    }

    /// <summary>
    /// Appends func to the encoded exit list whose size, end and begin are passed by pointer. It
    /// returns 0 when func was stored and -1 for a null func, a missing lock, or running out of
    /// memory. The list is changed only while the lock is held.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        bool flag = true;
        delegate*<void> registered = null;
        if (func == null)
        {
            return -1;
        }

        if (ale() == flag)
        {
            try
            {
                try
                {
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    int usedBytes = (int)((byte*)end - (byte*)begin);
                    // The list is full when the used entries (4 bytes each) reach the recorded
                    // size. Example: with size 32 and 32 entries used, 31 < 32, so the list grows.
                    if (*__pexit_list_size - 1 < (uint)usedBytes >> 2)
                    {
                        try
                        {
                            // The block grows by its own byte size, up to 2048 bytes at a time,
                            // and the entry count grows to match. Example: 32 entries (128 bytes)
                            // become 64 entries (256 bytes).
                            uint currentBytes = *__pexit_list_size * 4;
                            uint growBytes;
                            if (currentBytes < 2048)
                            {
                                growBytes = currentBytes;
                            }
                            else
                            {
                                growBytes = 2048u;
                            }

                            IntPtr newSize = new IntPtr((int)(currentBytes + growBytes));
                            IntPtr oldBlock = new IntPtr((void*)begin);
                            IntPtr newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
                            // end is rebuilt from the byte offset, because the reallocation may
                            // move the block.
                            end = (delegate*<void>*)((byte*)newBlock.ToPointer() + usedBytes);
                            begin = (delegate*<void>*)newBlock.ToPointer();
                            uint listSize = *__pexit_list_size;
                            uint growEntries;
                            if (512u < listSize)
                            {
                                growEntries = 512u;
                            }
                            else
                            {
                                growEntries = listSize;
                            }

                            *__pexit_list_size = listSize + growEntries;
                        }
                        catch (OutOfMemoryException)
                        {
                            // When the larger growth runs out of memory, it retries with just 4
                            // more entries (16 bytes).
                            IntPtr newSize = new IntPtr((int)(*__pexit_list_size * 4 + 16));
                            IntPtr oldBlock = new IntPtr((void*)begin);
                            IntPtr newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
                            end = (delegate*<void>*)((byte*)newBlock.ToPointer() - (byte*)begin + (byte*)end);
                            begin = (delegate*<void>*)newBlock.ToPointer();
                            *__pexit_list_size += 4;
                        }
                    }

                    *end = func;
                    // func is stored before end moves on, and both pointers are encoded again. If
                    // memory runs out in the outer try, registered stays null and the call returns
                    // -1.
                    end++;
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The lock is released whether the registration succeeded or not.
                alf();
            }

            if (registered != null)
            {
                return 0;
            }
        }

        return -1;
    }

    /// <summary>
    /// Creates the process exit list: 128 bytes, or 32 four-byte slots, with begin and end equal
    /// (empty) and both kept encoded. It returns 1 only when the lock object exists.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (alg() == flag)
        {
            IntPtr block = Marshal.AllocHGlobal(128);
            tq = (delegate*<void>*)EncodePointer(block.ToPointer());
            tu = tq;
            tr = 0x20u;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Same setup for the app-domain exit list, but it returns 1 even when the lock object is
    /// missing and nothing was allocated.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (alg() == flag)
        {
            IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 0x20u;
        }

        return 1;
    }

    /// <summary>
    /// Treats the pointer value as a method metadata token, resolves it in this module and returns
    /// the native entry address of that method.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> alj(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = ali();
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// Handle of the module that contains b.ThisModule; alj resolves its tokens against it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle ali()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }
}
