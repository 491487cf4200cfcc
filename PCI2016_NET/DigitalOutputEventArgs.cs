/*
 * Carries a FIFO-overflow flag and an interrupt mask as fields.
 */
using System;

namespace PCI2016_NET {
    public class DigitalOutputEventArgs {
        public bool fifoOverflow;
        public UInt32 interruptMask;

        public DigitalOutputEventArgs() {
        }
    }
}
