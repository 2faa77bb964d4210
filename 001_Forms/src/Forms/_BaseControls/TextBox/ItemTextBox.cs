using Daten;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WindowsControlLibrary.Globalization;

namespace Forms._BaseControls.TextBox
{
   /// <summary>
    /// Benutzerdefiniertes Steuerelement, das Items (einzigartig und getrimmt) in einem schmalen, flachen Textfeld enthält und das von CommonDialogs stammt.
    /// </summary>
    public partial class ItemTextBox : UserControl
    {
        /// <summary>
        /// Source of truth for the entries; every change redraws the boxes via
        /// Items_CollectionChanged unless the handler is temporarily detached.
        /// </summary>
        private ObservableCollection<string> items;

        /// <summary>
        /// Controls currently drawn for the entries; either one box per item or a single count
        /// label.
        /// </summary>
        private readonly List<Control> itemControls;

        bool tooltipShown = false;

        /// <summary>
        /// Pixel offsets of the first box inside the text box and the gap between boxes.
        /// </summary>
        private const int ersterItemInsetX = 3;
        private const int ersterItemInsetY = 2;
        private const int itemAbstand = 5;

        private static readonly string itemSplitTooltipText = Sprachtools.Translate("Möchten Sie die Eingabe mithilfe von ';' separieren? Versuchen Sie es mit der Enter-Taste.");

        #region TextBoxPositionSetzen
       [DllImport("user32.dll")]
        public static extern bool GetCaretPos(out Point lpPoint);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetCaretPos(int X, int Y);
        #endregion

        public ItemTextBox()
        {
            InitializeComponent();

            // Without a current user the collections stay null, so item methods would throw on a
            // control created in that state.
            if (WindowsControlLibrary.Benutzerverwaltung.User.Current == null)
                return;

            items = new ObservableCollection<string>();
            itemControls = new List<Control>();

            items.CollectionChanged += Items_CollectionChanged;

            textbox.GotFocus += textbox_GotFocus;
            textbox.LostFocus += textbox_LostFocus;
            textbox.Leave += textbox_Leave;
            textbox.TextChanged += textbox_TextChanged;
            textbox.KeyDown += textbox_KeyDown;
        }

        /// <summary>
        /// Das zuletzt hinzugefügte Item-Steuerelement.
        /// </summary>
        private Control LatestItem => this.itemControls?.LastOrDefault();

        /// <summary>
        /// Wird beim KeyDown der TextBox aufgerufen.
        /// </summary>
        public Action<Control, KeyEventArgs> KeyDownAction { get; set; }

        /// <summary>
        /// Wird bei Textänderungen der TextBox aufgerufen.
        /// </summary>
        public Action<Control> TextChangedAction { get; set; }

        /// <summary>
        /// Die Items der TextBox.
        /// </summary>
        public IEnumerable<string> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Löscht nur den Text der Textbox.
        /// </summary>
        public void ClearTextBox()
        {
            this.textbox.Clear();
        }

        /// <summary>
        /// Ob die TextBox über mehrere Zeilen sein darf.
        /// </summary>
        [DefaultValue(false)]
        public bool Multiline
        {
            get { return textbox.Multiline; }
            set { textbox.Multiline = value; }
        }
        private int maxItems = 10000;

        /// <summary>
        /// Die maximale Anzahl an Items in der Textbox.
        /// </summary>
        [DefaultValue(10000)]
        public int MaxItems
        {
            get { return maxItems; }
            set { maxItems = value; }
        }

        /// <summary>
        /// Der Text der Textbox.
        /// </summary>
        public String TextBoxText
        {
            get { return textbox.Text; }
            set { textbox.Text = value; }
        }

        /// <summary>
        /// Fügt ein Item hinzu, sofern es nicht leer ist.
        /// </summary>
        public void AddItem(string Item)
        {
            if (string.IsNullOrEmpty(Item))
            {
                return;
            }
            // No duplicate check and no trim here; callers trim where needed.
            items.Add(Item);
        }

