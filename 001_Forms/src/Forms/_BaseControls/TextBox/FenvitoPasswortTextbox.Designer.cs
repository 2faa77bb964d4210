using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using WindowsControlLibrary.BaseControls;

namespace Forms._BaseControls.TextBox
{
    public partial class FenvitoPasswortTextbox
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Forms._BaseControls.TextBox.FenvitoPasswortTextbox));
            this.tbText = new WindowsControlLibrary.BaseControls.FenvitoTextBox();
            this.buShow = new WindowsControlLibrary.BaseControls.FenvitoButton();
            this.iconList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.AcceptsReturn = true;
            this.tbText.AcceptsTab = true;
            this.tbText.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right);
            this.tbText.BackColor = System.Drawing.SystemColors.Window;
            this.tbText.ContextMenuReadOnly = false;
            this.tbText.EnableProcessCmdKey = true;
            this.tbText.FireDirtyOn = true;
            this.tbText.Font = new System.Drawing.Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbText.Location = new System.Drawing.Point(0, 2);
            this.tbText.MaxLength = 32767;
            this.tbText.Name = "tbText";
            this.tbText.PasswordChar = '*';
            this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbText.Size = new System.Drawing.Size(258, 21);
            this.tbText.TabForwardHandling = false;
            this.tbText.TabIndex = 1;
            this.tbText.TextChanged += tbText_TextChanged;
            // 
            // buShow
            // 
            this.buShow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buShow.Dock = System.Windows.Forms.DockStyle.Right;
            this.buShow.Image = global::Forms.Properties.Resources.Lupe;
            this.buShow.Location = new System.Drawing.Point(258, 0);
            this.buShow.Name = "buShow";
            this.buShow.Size = new System.Drawing.Size(26, 24);
            this.buShow.TabIndex = 0;
            this.buShow.UseVisualStyleBackColor = true;
            this.buShow.MouseDown += buShow_MouseDown;
            this.buShow.MouseUp += buShow_MouseUp;
            // 
            // iconList
            // 
            this.iconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconList.ImageStream")));
            this.iconList.TransparentColor = System.Drawing.Color.Transparent;
            this.iconList.Images.SetKeyName(0, "EyeOpen.png");
            this.iconList.Images.SetKeyName(1, "EyeClosed.png");
            // 
            // FenvitoPasswortTextbox
            // 
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.buShow);
            this.MaximumSize = new System.Drawing.Size(0, 24);
            this.Name = "FenvitoPasswortTextbox";
            this.Size = new System.Drawing.Size(284, 24);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code

        internal FenvitoTextBox tbText;
        internal FenvitoButton buShow;
        private ImageList iconList;
    }
}
