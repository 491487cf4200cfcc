/*
 * Drives board 0 through each of three wrapper classes in turn, skipping any board whose OpenBoard
 * returns null, and prints the resulting output word and, where read, the input word in hex. Each
 * block switches output memory on before switching anything off, as the tests show switch-offs are
 * refused while it is off.
 */
using System;
using PCI2016_NET;
using PCI2200_NET;
using PCIe2200_NET;

namespace WrappersExample
{
    /// <summary>
    /// Opens board 0 through each wrapper, switches some outputs on and off, prints their status
    /// and, on the PCI2200 and PCIe2200 boards, the digital inputs.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            PCI2016 pci2016 = PCI2016.OpenBoard(0);
            if (pci2016 != null)
            {
                ushort outputs;
                pci2016.SetDigitalOutputMemoryOn();
                // 0x00FF switches outputs 0-7 on, so switching output 0 off then leaves 0x00FE.
                pci2016.Set16DigitalOutputsOn(0x00FF);
                pci2016.Set1DigitalOutputOff(0);
                pci2016.Get16DigitalOutputsStatus(out outputs);
                Console.WriteLine("PCI2016 board 0: outputs 0-7 on, then 0 off: outputs 0x{0:X4}", outputs);
            }

            PCI2200 pci2200 = PCI2200.OpenBoard(0);
            if (pci2200 != null)
            {
                // The PCI2200 methods take ref arguments, so both words are given values before
                // the calls.
                ushort outputs = 0, inputs = 0;
                pci2200.SetDigitalOutputMemoryOn();
                pci2200.Set8DigitalOutputsOn(1, 0x0F);
                // Four-output port 2 starts at output 8, so mask 0x1 switches output 8 off and
                // only outputs 9-11 of the group stay on.
                pci2200.Set4DigitalOutputsOff(2, 0x1);
                pci2200.Get16DigitalOutputsStatus(ref outputs);
                pci2200.Read8DigitalInputs(ref inputs);
                Console.WriteLine("PCI2200 board 0: outputs 8-11 on, then 8 off: outputs 0x{0:X4}; inputs 0x{1:X2}", outputs, inputs);
            }

            PCIe2200 pcie2200 = PCIe2200.OpenBoard(0);
            if (pcie2200 != null)
            {
                ushort outputs, inputs;
                pcie2200.SetDigitalOutputMemoryOn();
                // Port 0 with mask 0x3 means outputs 0 and 1; after output 15 goes on and output 0
                // goes off, the word reads 0x8002.
                pcie2200.Set4DigitalOutputsOn(0, 0x3);
                pcie2200.Set1DigitalOutputOn(15);
                pcie2200.Set1DigitalOutputOff(0);
                pcie2200.Get16DigitalOutputsStatus(out outputs);
                pcie2200.Read16DigitalInputs(out inputs);
                Console.WriteLine("PCIe2200 board 0: outputs 0, 1 and 15 on, then 0 off: outputs 0x{0:X4}; inputs 0x{1:X4}", outputs, inputs);
            }
        }
    }
}
