using System;
using System.IO;
using PCIe2200_NET;
using Xunit;

public class PCIe2200Tests
{
    readonly PCIe2200 board = PCIe2200.OpenBoard(0);

    ushort Outputs()
    {
        board.Get16DigitalOutputsStatus(out ushort status);
        return status;
    }

    [Fact]
    public void OpensBoardsAndReportsErrors()
    {
        var console = new StringWriter();
        Console.SetOut(console);
        Assert.Equal(1, PCIe2200.GetBoardCount());
        Assert.Null(PCIe2200.OpenBoard(1));
        Assert.Contains("Invalid index!", console.ToString());

        Assert.Equal("", board.GetLastError());
        Assert.NotEqual(0, board.Set1DigitalOutputOn(16));
        Assert.Equal("channel or port out of range", board.GetLastError());
    }

    [Fact]
    public void SwitchesOutputsAsTheOutputMemoryAllows()
    {
        board.SetAllDigitalOutputs(0);
        board.SetDigitalOutputMemoryOn();
        board.Set1DigitalOutputOn(1);
        board.Set4DigitalOutputsOn(1, 0x13);
        board.Set8DigitalOutputsOn(1, 0x81);
        board.Set16DigitalOutputsOn(0x0200);
        Assert.Equal(0x8332, Outputs());

        board.Set1DigitalOutputOff(1);
        board.Set4DigitalOutputsOff(1, 0x1);
        board.Set8DigitalOutputsOff(1, 0x80);
        board.Set16DigitalOutputsOff(0x0200);
        Assert.Equal(0x0120, Outputs());
        board.Get1DigitalOutputStatus(5, out byte output5);
        board.Get8DigitalOutputsStatus(1, out byte port1);
        Assert.Equal(1, output5);
        Assert.Equal(0x01, port1);

        board.SetDigitalOutputMemoryOff();
        board.Set1DigitalOutputOn(2);
        Assert.NotEqual(0, board.Set16DigitalOutputsOff(0x0004));
        Assert.Equal(0x0004, Outputs());
        Assert.NotEqual(0, board.Set4DigitalOutputsOn(4, 0x1));
    }
}
