/*
 * Adds to the partial Module1 a set of statics kept at fixed addresses, a long run of imports from
 * GarteRex.Native, and two managed helpers. Every import uses the C calling convention and records
 * the native last error. Their arguments are mostly pointers to the field-less structs declared
 * beside them, so callers must pass addresses that stay valid during the call. wb packs one
 * Transponder into an 18-byte tp_t record. wh turns a native character buffer into a string and
 * hands it, with its direction flag, to the delegate that wq yields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// The members of the decompiled module that its first file names but does not hold: the C runtime
/// and STL entry points, the start-up state, and the two members of the program's own logic that
/// write a transponder record (wb) and pass modem output on (wh).
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at a single address for the life of the
    /// application domain, so native code and pointers may keep referring to it.
    /// </summary>
    [FixedAddressValueType]
    internal static bool sv;

    [FixedAddressValueType]
    internal static bool tc;

    [FixedAddressValueType]
    internal static bool sz;

    [FixedAddressValueType]
    internal static bool ss;

    [FixedAddressValueType]
    internal static int sw;

    /// <summary>
    /// Points at a _Fac_node, the same type that akn takes.
    /// </summary>
    [FixedAddressValueType]
    internal static std._Fac_node* to;

    /// <summary>
    /// tq and tu each point at a slot that holds a parameterless function pointer, not at a
    /// function, so calling through one needs a dereference first.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* tq;

    [FixedAddressValueType]
    internal static delegate*<void>* tu;

    [FixedAddressValueType]
    internal static uint tr;

    /// <summary>
    /// A fresh static starts at 0, which is __scrt_is_uninitialized, the first of the three states.
    /// </summary>
    [FixedAddressValueType]
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    [FixedAddressValueType]
    internal static uint __scrt_native_dllmain_reason;
    /// <summary>
    /// Every import below carries these same attributes. Cdecl means the caller pops the arguments,
    /// and SetLastError lets Marshal.GetLastWin32Error read the native error code right after the
    /// call.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void zn(std.ee* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void zk(std.ed* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void yk(std.eb* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void yh(std.ec* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void zv();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void zz(std.ef* p0, uint p1);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void zw(std.ef* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void aab(std.du* p0);
    /// <summary>
    /// adq takes a narrow-character buffer as sbyte*, which must stay fixed while the call runs,
    /// and returns a uint.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint adq(sbyte* p0, uint p1, uint p2, sbyte p3);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abg(std.dg* p0, uint p1, sbyte p2);
    /// <summary>
    /// xt, abg and abe all work on the same 24-byte dg, and abe also returns a dg pointer.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int xt(std.dg* p0, uint p1, uint p2, sbyte* p3);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void yg(std.ec* p0, sbyte* p1, int p2, int p3);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void yj(std.eb* p0, sbyte* p1, int p2, int p3);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.er* adu(std.locale* p0);
    /// <summary>
    /// The _Initfl is passed by value as its integer, so _Newfl, _Openfl and _Closefl reach native
    /// code as 0, 1 and 2.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abn(std.fb* p0, _iobuf* p1, std.fb._Initfl p2);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void aaa();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void acw();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.dg* abe(std.dg* p0, sbyte* p1, uint p2);
    /// <summary>
    /// aie and ahw take a dw from GarteRex.c.__l2, and aig and ahv take a dz from GarteRex.d.__l2.
    /// Each returns an untyped pointer.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* aie(GarteRex.c.__l2.dw* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* aig(GarteRex.d.__l2.dz* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* ahv(GarteRex.d.__l2.dz* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* ahw(GarteRex.c.__l2.dw* p0);
    /// <summary>
    /// MarshalAs U1 reads the native return as a single byte, and any nonzero byte becomes true.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool ajh();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool aji();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ajl();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _app_exit_callback();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _exit_callback();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void akc();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ajz(b.LanguageSupport* p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void akn(std._Fac_node* p0);
    /// <summary>
    /// _atexit_m receives an unmanaged pointer to a static parameterless method and returns the
    /// native int result unchanged.
    /// </summary>
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int _atexit_m(delegate*<void> p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void akr();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __ehvec_dtor(void* p0, uint p1, uint p2, delegate*<void*, void> p3);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void akw(object p0);
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern object akx();
    [DllImport("GarteRex.Native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void aky();
    /// <summary>
    /// The exact reverse of vz: writes one transponder into its 18-byte record. Bytes 0 to 3 hold
    /// the name (0xFF in the first byte when there is none), 4, 6 and 8 the frequency, the real
    /// frequency and the symbol rate, 10 the MER in tenths, 11 the level in half steps, 12 the
    /// flags and the DiSEqC byte count, and 13 to 17 the DiSEqC bytes.
    /// </summary>
    internal static void wb(GarteRex.Transponder tp, tp_t* record)
    {
        // Frequencies and symbol rate are cast to ushort. MER and level are scaled to tenths and
        // half steps, given about 0.49 and truncated, then masked to 8 bits. For example, MinMER
        // 12.36 gives 123.6 + 0.49 = 124.09, stored as 124, and MinLevel 140 gives 280.49,
        // truncated to 280 and stored as 280 & 255 = 24.
        byte* entry = (byte*)record;
        string name = tp.NickName;
        int index = 0;
        // The loop always runs four times. With no name, all four bytes become 255. Otherwise each
        // byte is the low 8 bits of a character and bytes past the name's end are 0, so AB gives
        // A, B, 0, 0 and ASTRA1 keeps only ASTR.
        do
        {
            if (name == null || name.Length == 0)
            {
                *(entry + index) = 255;
            }
            else
            {
                *(entry + index) = (index < name.Length) ? (byte)name[index] : (byte)0;
            }

            index++;
        }while (index < 4);

        *(ushort*)(entry + 4) = (ushort)tp.Frequency;
        *(ushort*)(entry + 6) = (ushort)tp.RealFrequency;
        *(ushort*)(entry + 8) = tp.SymbolRate;
        *(entry + 10) = (byte)((uint)(tp.MinMER * 10.0 + 0.49000000953674316) & 255u);
        *(entry + 11) = (byte)((uint)(tp.MinLevel * 2.0 + 0.49000000953674316) & 255u);
        // Clearing bytes 13 to 17 first means any DiSEqC bytes that getDiseqBytes doesn't write
        // stay 0 instead of keeping earlier record contents.
        index = 0;
        do
        {
            *(entry + 13 + index) = 0;
            index++;
        }while (index < 5);

        // The flags byte is written after this call because bits 5 to 7 need the count it returns.
        // The call gets five bytes of room at offset 13.
        int diseqcCount = tp.getDiseqBytes(entry + 13, 5);
        // Bit 0 is Band's lowest bit and bit 1 is Polarization's own bit 1, so a value of 2 sets
        // it and 1 does not. Bit 2 is voltage, bit 3 is Standard's lowest bit, bit 4 is unicable,
        // and bits 5 to 7 hold the count. Band 1, Polarization 2, voltage on and 3 bytes give 1 +
        // 2 + 4 + 96 = 103. A count above 7 would lose its high bits in the byte cast.
        int flags = ((byte)tp.Band & 1) | ((byte)tp.Polarization & 2) | (tp.voltage ? 4 : 0) |
            (((byte)tp.Standard & 1) << 3) | (tp.unicable ? 16 : 0) | (diseqcCount << 5);
        *(entry + 12) = (byte)flags;
    }

    /// <summary>
    /// Passes a native modem callback on to the ModemTransDelegate held in e: rd tells whether the
    /// len characters at data were read from the modem or sent to it.
    /// </summary>
    internal static void wh(GarteRex.d.__l2.dz* e, bool rd, sbyte* data, int len)
    {
        // A null buffer gives an empty string. Otherwise len bytes are decoded, and a negative len
        // makes the string constructor throw.
        string text = (data == null) ? "" : new string(data, 0, len);
        // The same address is reinterpreted as ea*, a 4-byte struct like dz, and passed to wq. The
        // delegate it yields runs synchronously on the calling thread.
        wq((ea*)e).Invoke(rd, text);
    }
}
