namespace Set8DigitalOutputs
{
    partial class Set8DigitalOutputs
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.GroupBox outputsGroupBox;
        internal System.Windows.Forms.CheckBox output7CheckBox;
        internal System.Windows.Forms.CheckBox output6CheckBox;
        internal System.Windows.Forms.CheckBox output5CheckBox;
        internal System.Windows.Forms.CheckBox output4CheckBox;
        internal System.Windows.Forms.CheckBox output3CheckBox;
        internal System.Windows.Forms.CheckBox output2CheckBox;
        internal System.Windows.Forms.CheckBox output1CheckBox;
        internal System.Windows.Forms.CheckBox output0CheckBox;
        internal System.Windows.Forms.CheckBox outputMemoryCheckBox;
        internal System.Windows.Forms.GroupBox GroupBox;
        internal System.Windows.Forms.Label Label1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Set8DigitalOutputs));
            this.outputsGroupBox = new System.Windows.Forms.GroupBox();
            this.output7CheckBox = new System.Windows.Forms.CheckBox();
            this.output6CheckBox = new System.Windows.Forms.CheckBox();
            this.output5CheckBox = new System.Windows.Forms.CheckBox();
            this.output4CheckBox = new System.Windows.Forms.CheckBox();
            this.output3CheckBox = new System.Windows.Forms.CheckBox();
            this.output2CheckBox = new System.Windows.Forms.CheckBox();
            this.output1CheckBox = new System.Windows.Forms.CheckBox();
            this.output0CheckBox = new System.Windows.Forms.CheckBox();
            this.outputMemoryCheckBox = new System.Windows.Forms.CheckBox();
            this.GroupBox = new System.Windows.Forms.GroupBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.outputsGroupBox.SuspendLayout();
            this.GroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // outputsGroupBox
            // 
            this.outputsGroupBox.Controls.Add(this.output7CheckBox);
            this.outputsGroupBox.Controls.Add(this.output6CheckBox);
            this.outputsGroupBox.Controls.Add(this.output5CheckBox);
            this.outputsGroupBox.Controls.Add(this.output4CheckBox);
            this.outputsGroupBox.Controls.Add(this.output3CheckBox);
            this.outputsGroupBox.Controls.Add(this.output2CheckBox);
            this.outputsGroupBox.Controls.Add(this.output1CheckBox);
            this.outputsGroupBox.Controls.Add(this.output0CheckBox);
            this.outputsGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.outputsGroupBox.Location = new System.Drawing.Point(12, 89);
            this.outputsGroupBox.Name = "outputsGroupBox";
            this.outputsGroupBox.Size = new System.Drawing.Size(554, 75);
            this.outputsGroupBox.TabIndex = 39;
            this.outputsGroupBox.TabStop = false;
            this.outputsGroupBox.Text = "Outputs";
            // 
            // output7CheckBox
            // 
            this.output7CheckBox.AutoSize = true;
            this.output7CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output7CheckBox.Location = new System.Drawing.Point(520, 19);
            this.output7CheckBox.Name = "output7CheckBox";
            this.output7CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output7CheckBox.TabIndex = 7;
            this.output7CheckBox.Text = "7";
            this.output7CheckBox.UseVisualStyleBackColor = true;
            this.output7CheckBox.CheckedChanged += new System.EventHandler(this.output7CheckBox_CheckedChanged);
            // 
            // output6CheckBox
            // 
            this.output6CheckBox.AutoSize = true;
            this.output6CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output6CheckBox.Location = new System.Drawing.Point(447, 19);
            this.output6CheckBox.Name = "output6CheckBox";
            this.output6CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output6CheckBox.TabIndex = 6;
            this.output6CheckBox.Text = "6";
            this.output6CheckBox.UseVisualStyleBackColor = true;
            this.output6CheckBox.CheckedChanged += new System.EventHandler(this.output6CheckBox_CheckedChanged);
            // 
            // output5CheckBox
            // 
            this.output5CheckBox.AutoSize = true;
            this.output5CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output5CheckBox.Location = new System.Drawing.Point(374, 19);
            this.output5CheckBox.Name = "output5CheckBox";
            this.output5CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output5CheckBox.TabIndex = 5;
            this.output5CheckBox.Text = "5";
            this.output5CheckBox.UseVisualStyleBackColor = true;
            this.output5CheckBox.CheckedChanged += new System.EventHandler(this.output5CheckBox_CheckedChanged);
            // 
            // output4CheckBox
            // 
            this.output4CheckBox.AutoSize = true;
            this.output4CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output4CheckBox.Location = new System.Drawing.Point(301, 19);
            this.output4CheckBox.Name = "output4CheckBox";
            this.output4CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output4CheckBox.TabIndex = 4;
            this.output4CheckBox.Text = "4";
            this.output4CheckBox.UseVisualStyleBackColor = true;
            this.output4CheckBox.CheckedChanged += new System.EventHandler(this.output4CheckBox_CheckedChanged);
            // 
            // output3CheckBox
            // 
            this.output3CheckBox.AutoSize = true;
            this.output3CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output3CheckBox.Location = new System.Drawing.Point(228, 19);
            this.output3CheckBox.Name = "output3CheckBox";
            this.output3CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output3CheckBox.TabIndex = 3;
            this.output3CheckBox.Text = "3";
            this.output3CheckBox.UseVisualStyleBackColor = true;
            this.output3CheckBox.CheckedChanged += new System.EventHandler(this.output3CheckBox_CheckedChanged);
            // 
            // output2CheckBox
            // 
            this.output2CheckBox.AutoSize = true;
            this.output2CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output2CheckBox.Location = new System.Drawing.Point(155, 19);
            this.output2CheckBox.Name = "output2CheckBox";
            this.output2CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output2CheckBox.TabIndex = 2;
            this.output2CheckBox.Text = "2";
            this.output2CheckBox.UseVisualStyleBackColor = true;
            this.output2CheckBox.CheckedChanged += new System.EventHandler(this.output2CheckBox_CheckedChanged);
            // 
            // output1CheckBox
            // 
            this.output1CheckBox.AutoSize = true;
            this.output1CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output1CheckBox.Location = new System.Drawing.Point(82, 19);
            this.output1CheckBox.Name = "output1CheckBox";
            this.output1CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output1CheckBox.TabIndex = 1;
            this.output1CheckBox.Text = "1";
            this.output1CheckBox.UseVisualStyleBackColor = true;
            this.output1CheckBox.CheckedChanged += new System.EventHandler(this.output1CheckBox_CheckedChanged);
            // 
            // output0CheckBox
            // 
            this.output0CheckBox.AutoSize = true;
            this.output0CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.output0CheckBox.Location = new System.Drawing.Point(9, 19);
            this.output0CheckBox.Name = "output0CheckBox";
            this.output0CheckBox.Size = new System.Drawing.Size(32, 17);
            this.output0CheckBox.TabIndex = 0;
            this.output0CheckBox.Text = "0";
            this.output0CheckBox.UseVisualStyleBackColor = true;
            this.output0CheckBox.CheckedChanged += new System.EventHandler(this.output0CheckBox_CheckedChanged);
            // 
            // outputMemoryCheckBox
            // 
            this.outputMemoryCheckBox.AutoSize = true;
            this.outputMemoryCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.outputMemoryCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.outputMemoryCheckBox.Location = new System.Drawing.Point(23, 66);
            this.outputMemoryCheckBox.Name = "outputMemoryCheckBox";
            this.outputMemoryCheckBox.Size = new System.Drawing.Size(97, 17);
            this.outputMemoryCheckBox.TabIndex = 38;
            this.outputMemoryCheckBox.Text = "Output memory";
            this.outputMemoryCheckBox.UseVisualStyleBackColor = true;
            this.outputMemoryCheckBox.CheckedChanged += new System.EventHandler(this.outputMemoryCheckBox_CheckedChanged);
            // 
            // GroupBox
            // 
            this.GroupBox.Controls.Add(this.Label1);
            this.GroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.GroupBox.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.GroupBox.Location = new System.Drawing.Point(12, 12);
            this.GroupBox.Name = "GroupBox";
            this.GroupBox.Size = new System.Drawing.Size(554, 48);
            this.GroupBox.TabIndex = 37;
            this.GroupBox.TabStop = false;
            this.GroupBox.Text = "Informations";
            // 
            // Label1
            // 
            this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Location = new System.Drawing.Point(8, 24);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(264, 16);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "Enables you to control the digital outputs of the board.";
            // 
            // Set8DigitalOutputs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(579, 172);
            this.Controls.Add(this.outputsGroupBox);
            this.Controls.Add(this.outputMemoryCheckBox);
            this.Controls.Add(this.GroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Set8DigitalOutputs";
            this.Text = "Set 8 digital outputs";
            this.Load += new System.EventHandler(this.Set8DigitalOutputs_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Set8DigitalOutputs_FormClosed);
            this.outputsGroupBox.ResumeLayout(false);
            this.outputsGroupBox.PerformLayout();
            this.GroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
