namespace Forms.Einrichtung
{
    partial class ProfilAuswahlListView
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new WindowsControlLibrary.BaseControls.ListViewControl.FenvitoFastListView();
            this.chProfilID = new System.Windows.Forms.ColumnHeader();
            this.chProfilBezeichnung = new System.Windows.Forms.ColumnHeader();
            this.chProfilBeschreibung = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chProfilID,
            this.chProfilBezeichnung,
            this.chProfilBeschreibung});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(408, 328);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // chProfilID
            // 
            this.chProfilID.Text = "ProfilID";
            this.chProfilID.Width = 63;
            // 
            // chProfilBezeichnung
            // 
            this.chProfilBezeichnung.Text = "Bezeichnung";
            this.chProfilBezeichnung.Width = 104;
            // 
            // chProfilBeschreibung
            // 
            this.chProfilBeschreibung.Text = "Beschreibung";
            this.chProfilBeschreibung.Width = 237;
            // 
            // ProfilAuswahlListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Name = "ProfilAuswahlListView";
            this.Size = new System.Drawing.Size(408, 328);
            this.ResumeLayout(false);

        }

        #endregion

        private WindowsControlLibrary.BaseControls.ListViewControl.FenvitoFastListView listView1;
        private System.Windows.Forms.ColumnHeader chProfilID;
        private System.Windows.Forms.ColumnHeader chProfilBezeichnung;
        private System.Windows.Forms.ColumnHeader chProfilBeschreibung;
    }
}
