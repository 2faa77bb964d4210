namespace Forms._BaseControls.VervollständigungsListBox
{
    partial class VervollständigungsListBox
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbEmails = new WindowsControlLibrary.BaseControls.FenvitoListBox();
            this.SuspendLayout();
            // 
            // lbEmails
            // 
            this.lbEmails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbEmails.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbEmails.FormattingEnabled = true;
            this.lbEmails.ItemHeight = 15;
            this.lbEmails.Location = new System.Drawing.Point(0, 0);
            this.lbEmails.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lbEmails.Name = "lbEmails";
            this.lbEmails.Protected = false;
            this.lbEmails.Size = new System.Drawing.Size(300, 30);
            this.lbEmails.TabIndex = 1;
            // 
            // VervollständigungsListBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbEmails);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "VervollständigungsListBox";
            this.Size = new System.Drawing.Size(300, 30);
            this.ResumeLayout(false);

        }

        #endregion

        private WindowsControlLibrary.BaseControls.FenvitoListBox lbEmails;
    }
}
