namespace FileApiFile.WinForms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    public partial class Form1 : Form
    {
        private static System.Collections.Generic.List<StopProfit> ListStopProfit = null;
        private System.ComponentModel.IContainer components = null;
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
            this.components = new System.ComponentModel.Container();
            this.txtMain = new System.Windows.Forms.TextBox();
            this.btnFileInPut = new System.Windows.Forms.Button();
            this.btnFileOutPut = new System.Windows.Forms.Button();
            this.txtInPut = new System.Windows.Forms.TextBox();
            this.txtOutPut = new System.Windows.Forms.TextBox();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.btnLoadConfig = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtInFormat = new System.Windows.Forms.TextBox();
            this.txtMarketUrl = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.txtOutFormat = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtFrequency = new System.Windows.Forms.TextBox();
            this.txtFrequencySP = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbPrintLog = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            //
            // txtMain
            //
            this.txtMain.Location = new System.Drawing.Point(218, 12);
            this.txtMain.Multiline = true;
            this.txtMain.Name = "txtMain";
            this.txtMain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMain.Size = new System.Drawing.Size(740, 659);
            this.txtMain.TabIndex = 0;
            this.txtMain.TextChanged += new System.EventHandler(this.txtMain_TextChanged);
            //
            // btnFileInPut
            //
            this.btnFileInPut.Location = new System.Drawing.Point(12, 10);
            this.btnFileInPut.Name = "btnFileInPut";
            this.btnFileInPut.Size = new System.Drawing.Size(113, 23);
            this.btnFileInPut.TabIndex = 1;
            this.btnFileInPut.Text = "Input File Path";
            this.btnFileInPut.UseVisualStyleBackColor = true;
            this.btnFileInPut.Click += new System.EventHandler(this.btnFileInPut_Click);
            //
            // btnFileOutPut
            //
            this.btnFileOutPut.Location = new System.Drawing.Point(12, 78);
            this.btnFileOutPut.Name = "btnFileOutPut";
            this.btnFileOutPut.Size = new System.Drawing.Size(113, 23);
            this.btnFileOutPut.TabIndex = 2;
            this.btnFileOutPut.Text = "Output File Path";
            this.btnFileOutPut.UseVisualStyleBackColor = true;
            this.btnFileOutPut.Click += new System.EventHandler(this.btnFileOutPut_Click);
            //
            // txtInPut
            //
            this.txtInPut.Location = new System.Drawing.Point(12, 39);
            this.txtInPut.Name = "txtInPut";
            this.txtInPut.Size = new System.Drawing.Size(200, 21);
            this.txtInPut.TabIndex = 3;
            //
            // txtOutPut
            //
            this.txtOutPut.Location = new System.Drawing.Point(12, 107);
            this.txtOutPut.Name = "txtOutPut";
            this.txtOutPut.Size = new System.Drawing.Size(200, 21);
            this.txtOutPut.TabIndex = 4;
            //
            // btnSaveConfig
            //
            this.btnSaveConfig.Location = new System.Drawing.Point(127, 591);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(80, 23);
            this.btnSaveConfig.TabIndex = 5;
            this.btnSaveConfig.Text = "Save Config";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            //
            // btnLoadConfig
            //
            this.btnLoadConfig.Location = new System.Drawing.Point(12, 591);
            this.btnLoadConfig.Name = "btnLoadConfig";
            this.btnLoadConfig.Size = new System.Drawing.Size(80, 23);
            this.btnLoadConfig.TabIndex = 6;
            this.btnLoadConfig.Text = "Load Config";
            this.btnLoadConfig.UseVisualStyleBackColor = true;
            this.btnLoadConfig.Click += new System.EventHandler(this.btnLoadConfig_Click);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 175);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "Input Format:";
            //
            // txtInFormat
            //
            this.txtInFormat.Location = new System.Drawing.Point(12, 190);
            this.txtInFormat.Multiline = true;
            this.txtInFormat.Name = "txtInFormat";
            this.txtInFormat.Size = new System.Drawing.Size(200, 125);
            this.txtInFormat.TabIndex = 9;
            //
            // txtMarketUrl
            //
            this.txtMarketUrl.Location = new System.Drawing.Point(12, 134);
            this.txtMarketUrl.Name = "txtMarketUrl";
            this.txtMarketUrl.Size = new System.Drawing.Size(200, 21);
            this.txtMarketUrl.TabIndex = 10;
            this.txtMarketUrl.Visible = false;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 568);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(167, 12);
            this.label3.TabIndex = 11;
            this.label3.Text = "Configuration: /default.xml";
            //
            // btnStart
            //
            this.btnStart.Location = new System.Drawing.Point(12, 620);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(80, 23);
            this.btnStart.TabIndex = 12;
            this.btnStart.Text = "Run";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            //
            // btnStop
            //
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(127, 620);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(80, 23);
            this.btnStop.TabIndex = 13;
            this.btnStop.Text = "Suspend";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            //
            // timer1
            //
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //
            // timer2
            //
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            //
            // txtOutFormat
            //
            this.txtOutFormat.Location = new System.Drawing.Point(12, 353);
            this.txtOutFormat.Multiline = true;
            this.txtOutFormat.Name = "txtOutFormat";
            this.txtOutFormat.Size = new System.Drawing.Size(200, 128);
            this.txtOutFormat.TabIndex = 14;
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 338);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "Output Format:";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 514);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "Frequency(ms):";
            //
            // txtFrequency
            //
            this.txtFrequency.Location = new System.Drawing.Point(12, 529);
            this.txtFrequency.Name = "txtFrequency";
            this.txtFrequency.Size = new System.Drawing.Size(80, 21);
            this.txtFrequency.TabIndex = 17;
            //
            // txtFrequencySP
            //
            this.txtFrequencySP.Location = new System.Drawing.Point(127, 529);
            this.txtFrequencySP.Name = "txtFrequencySP";
            this.txtFrequencySP.Size = new System.Drawing.Size(80, 21);
            this.txtFrequencySP.TabIndex = 18;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(123, 659);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 19;
            this.label6.Text = "Print Log:";
            //
            // cbPrintLog
            //
            this.cbPrintLog.AutoSize = true;
            this.cbPrintLog.Location = new System.Drawing.Point(191, 658);
            this.cbPrintLog.Name = "cbPrintLog";
            this.cbPrintLog.Size = new System.Drawing.Size(15, 14);
            this.cbPrintLog.TabIndex = 20;
            this.cbPrintLog.UseVisualStyleBackColor = true;
            //
            // Form1
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(970, 683);
            this.Controls.Add(this.cbPrintLog);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtFrequencySP);
            this.Controls.Add(this.txtFrequency);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtOutFormat);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtMarketUrl);
            this.Controls.Add(this.txtInFormat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnLoadConfig);
            this.Controls.Add(this.btnSaveConfig);
            this.Controls.Add(this.txtOutPut);
            this.Controls.Add(this.txtInPut);
            this.Controls.Add(this.btnFileOutPut);
            this.Controls.Add(this.btnFileInPut);
            this.Controls.Add(this.txtMain);
            this.Name = "Form1";
            this.Text = "SST";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private System.Windows.Forms.TextBox txtMain;
        private System.Windows.Forms.Button btnFileInPut;
        private System.Windows.Forms.Button btnFileOutPut;
        private System.Windows.Forms.TextBox txtInPut;
        private System.Windows.Forms.TextBox txtOutPut;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.Button btnLoadConfig;
        private Label label2;
        private TextBox txtInFormat;
        private TextBox txtMarketUrl;
        private Label label3;
        private Button btnStart;
        private Button btnStop;
        private Timer timer1;
        private Timer timer2;
        private TextBox txtOutFormat;
        private Label label4;
        private Label label5;
        private TextBox txtFrequency;
        private TextBox txtFrequencySP;
        private Label label6;
        private CheckBox cbPrintLog;
    }
}
