namespace Forms._BaseDialogs
{
    partial class PictureEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PictureEditor));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.gbBild = new System.Windows.Forms.GroupBox();
            this.buUndo = new System.Windows.Forms.Button();
            this.buRedo = new System.Windows.Forms.Button();
            this.buZuschneiden = new System.Windows.Forms.Button();
            this.buSkalierenBild = new System.Windows.Forms.Button();
            this.buBewegen = new System.Windows.Forms.Button();
            this.labelBildgroesse = new System.Windows.Forms.Label();
            this.numericUpDownScaleBild = new System.Windows.Forms.NumericUpDown();
            this.gbRahmen = new System.Windows.Forms.GroupBox();
            this.buSpeichern = new WindowsControlLibrary.BaseControls.FenvitoButton();
            this.labelRahmengroesse = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.buLöschen = new System.Windows.Forms.Button();
            this.tbRahmenName = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.laRahmenname = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.laRahmengröße = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.cobRahmengröße = new WindowsControlLibrary.BaseControls.FenvitoComboBox();
            this.laGrößeVerhältnis = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.laGrößePixel = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.tbRatioHeight = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.tbWidth = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.fenvitoLabel1 = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.laX = new WindowsControlLibrary.BaseControls.FenvitoLabel();
            this.tbRatioWidth = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.tbLength = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.buRahmenAnpassen = new System.Windows.Forms.Button();
            this.numericUpDownScaleRahmen = new System.Windows.Forms.NumericUpDown();
            this.buSkalierenBox = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.tsLöschen = new System.Windows.Forms.ToolStripButton();
            this.tsSpeichern = new System.Windows.Forms.ToolStripButton();
            this.tsVerwerfen = new System.Windows.Forms.ToolStripButton();
            this.tsZuschneiden = new System.Windows.Forms.ToolStripButton();
            this.buttonPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.gbBild.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScaleBild)).BeginInit();
            this.gbRahmen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScaleRahmen)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // buAbbrechen
            // 
            this.buAbbrechen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buAbbrechen.Location = new System.Drawing.Point(834, 9);
            this.buAbbrechen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buAbbrechen.Size = new System.Drawing.Size(93, 27);
            // 
            // buOK
            // 
            this.buOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buOK.Location = new System.Drawing.Point(733, 9);
            this.buOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buOK.Size = new System.Drawing.Size(93, 27);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Location = new System.Drawing.Point(0, 473);
            this.buttonPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buttonPanel.Size = new System.Drawing.Size(933, 46);
            // 
            // panelButtons
            // 
            this.panelButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelButtons.Controls.Add(this.gbBild);
            this.panelButtons.Controls.Add(this.gbRahmen);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(933, 135);
            this.panelButtons.TabIndex = 3;
            // 
            // gbBild
            // 
            this.gbBild.Controls.Add(this.buUndo);
            this.gbBild.Controls.Add(this.buRedo);
            this.gbBild.Controls.Add(this.buZuschneiden);
            this.gbBild.Controls.Add(this.buSkalierenBild);
            this.gbBild.Controls.Add(this.buBewegen);
            this.gbBild.Controls.Add(this.labelBildgroesse);
            this.gbBild.Controls.Add(this.numericUpDownScaleBild);
            this.gbBild.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbBild.Location = new System.Drawing.Point(0, 0);
            this.gbBild.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gbBild.Name = "gbBild";
            this.gbBild.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gbBild.Size = new System.Drawing.Size(929, 50);
            this.gbBild.TabIndex = 8;
            this.gbBild.TabStop = false;
            this.gbBild.Text = "Bild";
            // 
            // buUndo
            // 
            this.buUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buUndo.Image = ((System.Drawing.Image)(resources.GetObject("buUndo.Image")));
            this.buUndo.Location = new System.Drawing.Point(657, 15);
            this.buUndo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buUndo.Name = "buUndo";
            this.buUndo.Size = new System.Drawing.Size(29, 29);
            this.buUndo.TabIndex = 4;
            this.buUndo.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buUndo.UseVisualStyleBackColor = true;
            this.buUndo.Click += new System.EventHandler(this.buUndo_Click);
            // 
            // buRedo
            // 
            this.buRedo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buRedo.Image = ((System.Drawing.Image)(resources.GetObject("buRedo.Image")));
            this.buRedo.Location = new System.Drawing.Point(694, 15);
            this.buRedo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buRedo.Name = "buRedo";
            this.buRedo.Size = new System.Drawing.Size(29, 29);
            this.buRedo.TabIndex = 5;
            this.buRedo.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buRedo.UseVisualStyleBackColor = true;
            this.buRedo.Click += new System.EventHandler(this.buRedo_Click);
            // 
            // buZuschneiden
            // 
            this.buZuschneiden.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buZuschneiden.Image = ((System.Drawing.Image)(resources.GetObject("buZuschneiden.Image")));
            this.buZuschneiden.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buZuschneiden.Location = new System.Drawing.Point(7, 15);
            this.buZuschneiden.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buZuschneiden.Name = "buZuschneiden";
            this.buZuschneiden.Size = new System.Drawing.Size(29, 29);
            this.buZuschneiden.TabIndex = 0;
            this.buZuschneiden.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buZuschneiden.UseVisualStyleBackColor = true;
            this.buZuschneiden.Click += new System.EventHandler(this.buZuschneiden_Click);
            // 
            // buSkalierenBild
            // 
            this.buSkalierenBild.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.buSkalierenBild.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buSkalierenBild.Image = ((System.Drawing.Image)(resources.GetObject("buSkalierenBild.Image")));
            this.buSkalierenBild.Location = new System.Drawing.Point(44, 15);
            this.buSkalierenBild.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buSkalierenBild.Name = "buSkalierenBild";
            this.buSkalierenBild.Size = new System.Drawing.Size(29, 29);
            this.buSkalierenBild.TabIndex = 1;
            this.buSkalierenBild.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buSkalierenBild.UseVisualStyleBackColor = false;
            this.buSkalierenBild.Click += new System.EventHandler(this.buSkalierenBild_Click);
            // 
            // buBewegen
            // 
            this.buBewegen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buBewegen.Image = ((System.Drawing.Image)(resources.GetObject("buBewegen.Image")));
            this.buBewegen.Location = new System.Drawing.Point(136, 15);
            this.buBewegen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buBewegen.Name = "buBewegen";
            this.buBewegen.Size = new System.Drawing.Size(29, 29);
            this.buBewegen.TabIndex = 3;
            this.buBewegen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buBewegen.UseVisualStyleBackColor = true;
            this.buBewegen.Click += new System.EventHandler(this.buBewegen_Click);
            // 
            // labelBildgroesse
            // 
            this.labelBildgroesse.AutoSize = true;
            this.labelBildgroesse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBildgroesse.Location = new System.Drawing.Point(731, 21);
            this.labelBildgroesse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelBildgroesse.Name = "labelBildgroesse";
            this.labelBildgroesse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelBildgroesse.Size = new System.Drawing.Size(69, 15);
            this.labelBildgroesse.TabIndex = 3;
            this.labelBildgroesse.Text = "Bildgröße";
            // 
            // numericUpDownScaleBild
            // 
            this.numericUpDownScaleBild.Location = new System.Drawing.Point(79, 18);
            this.numericUpDownScaleBild.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numericUpDownScaleBild.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownScaleBild.Name = "numericUpDownScaleBild";
            this.numericUpDownScaleBild.Size = new System.Drawing.Size(49, 21);
            this.numericUpDownScaleBild.TabIndex = 2;
            this.numericUpDownScaleBild.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // gbRahmen
            // 
            this.gbRahmen.Controls.Add(this.buSpeichern);
            this.gbRahmen.Controls.Add(this.labelRahmengroesse);
            this.gbRahmen.Controls.Add(this.buLöschen);
            this.gbRahmen.Controls.Add(this.tbRahmenName);
            this.gbRahmen.Controls.Add(this.laRahmenname);
            this.gbRahmen.Controls.Add(this.laRahmengröße);
            this.gbRahmen.Controls.Add(this.cobRahmengröße);
            this.gbRahmen.Controls.Add(this.laGrößeVerhältnis);
            this.gbRahmen.Controls.Add(this.laGrößePixel);
            this.gbRahmen.Controls.Add(this.tbRatioHeight);
            this.gbRahmen.Controls.Add(this.tbWidth);
            this.gbRahmen.Controls.Add(this.fenvitoLabel1);
            this.gbRahmen.Controls.Add(this.laX);
            this.gbRahmen.Controls.Add(this.tbRatioWidth);
            this.gbRahmen.Controls.Add(this.tbLength);
            this.gbRahmen.Controls.Add(this.buRahmenAnpassen);
            this.gbRahmen.Controls.Add(this.numericUpDownScaleRahmen);
            this.gbRahmen.Controls.Add(this.buSkalierenBox);
            this.gbRahmen.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbRahmen.Location = new System.Drawing.Point(0, 50);
            this.gbRahmen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gbRahmen.Name = "gbRahmen";
            this.gbRahmen.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gbRahmen.Size = new System.Drawing.Size(929, 81);
            this.gbRahmen.TabIndex = 7;
            this.gbRahmen.TabStop = false;
            this.gbRahmen.Text = "Rahmen";
            // 
            // buSpeichern
            // 
            this.buSpeichern.Image = global::Forms.Properties.Resources.Diskette_grau;
            this.buSpeichern.Location = new System.Drawing.Point(244, 49);
            this.buSpeichern.Name = "buSpeichern";
            this.buSpeichern.Size = new System.Drawing.Size(29, 29);
            this.buSpeichern.TabIndex = 15;
            this.buSpeichern.UseVisualStyleBackColor = true;
            this.buSpeichern.Click += new System.EventHandler(this.buSpeichern_Click);
            // 
            // labelRahmengroesse
            // 
            this.labelRahmengroesse.AutoSize = true;
            this.labelRahmengroesse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRahmengroesse.Location = new System.Drawing.Point(728, 59);
            this.labelRahmengroesse.Name = "labelRahmengroesse";
            this.labelRahmengroesse.Size = new System.Drawing.Size(98, 15);
            this.labelRahmengroesse.TabIndex = 1;
            this.labelRahmengroesse.Text = "Rahmengröße";
            this.labelRahmengroesse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buLöschen
            // 
            this.buLöschen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buLöschen.Image = global::Forms.Properties.Resources.löschen;
            this.buLöschen.Location = new System.Drawing.Point(280, 48);
            this.buLöschen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buLöschen.Name = "buLöschen";
            this.buLöschen.Size = new System.Drawing.Size(29, 29);
            this.buLöschen.TabIndex = 16;
            this.buLöschen.UseVisualStyleBackColor = true;
            this.buLöschen.Click += new System.EventHandler(this.buLöschen_Click);
            // 
            // tbRahmenName
            // 
            this.tbRahmenName.ContextMenuReadOnly = false;
            this.tbRahmenName.EnableProcessCmdKey = true;
            this.tbRahmenName.FireDirtyOn = true;
            this.tbRahmenName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRahmenName.Location = new System.Drawing.Point(102, 49);
            this.tbRahmenName.MaxLength = 32767;
            this.tbRahmenName.Name = "tbRahmenName";
            this.tbRahmenName.Size = new System.Drawing.Size(134, 22);
            this.tbRahmenName.TabIndex = 14;
            this.tbRahmenName.TextChanged += new System.EventHandler(this.tbRahmenName_TextChanged);
            this.tbRahmenName.Leave += new System.EventHandler(this.tbRahmenName_Leave);
            // 
            // laRahmenname
            // 
            this.laRahmenname.AutoSize = true;
            this.laRahmenname.Location = new System.Drawing.Point(8, 53);
            this.laRahmenname.Name = "laRahmenname";
            this.laRahmenname.Size = new System.Drawing.Size(90, 15);
            this.laRahmenname.TabIndex = 509;
            this.laRahmenname.Text = "Rahmenname:";
            this.laRahmenname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // laRahmengröße
            // 
            this.laRahmengröße.AutoSize = true;
            this.laRahmengröße.Location = new System.Drawing.Point(7, 25);
            this.laRahmengröße.Name = "laRahmengröße";
            this.laRahmengröße.Size = new System.Drawing.Size(73, 15);
            this.laRahmengröße.TabIndex = 508;
            this.laRahmengröße.Text = "Rahmentyp:";
            this.laRahmengröße.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cobRahmengröße
            // 
            this.cobRahmengröße.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobRahmengröße.FormattingEnabled = true;
            this.cobRahmengröße.Location = new System.Drawing.Point(101, 20);
            this.cobRahmengröße.Name = "cobRahmengröße";
            this.cobRahmengröße.SelectedID = 0;
            this.cobRahmengröße.Size = new System.Drawing.Size(135, 23);
            this.cobRahmengröße.Tabelle = null;
            this.cobRahmengröße.TabIndex = 6;
            this.cobRahmengröße.SelectedIndexChanged += new System.EventHandler(this.cobRahmengröße_SelectedIndexChanged);
            this.cobRahmengröße.MouseHover += new System.EventHandler(this.cobRahmengröße_MouseHover);
            // 
            // laGrößeVerhältnis
            // 
            this.laGrößeVerhältnis.Location = new System.Drawing.Point(621, 23);
            this.laGrößeVerhältnis.Name = "laGrößeVerhältnis";
            this.laGrößeVerhältnis.Size = new System.Drawing.Size(112, 22);
            this.laGrößeVerhältnis.TabIndex = 506;
            this.laGrößeVerhältnis.Text = "Größenverhältnis:";
            this.laGrößeVerhältnis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // laGrößePixel
            // 
            this.laGrößePixel.Location = new System.Drawing.Point(321, 20);
            this.laGrößePixel.Name = "laGrößePixel";
            this.laGrößePixel.Size = new System.Drawing.Size(144, 22);
            this.laGrößePixel.TabIndex = 505;
            this.laGrößePixel.Text = "Größenanpassung (px):";
            this.laGrößePixel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbRatioHeight
            // 
            this.tbRatioHeight.ContextMenuReadOnly = false;
            this.tbRatioHeight.EnableProcessCmdKey = true;
            this.tbRatioHeight.FireDirtyOn = true;
            this.tbRatioHeight.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRatioHeight.Location = new System.Drawing.Point(818, 20);
            this.tbRatioHeight.MaxLength = 32767;
            this.tbRatioHeight.Name = "tbRatioHeight";
            this.tbRatioHeight.Size = new System.Drawing.Size(66, 22);
            this.tbRatioHeight.TabIndex = 12;
            this.tbRatioHeight.Enter += new System.EventHandler(this.buRahmenAnpassen_Click);
            this.tbRatioHeight.Leave += new System.EventHandler(this.buRahmenAnpassen_Click);
            // 
            // tbWidth
            // 
            this.tbWidth.ContextMenuReadOnly = false;
            this.tbWidth.EnableProcessCmdKey = true;
            this.tbWidth.FireDirtyOn = true;
            this.tbWidth.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbWidth.Location = new System.Drawing.Point(461, 19);
            this.tbWidth.MaxLength = 32767;
            this.tbWidth.Name = "tbWidth";
            this.tbWidth.Size = new System.Drawing.Size(66, 22);
            this.tbWidth.TabIndex = 9;
            this.tbWidth.Enter += new System.EventHandler(this.buRahmenAnpassen_Click);
            this.tbWidth.Leave += new System.EventHandler(this.buRahmenAnpassen_Click);
            // 
            // fenvitoLabel1
            // 
            this.fenvitoLabel1.AutoSize = true;
            this.fenvitoLabel1.Location = new System.Drawing.Point(803, 24);
            this.fenvitoLabel1.Name = "fenvitoLabel1";
            this.fenvitoLabel1.Size = new System.Drawing.Size(10, 15);
            this.fenvitoLabel1.TabIndex = 502;
            this.fenvitoLabel1.Text = ":";
            this.fenvitoLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // laX
            // 
            this.laX.AutoSize = true;
            this.laX.Location = new System.Drawing.Point(533, 24);
            this.laX.Name = "laX";
            this.laX.Size = new System.Drawing.Size(12, 15);
            this.laX.TabIndex = 10;
            this.laX.Text = "x";
            this.laX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbRatioWidth
            // 
            this.tbRatioWidth.ContextMenuReadOnly = false;
            this.tbRatioWidth.EnableProcessCmdKey = true;
            this.tbRatioWidth.FireDirtyOn = true;
            this.tbRatioWidth.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRatioWidth.Location = new System.Drawing.Point(731, 20);
            this.tbRatioWidth.MaxLength = 32767;
            this.tbRatioWidth.Name = "tbRatioWidth";
            this.tbRatioWidth.Size = new System.Drawing.Size(66, 22);
            this.tbRatioWidth.TabIndex = 11;
            this.tbRatioWidth.Enter += new System.EventHandler(this.buRahmenAnpassen_Click);
            this.tbRatioWidth.Leave += new System.EventHandler(this.buRahmenAnpassen_Click);
            // 
            // tbLength
            // 
            this.tbLength.ContextMenuReadOnly = false;
            this.tbLength.EnableProcessCmdKey = true;
            this.tbLength.FireDirtyOn = true;
            this.tbLength.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLength.Location = new System.Drawing.Point(551, 20);
            this.tbLength.MaxLength = 32767;
            this.tbLength.Name = "tbLength";
            this.tbLength.Size = new System.Drawing.Size(66, 22);
            this.tbLength.TabIndex = 10;
            this.tbLength.Enter += new System.EventHandler(this.buRahmenAnpassen_Click);
            this.tbLength.Leave += new System.EventHandler(this.buRahmenAnpassen_Click);
            // 
            // buRahmenAnpassen
            // 
            this.buRahmenAnpassen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buRahmenAnpassen.Image = ((System.Drawing.Image)(resources.GetObject("buRahmenAnpassen.Image")));
            this.buRahmenAnpassen.Location = new System.Drawing.Point(891, 16);
            this.buRahmenAnpassen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buRahmenAnpassen.Name = "buRahmenAnpassen";
            this.buRahmenAnpassen.Size = new System.Drawing.Size(29, 29);
            this.buRahmenAnpassen.TabIndex = 13;
            this.buRahmenAnpassen.UseVisualStyleBackColor = true;
            this.buRahmenAnpassen.Click += new System.EventHandler(this.buRahmenAnpassen_Click);
            // 
            // numericUpDownScaleRahmen
            // 
            this.numericUpDownScaleRahmen.Location = new System.Drawing.Point(280, 21);
            this.numericUpDownScaleRahmen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numericUpDownScaleRahmen.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownScaleRahmen.Name = "numericUpDownScaleRahmen";
            this.numericUpDownScaleRahmen.Size = new System.Drawing.Size(42, 21);
            this.numericUpDownScaleRahmen.TabIndex = 8;
            this.numericUpDownScaleRahmen.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // buSkalierenBox
            // 
            this.buSkalierenBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buSkalierenBox.Image = ((System.Drawing.Image)(resources.GetObject("buSkalierenBox.Image")));
            this.buSkalierenBox.Location = new System.Drawing.Point(243, 18);
            this.buSkalierenBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buSkalierenBox.Name = "buSkalierenBox";
            this.buSkalierenBox.Size = new System.Drawing.Size(29, 29);
            this.buSkalierenBox.TabIndex = 7;
            this.buSkalierenBox.UseVisualStyleBackColor = true;
            this.buSkalierenBox.Click += new System.EventHandler(this.buPictureBoxAnpassen_Click);
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(this.pbImage);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 135);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(933, 384);
            this.panelMain.TabIndex = 4;
            // 
            // pbImage
            // 
            this.pbImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbImage.Location = new System.Drawing.Point(14, 7);
            this.pbImage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(116, 115);
            this.pbImage.TabIndex = 0;
            this.pbImage.TabStop = false;
            // 
            // tsLöschen
            // 
            this.tsLöschen.AutoSize = false;
            this.tsLöschen.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tsLöschen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsLöschen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsLöschen.Name = "tsLöschen";
            this.tsLöschen.Size = new System.Drawing.Size(135, 36);
            this.tsLöschen.Text = "Löschen";
            this.tsLöschen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsLöschen.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            // 
            // tsSpeichern
            // 
            this.tsSpeichern.AutoSize = false;
            this.tsSpeichern.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tsSpeichern.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsSpeichern.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSpeichern.Name = "tsSpeichern";
            this.tsSpeichern.Size = new System.Drawing.Size(135, 36);
            this.tsSpeichern.Text = "Speichern";
            this.tsSpeichern.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsSpeichern.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            // 
            // tsVerwerfen
            // 
            this.tsVerwerfen.Name = "tsVerwerfen";
            this.tsVerwerfen.Size = new System.Drawing.Size(23, 23);
            // 
            // tsZuschneiden
            // 
            this.tsZuschneiden.AutoSize = false;
            this.tsZuschneiden.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tsZuschneiden.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsZuschneiden.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsZuschneiden.Name = "tsZuschneiden";
            this.tsZuschneiden.Size = new System.Drawing.Size(70, 36);
            this.tsZuschneiden.Text = "Zuschneiden";
            this.tsZuschneiden.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsZuschneiden.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.tsZuschneiden.ToolTipText = "Wechselt in das Menü Artikelauskunft";
            // 
            // PictureEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(933, 519);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.FormLocation = new System.Drawing.Point(15, -30);
            this.FormSize = new System.Drawing.Size(949, 558);
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "PictureEditor";
            this.Text = "Bildbearbeitung";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Controls.SetChildIndex(this.panelButtons, 0);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.buttonPanel.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.gbBild.ResumeLayout(false);
            this.gbBild.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScaleBild)).EndInit();
            this.gbRahmen.ResumeLayout(false);
            this.gbRahmen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScaleRahmen)).EndInit();
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.PictureBox pbImage;
        private System.Windows.Forms.GroupBox gbBild;
        public System.Windows.Forms.Button buUndo;
        public System.Windows.Forms.Button buRedo;
        public System.Windows.Forms.Button buZuschneiden;
        public System.Windows.Forms.Button buSkalierenBild;
        public System.Windows.Forms.Button buBewegen;
        private System.Windows.Forms.Label labelBildgroesse;
        public System.Windows.Forms.Button buSkalierenBox;
        private System.Windows.Forms.NumericUpDown numericUpDownScaleBild;
        private System.Windows.Forms.GroupBox gbRahmen;
        private System.Windows.Forms.NumericUpDown numericUpDownScaleRahmen;
        public System.Windows.Forms.Button buRahmenAnpassen;
        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbWidth;
        private WindowsControlLibrary.BaseControls.FenvitoLabel laX;
        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbLength;
        private WindowsControlLibrary.BaseControls.FenvitoLabel laGrößeVerhältnis;
        private WindowsControlLibrary.BaseControls.FenvitoLabel laGrößePixel;
        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbRatioHeight;
        private WindowsControlLibrary.BaseControls.FenvitoLabel fenvitoLabel1;
        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbRatioWidth;
        private WindowsControlLibrary.BaseControls.FenvitoComboBox cobRahmengröße;
        private WindowsControlLibrary.BaseControls.FenvitoLabel laRahmengröße;
        private WindowsControlLibrary.BaseControls.FenvitoLabel labelRahmengroesse;
        private WindowsControlLibrary.BaseControls.FenvitoTextBox tbRahmenName;
        private WindowsControlLibrary.BaseControls.FenvitoLabel laRahmenname;
        protected System.Windows.Forms.ToolStripButton tsSpeichern;
        protected System.Windows.Forms.ToolStripButton tsLöschen;
        protected System.Windows.Forms.ToolStripButton tsVerwerfen;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripButton tsZuschneiden;
        protected System.Windows.Forms.ToolStrip toolStripBase;
        public System.Windows.Forms.Button buLöschen;
        private WindowsControlLibrary.BaseControls.FenvitoButton buSpeichern;
    }
}
