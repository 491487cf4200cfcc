/*
 * Declares the managed entry points into the native PCI2016.dll library, plus the delegate type
 * the library calls back through on interrupts. Every import uses the Winapi convention and
 * returns a 16-bit status, which the PCI2016 wrapper hands back as int and, in OpenBoard and
 * GetBoardCount, treats as failure when nonzero. All imports except the count, information, open
 * and DLL-version calls take the device handle written out by an open call.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI2016_NET {
    public class DllImport {
        /// <summary>
        /// Native code calls this with the cdecl convention, unlike the Winapi imports. The
        /// attribute must match how the library calls it, or the stack is left unbalanced on 32-bit
        /// Windows.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void InterruptFunctionEventHandler(IntPtr handle, byte overflow, UInt32 source, UInt32 mask, IntPtr args, UInt32 argsSize);

        /// <summary>
        /// PCI2016.GetBoardCount turns a nonzero status into -1 and otherwise returns this byte, so
        /// at most 255 boards can be reported.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_GetNumberOfBoards(out byte pb_NbrOfBoards);

        /// <summary>
        /// The caller allocates pc_Identifier and passes its length in dw_IdentifierStringSize.
        /// [Out] copies the bytes the native side writes back into that managed array.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_GetBoardInformation(byte b_BoardIndex,
                                                                 UInt32 dw_IdentifierStringSize,
                                                                 [Out] byte[] pc_Identifier,
                                                                 out UInt32 pdw_UINumber,
                                                                 out UInt32 pdw_DeviceNumber,
                                                                 out UInt32 pdw_BusNumber,
                                                                 out UInt32 pdw_BaseAddress0,
                                                                 out UInt32 pdw_BaseAddress1,
                                                                 out UInt32 pdw_BaseAddress2,
                                                                 out UInt32 pdw_BaseAddress3,
                                                                 out byte pb_Interrupt);

        /// <summary>
        /// b_BoardIndex is a byte, so callers must range-check before narrowing, as
        /// PCI2016.OpenBoard does against the board count.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_OpenBoardViaIndex(byte b_BoardIndex, out IntPtr ph_DeviceHandle);

        /// <summary>
        /// The identifier goes as a raw byte array rather than a string, so the caller controls its
        /// encoding and any terminator.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_OpenBoardViaIdentifier(byte[] pc_Identifier,
                                                                    out IntPtr ph_DeviceHandle);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_CloseBoard(IntPtr h_DeviceHandle);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_GetDLLVersion(out Int32 pdw_Version);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_GetDeviceDriverVersion(IntPtr h_DeviceHandle, out Int32 pdw_Version);

        /// <summary>
        /// Returns a pointer to native text. PCI2016.GetLastError reads it with
        /// Marshal.PtrToStringAnsi, which yields null for a zero pointer.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern IntPtr pc_PCI2016_GetLastError(IntPtr h_DeviceHandle);


        /// <summary>
        /// The marshaller gives the native side a function pointer for the delegate. The delegate
        /// object must stay reachable while it is registered, which PCI2016 does by keeping it in
        /// an instance field.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_SetBoardIntRoutine(IntPtr h_DeviceHandle, [MarshalAs(UnmanagedType.FunctionPtr)] InterruptFunctionEventHandler interruptFunction);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_ResetBoardIntRoutine(IntPtr h_DeviceHandle);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_SetDigitalOutputMemoryOn(IntPtr deviceHandle);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_SetDigitalOutputMemoryOff(IntPtr deviceHandle);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_Set1DigitalOutputOn(IntPtr deviceHandle, byte channel);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_Set1DigitalOutputOff(IntPtr deviceHandle, byte channel);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_Set16DigitalOutputsOn(IntPtr deviceHandle, UInt16 mask);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_Set16DigitalOutputsOff(IntPtr deviceHandle, UInt16 mask);

        /// <summary>
        /// The output state comes back through the out byte; the returned short is only a status
        /// code.
        /// </summary>
        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_Get1DigitalOutputStatus(IntPtr deviceHandle, byte channel, out byte outputStatus);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern short i_PCI2016_Get16DigitalOutputsStatus(IntPtr deviceHandle, out UInt16 outputStatus);


        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_InitAndStartWatchdog(IntPtr deviceHandle, UInt16 reloadValue);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_StopAndReleaseWatchdog(IntPtr deviceHandle);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_ReadWatchdogStatus(IntPtr deviceHandle, out byte status);

        [DllImport("PCI2016.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern Int16 i_PCI2016_TriggerWatchdog(IntPtr deviceHandle);
    }
}
