namespace Forms.Hilfe
{
    partial class KIChatbotFormular
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbFrage = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.btSenden = new WindowsControlLibrary.BaseControls.FenvitoButton();
            this.tbAntwort = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.SuspendLayout();
            // 
            // tbFrage
            // 
            this.tbFrage.AcceptsReturn = true;
            this.tbFrage.AcceptsTab = true;
            this.tbFrage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFrage.BackColor = System.Drawing.SystemColors.Window;
            this.tbFrage.ContextMenuReadOnly = false;
            this.tbFrage.EnableProcessCmdKey = true;
            this.tbFrage.FireDirtyOn = true;
            this.tbFrage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbFrage.Location = new System.Drawing.Point(12, 209);
            this.tbFrage.MaxLength = 32767;
            this.tbFrage.Multiline = true;
            this.tbFrage.Name = "tbFrage";
            this.tbFrage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbFrage.Size = new System.Drawing.Size(514, 65);
            this.tbFrage.TabForwardHandling = false;
            this.tbFrage.TabIndex = 0;
            // 
            // btSenden
            // 
            this.btSenden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btSenden.Location = new System.Drawing.Point(532, 222);
            this.btSenden.Name = "btSenden";
            this.btSenden.Size = new System.Drawing.Size(110, 37);
            this.btSenden.TabIndex = 1;
            this.btSenden.Text = "Senden";
            this.btSenden.UseVisualStyleBackColor = true;
            this.btSenden.Click += new System.EventHandler(this.btSenden_Click);
            // 
            // tbAntwort
            // 
            this.tbAntwort.AcceptsReturn = true;
            this.tbAntwort.AcceptsTab = true;
            this.tbAntwort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAntwort.ContextMenuReadOnly = false;
            this.tbAntwort.EnableProcessCmdKey = true;
            this.tbAntwort.FireDirtyOn = true;
            this.tbAntwort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbAntwort.Location = new System.Drawing.Point(12, 12);
            this.tbAntwort.MaxLength = 32767;
            this.tbAntwort.Multiline = true;
            this.tbAntwort.Name = "tbAntwort";
            this.tbAntwort.Protected = true;
            this.tbAntwort.ReadOnly = true;
            this.tbAntwort.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbAntwort.Size = new System.Drawing.Size(514, 191);
            this.tbAntwort.TabForwardHandling = false;
            this.tbAntwort.TabIndex = 2;
            this.tbAntwort.TabStop = false;
            // 
            // KIChatbotFormular
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(654, 287);
            this.Controls.Add(this.tbAntwort);
            this.Controls.Add(this.btSenden);
            this.Controls.Add(this.tbFrage);
            this.Name = "KIChatbotFormular";
            this.Text = "FenvitoGPT";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbFrage;
        private WindowsControlLibrary.BaseControls.FenvitoButton btSenden;
        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbAntwort;
    }
}
