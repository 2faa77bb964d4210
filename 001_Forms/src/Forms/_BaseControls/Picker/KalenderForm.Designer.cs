namespace Forms._BaseControls.Picker
{
    partial class KalenderForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private WindowsControlLibrary.BaseControls.FenvitoMonthCalendar fenvitoMonthCalendar;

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
            this.fenvitoMonthCalendar = new WindowsControlLibrary.BaseControls.FenvitoMonthCalendar();
            this.SuspendLayout();
            // 
            // fenvitoMonthCalendar
            // 
            this.fenvitoMonthCalendar.Location = new System.Drawing.Point(0, 0);
            this.fenvitoMonthCalendar.MaxSelectionCount = 1;
            this.fenvitoMonthCalendar.Name = "fenvitoMonthCalendar";
            this.fenvitoMonthCalendar.ShowWeekNumbers = true;
            this.fenvitoMonthCalendar.TabIndex = 0;
            this.fenvitoMonthCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.fenvitoMonthCalendar_DateSelected);
            this.fenvitoMonthCalendar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fenvitoMonthCalendar_KeyDown);
            // 
            // KalenderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 162);
            this.Controls.Add(this.fenvitoMonthCalendar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "KalenderForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