        /// <summary>
        /// Positioniert ein Item-Steuerelement hinter dem letzten und fügt es hinzu.
        /// </summary>
        /// <param name="Item" />
        private void AddItemLabelToControls(Control Item)
        {
            if (LatestItem == null)
            {
                Item.Location = new System.Drawing.Point(textbox.Location.X + ersterItemInsetX, textbox.Location.Y + ersterItemInsetY);
            }
            else
            {
                Item.Location = new System.Drawing.Point(LatestItem.Location.X + LatestItem.Width + itemAbstand, LatestItem.Location.Y);
            }
            this.Controls.Add(Item);
            this.itemControls.Add(Item);
            Item.BringToFront();
        }

        /// <summary>
        /// Methode zum hinzufügen mehrere Items.
        /// </summary>
        /// <param name="Items">
        /// As many as you want
        /// </param>
        public void AddItems(IEnumerable<string> Items)
        {
            foreach (string item in Items)
            {
                AddItem(item);
            }
        }

        /// <summary>
        /// Fügt mehrere Items ohne einzelne Ereignisse hinzu und aktualisiert danach die Anzeige.
        /// </summary>
        public void AddItemsBatch(IEnumerable<string> Items)
        {
            if (Items == null)
                return;

            // Detaching the handler avoids a full redraw per pasted entry; the single
            // UpdateItemLabels below rebuilds once.
            items.CollectionChanged -= Items_CollectionChanged;
            foreach (var item in Items)
            {
                if (!string.IsNullOrWhiteSpace(item) && items.Count < maxItems)
                {
                    items.Add(item.Trim());
                }
            }
            items.CollectionChanged += Items_CollectionChanged;

            // UI manuell aktualisieren
            UpdateItemLabels();
        }

        /// <summary>
        /// Übernimmt den restlichen Text der Textbox als Item.
        /// </summary>
        public void AddRemainingText()
        {
            // The remaining text becomes an item only while below MaxItems; otherwise it stays in
            // the text box.
            if (items.Count < maxItems && !string.IsNullOrEmpty(textbox.Text))
            {
                AddItem(textbox.Text.Trim());
                textbox.Text = "";
            }
        }

        /// <summary>
        /// Entfernt alle Item-Steuerelemente.
        /// </summary>
        private void ClearItemControls()
        {
            foreach (Control dynamicControl in itemControls)
            {
                this.Controls.Remove(dynamicControl);
                // The removed controls are disposed as well, since they are rebuilt from scratch
                // on every change.
                dynamicControl.Dispose();
            }
            this.itemControls.Clear();
        }

        /// <summary>
        /// Leert die Liste an Items.
        /// </summary>
        public void ClearItems()
        {
            items.Clear();
        }

        /// <summary>
        /// Kopiert das Item in die Zwischenablage.
        /// </summary>
        public void CopyItem(string Item)
        {
            System.Windows.Forms.Clipboard.SetText(Item);
        }

        /// <summary>
        /// Erstellt ein Item-Steuerelement mit Kontextmenü.
        /// </summary>
        private InnerItemTextBox CreateItemControl(string Item, System.Drawing.Graphics Graphics)
        {
            var ctx = new ContextMenu();

            var itemInfoCopyItem = new MenuItem(Sprachtools.Translate("Kopieren"));
            itemInfoCopyItem.Click += (s, e) =>
            {
                this.Focus();         // Fokus auf das Control selbst
                this.textbox.Focus(); // dann explizit auf die Textbox
                CopyItem(Item);
            };
            ctx.MenuItems.Add(itemInfoCopyItem);

            var itemInfoDeleteItem = new MenuItem(Sprachtools.Translate("Löschen"));
            itemInfoDeleteItem.Click += (s, e) =>
            {
                this.Focus();
                this.textbox.Focus();
                DeleteItem(Item);
            };
            ctx.MenuItems.Add(itemInfoDeleteItem);

            var itemInfoEditItem = new MenuItem(Sprachtools.Translate("Bearbeiten"));
            itemInfoEditItem.Click += (s, e) =>
            {
                this.Focus();
                this.textbox.Focus();
                EditItem(Item);
            };
            ctx.MenuItems.Add(itemInfoEditItem);

            // An extra "@" is measured as padding so the box is slightly wider than its text; the
            // width is wrapped at 700 pixels.
            var sizeF = Graphics.MeasureString(Item + "@", this.textbox.Font, 700, StringFormat.GenericDefault);

            var newItem = new InnerItemTextBox();
            newItem.Text = Item;
            newItem.ReadOnly = true;
            newItem.ContextMenu = ctx;
            newItem.Width = sizeF.ToSize().Width;
            newItem.Height = 19;
            newItem.BorderStyle = BorderStyle.FixedSingle;
            newItem.BackColor = Color.AliceBlue;
            newItem.TextAlign = HorizontalAlignment.Center;
            newItem.MouseDown += (s, e) =>
            {
                if (MouseButtons.Right != e.Button)
                {
                    return;
                }

                // Right click opens the copy/delete/edit menu at a fixed offset inside the box.
                ctx.Show(newItem, new System.Drawing.Point(20, 20));
            };
            newItem.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                {
                    // Deletes by text; with duplicate entries Remove takes the first match, not
                    // necessarily this box.
                    DeleteItem(newItem.Text);
                }
            };

