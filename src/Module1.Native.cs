// Declarations of the native C++ types that the decompiled Module1 names. They are opaque:
// Module1 reaches their fields through byte offsets, so only their names and sizes are kept here.
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Size 1 with no fields matches the size of an empty native class. Types like this serve only
    /// as pointer targets, since they hold nothing to read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Container_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Container_base12
    {
    }
    /// <summary>
    /// Module1.to points at this type, and akn takes it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Fac_node
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Fac_tidy_reg_t
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Facet_base
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Iterator_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Iterator_base12
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Lockit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _One_then_variadic_args_t
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Really_trivial_ptr_iterator_tag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Zero_then_variadic_args_t
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct bt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct cl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct codecvt_base
    {
    }
    /// <summary>
    /// dg is 24 bytes and is what abg, xt and abe take, abe also returning one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct dg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ds
    {
    }
    /// <summary>
    /// du, 12 bytes, is taken by aab.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct du
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct dv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct dy
    {
    }
    /// <summary>
    /// eb is taken by yk and yj, ec by yh and yg, ed by zk, and ee by zn.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct eb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ec
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ed
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ee
    {
    }
    /// <summary>
    /// ef, 12 bytes, is taken by both zz and zw, and zz adds a uint.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ef
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct eg
    {
    }
    /// <summary>
    /// er is the type that adu returns for a locale.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct er
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct exception_ptr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ff
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct fu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct fv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct fz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ge
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct go
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct gz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct ha
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct hb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct hc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct hd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct random_access_iterator_tag
    {
    }
    /// <summary>
    /// fb is 104 bytes, and abn takes one together with an _iobuf and an _Initfl.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    internal struct fb
    {
        /// <summary>
        /// Members take 0, 1 and 2 in order, and those integers are what abn passes on, so
        /// reordering them changes the native call.
        /// </summary>
        internal enum _Initfl
        {
            _Newfl,
            _Openfl,
            _Closefl
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct ft
    {
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct _Bxty
        {
        }
    }

    /// <summary>
    /// An 8-byte locale, taken by adu.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct locale
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        internal struct id
        {
        }

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct facet
        {
        }

        [StructLayout(LayoutKind.Sequential, Size = 40)]
        internal struct _Locimp
        {
        }
    }
}

namespace std.ab.__l2
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct bo
    {
    }
}

namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct eh
    {
    }
}

namespace GarteRex.c.__l2
{
    /// <summary>
    /// dw is what aie and ahw take.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct dw
    {
    }
}

namespace GarteRex.d.__l2
{
    /// <summary>
    /// dz is what aig, ahv and Module1.wh take, and wh reinterprets the same address as an ea.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct dz
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct _iobuf
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _Mbstatet
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct KeywordInfo
{
}

/// <summary>
/// 18 bytes, exactly the offsets 0 to 17 that Module1.wb writes. With no fields, a record is
/// reached only through a byte pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 18)]
internal struct tp_t
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct dx
{
}

/// <summary>
/// ea is the same size as dz, so a dz pointer cast to ea* still covers the same 4 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ea
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct kt
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _EXCEPTION_POINTERS
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct __std_exception_data
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CBootLib
{
    /// <summary>
    /// Values run 0 to 3 in declaration order, matching the explicit values of GarteRex.LedState,
    /// so an integer cast between the two keeps the state.
    /// </summary>
    internal enum LedState
    {
        LED_OFF,
        LED_RED,
        LED_GREEN,
        LED_ORANGE
    }

    /// <summary>
    /// Implicit values run from NOT_INIT 0, NO_SIM 1, PIN_OK 2 and PIN_WRONG 3 through eSimLocked 4
    /// up to eSimPUK2 8. Inserting a member shifts every later value.
    /// </summary>
    internal enum SimStatus
    {
        NOT_INIT,
        NO_SIM,
        PIN_OK,
        PIN_WRONG,
        eSimLocked,
        eSimPIN,
        eSimPUK,
        eSimPIN2,
        eSimPUK2
    }
}

/// <summary>
/// Same members and values as GarteRex.CertType: CA 0, Cert 1, Key 2. Inside namespace GarteRex,
/// the plain name CertType resolves to that one, not to this global enum.
/// </summary>
internal enum CertType
{
    CA,
    Cert,
    Key
}

/// <summary>
/// TunerComm is 0 and Voltages is 1.
/// </summary>
internal enum TestJob
{
    TunerComm,
    Voltages
}

internal enum __scrt_native_startup_state
{
    __scrt_is_uninitialized,
    __scrt_initializing,
    __scrt_initialized
}

namespace b
{
    using System;

    /// <summary>
    /// _0, _1 and _2 are the values 0, 1 and 2.
    /// </summary>
    internal enum Progress
    {
        _0,
        _1,
        _2
    }

    /// <summary>
    /// ajz takes a pointer to this 4-byte struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct LanguageSupport
    {
    }

    internal class ThisModule
    {
    }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// NestedException holds a second exception next to InnerException, so a handler catching this
    /// type can see both.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException;

        /// <summary>
        /// Only message and innerException go to the base. nestedException is merely stored.
        /// </summary>
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            this.NestedException = nestedException;
        }
    }

    /// <summary>
    /// Runs the handlers added by the module's start-up code when the application domain unloads.
    /// </summary>
    internal class ModuleUninitializer
    {
        /// <summary>
        /// The single instance is created when the class is first used. AddHandler has no removal
        /// counterpart, so each handler stays subscribed until the domain unloads.
        /// </summary>
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        internal void AddHandler(EventHandler handler)
        {
            // As with any multicast event, handlers run in the order they were added, and adding
            // the same one twice makes it run twice.
            AppDomain.CurrentDomain.DomainUnload += handler;
        }
    }
}
