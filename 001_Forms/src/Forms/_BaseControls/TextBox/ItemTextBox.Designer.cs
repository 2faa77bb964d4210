namespace Forms._BaseControls.TextBox
{
    partial class ItemTextBox
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Forms._BaseControls.TextBox.TextBoxEx textbox;
        private System.Windows.Forms.ToolTip textBoxTooltip;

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


        #region Component Designer generated code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBoxTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.textbox = new Forms._BaseControls.TextBox.TextBoxEx();
            this.SuspendLayout();
            // 
            // textBoxTooltip
            // 
            this.textBoxTooltip.AutoPopDelay = 32767;
            this.textBoxTooltip.InitialDelay = 200;
            this.textBoxTooltip.ReshowDelay = 100;
            this.textBoxTooltip.Popup += new System.Windows.Forms.PopupEventHandler(this.textBoxTooltip_Popup);
            // 
            // textbox
            // 
            this.textbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textbox.Location = new System.Drawing.Point(0, 0);
            this.textbox.Name = "textbox";
            this.textbox.PlatzhalterText = "";
            this.textbox.Size = new System.Drawing.Size(200, 20);
            this.textbox.TabIndex = 0;
            this.textbox.VisibleChanged += new System.EventHandler(this.textbox_VisibleChanged);
            this.textbox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
            // 
            // ItemTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textbox);
            this.Name = "ItemTextBox";
            this.Size = new System.Drawing.Size(200, 23);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
