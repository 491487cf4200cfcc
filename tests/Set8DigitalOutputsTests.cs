/*
 * Tests the Set8DigitalOutputs window against board 0. Its eight check boxes show and switch
 * outputs 0-7, and its output-memory box switches the board's output memory, which is off once the
 * window has started. Each test sets the outputs to 0x0105 before a new window opens, and disposes
 * the window afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PCIe2200_NET;
using Xunit;

// The stand-ins keep each board's state for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Set8DigitalOutputsTests : IDisposable
{
    // A second handle on board 0 sets and reads what the window's own handle switches.
    readonly PCIe2200 board = PCIe2200.OpenBoard(0);
    readonly Set8DigitalOutputs.Set8DigitalOutputs form;

    public Set8DigitalOutputsTests()
    {
        board.SetAllDigitalOutputs(0x0105);
        form = new Set8DigitalOutputs.Set8DigitalOutputs();
        form.Show();
    }

    public void Dispose() => form.Dispose();

    ushort Outputs()
    {
        board.Get16DigitalOutputsStatus(out ushort status);
        return status;
    }

    /// <summary>
    /// Returns the check states ordered by box text, read as outputs 0-7; every control in the
    /// group box must be a CheckBox for the cast.
    /// </summary>
    bool[] Boxes() => form.outputsGroupBox.Controls.Cast<CheckBox>().OrderBy(box => box.Text).Select(box => box.Checked).ToArray();

    [Fact]
    public void StartShowsPort0AndSwitchesOutputMemoryOff()
    {
        // 0x0105 has outputs 0 and 2 on within port 0 (output 8 lies outside it), so boxes 0 and 2
        // start checked.
        Assert.Equal(new[] { true, false, true, false, false, false, false, false }, Boxes());
        Assert.NotEqual(0, board.Set1DigitalOutputOff(0));
    }

    [Fact]
    public void CheckingABoxSwitchesItsOutputOn()
    {
        // With memory off, checking box 3 replaces the whole word with 0x0008, and the boxes
        // follow.
        form.output3CheckBox.Checked = true;
        Assert.Equal(0x0008, Outputs());
        Assert.Equal(new[] { false, false, false, true, false, false, false, false }, Boxes());

        form.outputMemoryCheckBox.Checked = true;
        form.output5CheckBox.Checked = true;
        Assert.Equal(0x0028, Outputs());
    }

    [Fact]
    public void UncheckingABoxSwitchesItsOutputOffOnlyWithOutputMemoryOn()
    {
        // With memory off the switch-off is refused, the word stays 0x0105 and the box goes back
        // to checked.
        form.output0CheckBox.Checked = false;
        Assert.Equal(0x0105, Outputs());
        Assert.True(form.output0CheckBox.Checked);

        form.outputMemoryCheckBox.Checked = true;
        form.output0CheckBox.Checked = false;
        Assert.Equal(0x0104, Outputs());
        Assert.False(form.output0CheckBox.Checked);
    }

    [Fact]
    public void OutputMemoryBoxSwitchesTheBoardsOutputMemory()
    {
        form.outputMemoryCheckBox.Checked = true;
        Assert.Equal(0, board.Set1DigitalOutputOff(8));
        form.outputMemoryCheckBox.Checked = false;
        Assert.NotEqual(0, board.Set1DigitalOutputOff(2));
        Assert.Equal(0x0004, Outputs() & 0x0004);
    }
}