            return newItem;
        }

        /// <summary>
        /// Erstellt ein Label mit der Anzahl der Items, das per Klick alle Items anzeigt.
        /// </summary>
        private Label.HighlightLabel CreateItemZählLabel(string Item)
        {
            CreateGraphics().Dispose();

            var newItem = new Label.HighlightLabel()
            {
                Text = Item,
                Height = 19,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.AliceBlue
            };

            newItem.MouseClick += (s, e) =>
            {
                if (MouseButtons.Left != e.Button)
                {
                    return;
                }

                ZeigeVersteckteElemente();
            };

            return newItem;
        }

        /// <summary>
        /// Löschen eines Items aus der Sammlung
        /// </summary>
        public void DeleteItem(string Item)
        {
            items.Remove(Item);
        }

        /// <summary>
        /// Entfernt das Item und setzt dessen Text zur Bearbeitung in die Textbox.
        /// </summary>
        public void EditItem(string Item)
        {
            // The item is removed before its text is put back, so the redraw clears the text box
            // first and the text survives.
            DeleteItem(Item);
            SetText(Item);
        }

        /// <summary>
        /// Hat die Items in der "Item-Collection"?
        /// </summary>
        public bool HasItems()
        {
            return items.Count > 0;
        }

        /// <summary>
        /// Entfernt das letzte Item und setzt dessen Text zur Bearbeitung in die Textbox.
        /// </summary>
        public void LetzteItemErsetzen()
        {
            if (items.Count > 0)
            {
                string lastItem = items.LastOrDefault();

                // Removing the item already redraws once; the explicit UpdateItemLabels redraws
                // again before the text is restored.
                LetzteItemLöschen();
                UpdateItemLabels();

                this.textbox.Focus();
                this.textbox.Text += lastItem;

                // Cursor an das Ende der Textbox setzen
                this.textbox.SelectionStart = this.textbox.TextLength;
            }
        }

