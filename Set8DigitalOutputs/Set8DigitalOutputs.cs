/*
 * Shows and drives the eight digital outputs of port 0 on board 0 through the PCIe2200 wrapper.
 * Loading the form opens the board, turns output memory off and reads the current outputs into the
 * checkboxes. Each user tick sets or clears one bit on the board, then re-reads the port so the
 * boxes mirror it. The locked flag stops the checkbox writes made during that re-read from being
 * treated as user changes. The board is closed when the form closes.
 */
using System;
using System.Windows.Forms;
using PCIe2200_NET;

namespace Set8DigitalOutputs
{
    public partial class Set8DigitalOutputs : Form
    {
        private PCIe2200 board;
        /// <summary>
        /// Index i holds the checkbox for output bit i, so the bit mask for a box is 0x01 &lt;&lt;
        /// i.
        /// </summary>
        private CheckBox[] outputCheckBoxes;
        /// <summary>
        /// Set while UpdateOutputValues writes Checked; without it each programmatic change would
        /// fire CheckedChanged and send another board command and re-read.
        /// </summary>
        private bool locked = false;
        
        public Set8DigitalOutputs()
        {
            InitializeComponent();

            outputCheckBoxes = new CheckBox[8];
            outputCheckBoxes[0] = output0CheckBox;
            outputCheckBoxes[1] = output1CheckBox;
            outputCheckBoxes[2] = output2CheckBox;
            outputCheckBoxes[3] = output3CheckBox;
            outputCheckBoxes[4] = output4CheckBox;
            outputCheckBoxes[5] = output5CheckBox;
            outputCheckBoxes[6] = output6CheckBox;
            outputCheckBoxes[7] = output7CheckBox;
        }

        private void Set8DigitalOutputs_Load(object sender, EventArgs e)
        {
            int err = 0;

            // open board 0
            board = PCIe2200.OpenBoard(0);
            if (board == null)
            {
                MessageBox.Show("Error while opening board 0");
                // The FormClosed handler still runs here; board is null, so its null-conditional
                // call skips CloseBoard.
                Close();
                return;
            }

            // disable digital output memory
            if ((err = board.SetDigitalOutputMemoryOff()) != 0)
            {
                MessageBox.Show("Error while setting output memory to off : " + err.ToString());
                Close();
                return;
            }

            // Initial sync of the checkboxes with the board's present output state.
            UpdateOutputValues();
        }

        private void Set8DigitalOutputs_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Null-conditional because the board may have failed to open during load.
            board?.CloseBoard();
        }

        /// <summary>
        /// Gets the digital output values from the board and updates the corresponding checkboxes.
        /// </summary>
        private void UpdateOutputValues()
        {
            byte outputValue = 0x00;
            int err = 0;
            
            // get output values
            if ((err = board.Get8DigitalOutputsStatus(0, out outputValue)) != 0)
            {
                MessageBox.Show("Error while getting status of the 8 digital outputs : " + err.ToString());
                return;
            }

            locked = true;

            for (int i = 0; i < 8; i++)
            {
                // Tests bit i; for example, a status of 0x05 checks boxes 0 and 2 and unchecks the
                // rest.
                if ((outputValue & (0x01 << i)) == (0x01 << i))
                {
                    outputCheckBoxes[i].Checked = true;
                }
                else
                {
                    outputCheckBoxes[i].Checked = false;
                }
            }

            locked = false;            
        }


        private void CheckBoxChanged(int index)
        {
            int err = 0;

            if (locked)
                return;

            if (outputCheckBoxes[index].Checked)
            {
                // Sends a one-bit mask, e.g. index 3 gives 0x08, so only that output is affected.
                if ((err =  board.Set8DigitalOutputsOn(0, (byte)(0x01 << index))) != 0)
                {
                    MessageBox.Show("Error while setting 8 digital outputs to on : " + err.ToString());
                }
            }
            else if (outputMemoryCheckBox.Checked)
            {
                if ((err =  board.Set8DigitalOutputsOff(0, (byte)(0x01 << index))) != 0)
                {
                    MessageBox.Show("Error while setting 8 digital outputs to off : " + err.ToString());
                }
            }

            // Runs even after a failed command, so the box shows the board's actual state rather
            // than the user's click.
            UpdateOutputValues();
        }

        private void output0CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(0);
        }

        private void output1CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(1);
        }

        private void output2CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(2);
        }

        private void output3CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(3);
        }

        private void output4CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(4);
        }

        private void output5CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(5);
        }

        private void output6CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(6);
        }

        private void output7CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChanged(7);
        }

        /// <summary>
        /// Not guarded by locked, because UpdateOutputValues never writes this checkbox's Checked
        /// state.
        /// </summary>
        private void outputMemoryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            int err = 0;

            if (outputMemoryCheckBox.Checked)
            {
                if ((err = board.SetDigitalOutputMemoryOn()) != 0)
                {
                    MessageBox.Show("Error while setting digital output memory to on : " + err.ToString());
                    return;
                }
            }
            else
            {
                if ((err = board.SetDigitalOutputMemoryOff()) != 0)
                {
                    MessageBox.Show("Error while setting digital output memory to off : " + err.ToString());
                    return;
                }
            }
        }
    }
}
