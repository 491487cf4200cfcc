using PCI2200_NET;
using Xunit;

public class PCI2200Tests
{
    readonly PCI2200 board = PCI2200.OpenBoard(0);

    [Fact]
    public void OpensBoards()
    {
        Assert.Equal(1, PCI2200.GetBoardNumber());
        Assert.NotNull(board);
        Assert.Null(PCI2200.OpenBoard(-1));
    }

    [Fact]
    public void SwitchesOutputsAsTheOutputMemoryAllows()
    {
        ushort outputs = 0;
        byte output9 = 0;
        board.SetDigitalOutputMemoryOff();
        board.Set8DigitalOutputsOn(1, 0x03);
        board.Set4DigitalOutputsOn(3, 0x8);
        board.Get16DigitalOutputsStatus(ref outputs);
        Assert.Equal(0x8000, outputs);
        Assert.NotEqual(0, board.Set4DigitalOutputsOff(3, 0x8));

        board.SetDigitalOutputMemoryOn();
        board.Set16DigitalOutputsOn(0x0300);
        board.Set1DigitalOutputOn(0);
        board.Set8DigitalOutputsOff(1, 0x80);
        board.Set4DigitalOutputsOff(2, 0x1);
        board.Set16DigitalOutputsOff(0x0001);
        board.Set1DigitalOutputOff(8);
        board.Get16DigitalOutputsStatus(ref outputs);
        board.Get1DigitalOutputsStatus(9, ref output9);
        Assert.Equal(0x0200, outputs);
        Assert.Equal(1, output9);
    }
}