        /// <summary>
        /// Löscht das letzte Item.
        /// </summary>
        public void LetzteItemLöschen()
        {
            if (this.Items.Count() > 0)
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        /// <summary>
        /// Verschiebt den Cursor innerhalb der Textbox hinter das letzte Item.
        /// </summary>
        public void MoveCaretBehindLatestControl()
        {
            if (!Visible)
            {
                return;
            }

            if (LatestItem == null)
            {
                // Wenn kein TextItem vorhanden ist, verschieben Sie den Cursor an den Anfang der Textbox
                this.textbox.SelectionStart = 0;
                return;
            }

            // Leading spaces used as padding behind the boxes are removed and recomputed below.
            this.textbox.Text = this.textbox.Text.Trim();

            Size sz;
            var txt = new System.Text.StringBuilder();
            // Spaces are appended until their rendered width passes the right edge of the last box
            // plus 2 pixels, so typed text starts behind the boxes instead of under them.
            do
            {
                // The zero-width space keeps the trailing spaces measured; Mono's TextRenderer leaves them out.
                sz = TextRenderer.MeasureText(txt.ToString() + "\u200B", this.textbox.Font);
                if (sz.Width < this.LatestItem.Right + 2)
                {
                    txt.Append(" ");
                }
            }
            while (sz.Width < LatestItem.Right + 2);

            txt.Append(" ");
            this.textbox.AppendText(txt.ToString());
        }

        /// <summary>
        /// Die Höhe ist fest auf 23 gesetzt.
        /// </summary>
        protected override void SetBoundsCore(int X, int Y, int Width, int Height, BoundsSpecified Specified)
        {
            // Height is forced to 23 regardless of what the designer or layout requests.
            base.SetBoundsCore(X, Y, Width, 23, Specified);
        }

        /// <summary>
        /// Ersetzt alle Items durch das angegebene Item.
        /// </summary>
        /// <param name="Item">
        /// Any Item
        /// </param>
        public void SetItem(string Item)
        {
            ClearItems();
            AddItem(Item);
        }

        /// <summary>
        /// Liste an bestehende Items setzen
        /// </summary>
        public void SetItems(IEnumerable<string> Items)
        {
            ClearItems();
            AddItems(Items);
        }

        /// <summary>
        /// Setzt die Items, ohne für jedes hinzugefügte Item die Anzeige zu aktualisieren.
        /// </summary>
        public void SetItemsWithoutEvent(IEnumerable<string> Items)
        {
            ClearItems();
            // Like AddItemsBatch, the boxes are redrawn once after all items are added.
            items.CollectionChanged -= Items_CollectionChanged; // Ereignis entfernen
            foreach (var item in Items.Where(i => !string.IsNullOrEmpty(i)))
            {
                items.Add(item);
            }
            items.CollectionChanged += Items_CollectionChanged; // Ereignis wieder hinzufügen
            UpdateItemLabels();
        }

        /// <summary>
        /// Setzt Text
        /// </summary>
        public void SetText(string Text)
        {
            MoveCaretBehindLatestControl();
            this.textbox.Text += Text;
        }

        /// <summary>
        /// Baut die Item-Steuerelemente neu auf.
        /// </summary>
        private void UpdateItemLabels()
        {
            ClearItemControls();
            System.Drawing.Graphics graphics = textbox.CreateGraphics();

            foreach (var item in items)
            {
                var dynamicLabel = CreateItemControl(item, graphics);
                AddItemLabelToControls(dynamicLabel);
            }
            graphics.Dispose();

            // When the boxes would cover more than three quarters of the width, e.g. right edge
            // 160 in a 200 pixel box, they are replaced by a single "n Elemente" label.
            if (LatestItem != null && LatestItem.Right > (textbox.Width * 0.75))
            {
                ClearItemControls();
                var lbl = CreateItemZählLabel(string.Format("{0} Elemente", items.Count));
                AddItemLabelToControls(lbl);
            }

            // The text box is cleared on every redraw, so typed but uncommitted text is lost.
            this.textbox.Clear();

            if (Visible)
            {
                MoveCaretBehindLatestControl();
            }

            this.textbox.Invalidate(); // Redraws the control
            this.Invalidate(); // Redraws the control
        }

        /// <summary>
        /// Zeigt alle Items in einem eigenen Fenster an der Mausposition an.
        /// </summary>
        private void ZeigeVersteckteElemente()
        {
            // One 255 pixel column per started block of 10 items; height is 25 per item plus 22,
            // capped at 272.
            int width = 255 * (1 + items.Count / 10);
            int height = Math.Min(items.Count * 25 + 2 + 20, 272);

            var form = new LabelListForm(ref items);
            form.Size = new System.Drawing.Size(width, height);
            form.Deactivate += (s, e) =>
            {
                form.Dispose();
            };

            form.Show();

            System.Drawing.Point mousePosition = new Point(Control.MousePosition.X, Control.MousePosition.Y);
            System.Drawing.Point screenPosition = PointToScreen(mousePosition);

            form.Location = PointToClient(screenPosition);
        }

        /// <summary>
        /// Aktualisiert die UI, basierend auf Sammlungsänderungen
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                UpdateItemLabels();
            }
            catch (Exception ex)
            {
                // Errors during redraw are reported instead of propagating out of the collection
                // event.
                VerweisManager.SendeAusnahme(ex, messageOutput: MessageOutput.MessageBox);
            }
        }

        /// <summary>
        /// Events - Handler
        /// </summary>
        private void ItemTextBox_Load(object sender, EventArgs e)
        {
            this.MoveCaretBehindLatestControl();
        }

        /// <summary>
        /// Strg+V fügt die Einträge aus der Zwischenablage als Items ein.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+V is intercepted so pasted text is split at ';' and line breaks into separate
            // items instead of being inserted as plain text.
            if (keyData == (Keys.V | Keys.Control))
            {
                string clipboardText = System.Windows.Forms.Clipboard.GetText();
                if (!string.IsNullOrWhiteSpace(clipboardText))
                {
                    var newItems = clipboardText.Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)
                                                .Select(i => i.Trim()); // Automatisches Trimmen
                    AddItemsBatch(newItems); // Batch-Items hinzufügen
                }

                // Returning true also suppresses pasting when the clipboard is empty.
                return true; // Standardverhalten von Strg+V verhindern
            }

            // Behandlung anderer KeyDown-Events
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Hebt die Textbox hervor und setzt den Cursor hinter das letzte Item.
        /// </summary>
        private void textbox_GotFocus(object sender, EventArgs e)
        {
            if (!textbox.Visible)
            {
                return;
            }

            textbox.BackColor = System.Drawing.SystemColors.ControlLight;
            MoveCaretBehindLatestControl();
        }

        /// <summary>
        /// Leitet das KeyDown-Ereignis an KeyDownAction weiter.
        /// </summary>
        private void textbox_KeyDown(object sender, KeyEventArgs e)
        {
            KeyDownAction?.Invoke(this, e);
        }

        /// <summary>
        /// Zeigt einen Tooltip bei ';', bearbeitet das letzte Item bei Backspace und fügt bei Enter ein Item hinzu.
        /// </summary>
        private void textbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // The separator hint appears only until the tooltip has popped up once.
            if (e.KeyChar == ';' && !tooltipShown)
            {
                textBoxTooltip.Show(itemSplitTooltipText, textbox);
            }

            if (e.KeyChar == (char)Keys.Back)
            {
                Point pt;
                GetCaretPos(out pt);

                var latestItem = this.LatestItem;

                // Backspace while the caret is still within the area of the last box turns the last
                // item back into editable text, also when the boxes are collapsed into the count label.
                if (latestItem != null && pt.X <= latestItem.Right)
                {
                    // Löschvorgang direkt ersetzen:
                    string lastItemText = items.Last();
                    this.EditItem(lastItemText);
                    // Cursor ans Ende setzen.
                    this.textbox.SelectionStart = this.textbox.TextLength;
                }
            }

            // Return adds the trimmed text, even if empty; AddItem ignores empty text.
            if (e.KeyChar == (char)Keys.Return && items.Count < maxItems)
            {
                // Item hinzufügen, wenn die Kapazität (max.) nocht nicht erreicht ist
                AddItem(textbox.Text.Trim());
            }
        }

        /// <summary>
        /// Übernimmt beim Verlassen den restlichen Text als Item.
        /// </summary>
        private void textbox_Leave(object sender, EventArgs e)
        {
            // Leave and LostFocus can both fire; the second call finds the text box empty and adds
            // nothing.
            AddRemainingText();
        }

        /// <summary>
        /// Setzt die Hintergrundfarbe zurück und übernimmt den restlichen Text als Item.
        /// </summary>
        public void textbox_LostFocus(object sender, EventArgs e)
        {
            this.textbox.BackColor = System.Drawing.SystemColors.Window;
            AddRemainingText();
        }

        /// <summary>
        /// Setzt den Cursor hinter das letzte Item, wenn die Textbox sichtbar wird.
        /// </summary>
        private void textbox_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.textbox.Visible)
            {
                return;
            }

            MoveCaretBehindLatestControl();
        }

        /// <summary>
        /// Setzt den boolschen Flag, wenn das Popup des Tooltips angezeigt wird 
        /// </summary>
        private void textBoxTooltip_Popup(object sender, PopupEventArgs e)
        {
            tooltipShown = true;
        }

        /// <summary>
        /// Leitet Textänderungen an TextChangedAction weiter.
        /// </summary>
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            TextChangedAction?.Invoke(this);
        }
    }
}
