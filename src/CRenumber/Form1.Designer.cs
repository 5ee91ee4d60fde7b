namespace CRenumber  // NB must keep old namespace name even though filenames and project file changed
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.openFD = new System.Windows.Forms.OpenFileDialog();
            this.button1 = new System.Windows.Forms.Button();
            this.ProceedBn = new System.Windows.Forms.Button();
            this.opFilenm = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.progressBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // openFD
            // 
            this.openFD.AutoUpgradeEnabled = false;
            this.openFD.CheckFileExists = false;
            this.openFD.CheckPathExists = false;
            this.openFD.FileName = "openFD";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(354, 35);
            this.button1.TabIndex = 0;
            this.button1.Text = "Select file of categories to be used";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ProceedBn
            // 
            this.ProceedBn.Enabled = false;
            this.ProceedBn.Location = new System.Drawing.Point(608, 12);
            this.ProceedBn.Name = "ProceedBn";
            this.ProceedBn.Size = new System.Drawing.Size(124, 35);
            this.ProceedBn.TabIndex = 1;
            this.ProceedBn.Text = "Proceed";
            this.ProceedBn.UseVisualStyleBackColor = true;
            this.ProceedBn.Click += new System.EventHandler(this.ProceedBn_Click);
            // 
            // opFilenm
            // 
            this.opFilenm.Location = new System.Drawing.Point(12, 114);
            this.opFilenm.Name = "opFilenm";
            this.opFilenm.Size = new System.Drawing.Size(353, 29);
            this.opFilenm.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(402, 24);
            this.label1.TabIndex = 5;
            this.label1.Text = "Type name for output file (with no punctuation):";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(236, 145);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(129, 35);
            this.button2.TabIndex = 6;
            this.button2.Text = "Save name";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // progressBox1
            // 
            this.progressBox1.Enabled = false;
            this.progressBox1.Location = new System.Drawing.Point(433, 76);
            this.progressBox1.Name = "progressBox1";
            this.progressBox1.Size = new System.Drawing.Size(311, 342);
            this.progressBox1.TabIndex = 7;
            this.progressBox1.Text = "";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 442);
            this.Controls.Add(this.progressBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.opFilenm);
            this.Controls.Add(this.ProceedBn);
            this.Controls.Add(this.button1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Construct file for Roget\'s Thesaurus of the Bible Vn. 3";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.OpenFileDialog openFD;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button ProceedBn;
        private System.Windows.Forms.TextBox opFilenm;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.RichTextBox progressBox1;
        #endregion
    }// end of class Form1
}// end of namespace CRenumber
