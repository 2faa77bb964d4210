using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DatabaseLibrary;
using Daten;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using WindowsControlLibrary.Benutzerverwaltung;

namespace Forms._BaseDialogs
{
    public partial class PictureEditor : WindowsControlLibrary.Base.FenvitoDialog
    {
        // Private Felder für Bildbearbeitung
        private Image originalImage = null;
        private Rectangle cropRect = Rectangle.Empty;
        private Point startPoint;
        private bool isDragging = false;

        // Neue Felder für Rahmenoptionen
        private int rahmenID = 0;
        private Point imageOffset = Point.Empty;
        private bool moving = false;
        private Point lastMousePos;
        private bool moveMode = false;
        private bool isResizingFrame = false;
        private Point frameStartPoint;
        private Rectangle frameRect = Rectangle.Empty;

        // Felder für das Zoom-Verhalten beim Bild
        private decimal zoomFactor = 1.0m;
        // Die zuletzt angezeigte Bildgroesse
        private Size scaledImageSize = Size.Empty;

        //Felder für die Änderung des Rahmens (Linkes oberes Eck, Rechtes oberes Eck, Linkes unteres Eck, Rechtes unteres Eck, Links, Rechts, Oben, Unten, Verschieben, Maus selektiert den Rahmen aber nichts)
        private DragMode currentDragMode = DragMode.None;
        private const int gripSize = 8;

        // Felder für das Beschneiden des Bildes
        private bool aspectRatioLocked = false;  // Steuert, ob das Seitenverhältnis gesperrt ist
        private bool isResizingCrop = false;  // Steuert, ob der Rahmen verändert wird
        private Point resizeStartPoint;  // Startpunkt, an dem der Anpassungsvorgang beginnt
        private Rectangle initialCropRect;  // Initiales Rechteck für Anpassungen
        private float cropAspectRatio = 1.0f;  // Seitenverhältnis des Rahmens

        // Felder für die Undo/Redo-Funktionalität
        private Stack<Image> undoStack = new Stack<Image>();
        private Stack<Image> redoStack = new Stack<Image>();
        private static readonly string[] StandardRahmenNames = new [] { "Personal", "Artikel" };

        private float frameGrösseRatio = 0;

        private const int PersonalWidth = 167;
        private const int PersonalHeight = 215;

        private const int ArtikelWidth = 400;
        private const int ArtikelHeight = 300;


        private DbConnection dbConn;

        // ---------------- Getter-Property ----------------

        /// <summary>
        /// Stellt das aktuell im PictureBox angezeigte Bild zur Verfügung.
        /// </summary>
        public Image Image
        {
            get { return pbImage.Image; }
        }
        public PictureEditor(Image image)
        {
            // With a null image the constructor ends before InitializeComponent, so no controls
            // exist.
            if (image == null) return;

            InitializeComponent();
            originalImage = image;

            this.Load += main_Load;

            
            cobRahmengröße.Items.Clear();
            cobRahmengröße.Items.AddRange(new object[]
            {
            WindowsControlLibrary.Globalization.Sprachtools.Translate("Neu"),
            WindowsControlLibrary.Globalization.Sprachtools.Translate("Personal"),
            WindowsControlLibrary.Globalization.Sprachtools.Translate("Artikel")
            });
            dbConn = User.Current.Datenbankverbindung;

            // Saved frames are added after the three built-in entries, so index 0 is always "Neu".
            using (IDataReaderEx r = dbConn.getResultReaderEx("SELECT RahmenID,aRahmenName, BreitePx,HoehePx FROM BildRahmen"))
            {
                while (r.Read())
                {
                    cobRahmengröße.Items.Add(new RahmenItem
                    {
                        RahmenID = r.GetInt32("RahmenID"),
                        RahmenName = r.GetString("aRahmenName"),
                        BreitePx = r.GetInt32("BreitePx"),
                        HoehePx = r.GetInt32("HoehePx")
                    });
                }
            }

            tsLöschen.Visible = false;
            tsSpeichern.Visible = false;
            tsVerwerfen.Visible = false;
            // PictureBox (Bild) Ereignisse
            pbImage.Paint += pictureBox1_Paint;
            pbImage.MouseDown += pictureBox1_MouseDown;
            pbImage.MouseMove += pictureBox1_MouseMove;
            pbImage.MouseUp += pictureBox1_MouseUp;
            pbImage.MouseDoubleClick += pictureBox1_MouseDoubleClick;

            // Panel (Rahmen) Ereignisse
            panelMain.MouseDown += panelMain_MouseDown;
            panelMain.MouseMove += panelMain_MouseMove;
            panelMain.MouseUp += panelMain_MouseUp;
            panelMain.Paint += panelMain_Paint;
            panelMain.MouseWheel += panelMain_MouseWheel;

            // Zusätzliche Funktionen
            this.KeyPreview = true;
            panelMain.TabStop = true;
            panelMain.Focus();
            buSpeichern.Enabled = buLöschen.Enabled = false;
        }

        /// <summary>
        /// Zooms around the mouse position: the image point under the cursor stays in place.
        /// </summary>
        private void panelMain_MouseWheel(object sender, MouseEventArgs e)
        {
            // Falls kein Bild geladen ist, nichts tun
            if (originalImage == null)
                return;

            // Den bisherigen Zoomfaktor sichern
            decimal oldZoomFactor = zoomFactor;

            // Neuen Zoomfaktor nach Mausrad-Delta
            decimal newZoomFactor = zoomFactor;
            // Each notch changes the zoom by 10 %; a zero delta leaves the factor unchanged and
            // the method returns at the change check below.
            if (e.Delta > 0)
                newZoomFactor *= 1.1m;       // z.B. Vergrößern +10%
            else if (e.Delta < 0)
                newZoomFactor /= 1.1m;       // z.B. Verkleinern -10%

            // Zooomfaktor eingrenzen (0.1 <zoomFactor< 10)
            newZoomFactor = Math.Max(0.1m, Math.Min(newZoomFactor, 10m));

            // Falls keine Änderung, abbrechen
            if (Math.Abs(oldZoomFactor - newZoomFactor) < 0.001m)
                return;

            // Bildposition der Maus ermitteln, relativ zum aktuellen Bild/Skalierung
            Point mousePos = e.Location;

            // So wird die Maus-Position innerhalb des Bildpositions berechnet
            Size displaySize = scaledImageSize.IsEmpty ? originalImage.Size : scaledImageSize;
            float relX = (float)(mousePos.X - pbImage.Left - imageOffset.X) / displaySize.Width;
            float relY = (float)(mousePos.Y - pbImage.Top - imageOffset.Y) / displaySize.Height;

            // Neuen Zoomfaktor setzen, Bild anpassen
            zoomFactor = newZoomFactor;
            BildInBoxSkalieren(zoomFactor);

            // Neuen scaledImageSize-Wert holen (wird in BildInBoxSkalieren gesetzt)
            int newWidth = scaledImageSize.Width;
            int newHeight = scaledImageSize.Height;

            // Offset anpassen, damit der Bereich unter der Maus erhalten bleibt.
            imageOffset.X = (int)(mousePos.X - pbImage.Left - (relX * newWidth));
            imageOffset.Y = (int)(mousePos.Y - pbImage.Top - (relY * newHeight));

            // Offset im sichtbaren Rahmen halten
            int maxOffsetX = pbImage.Width - newWidth;
            int maxOffsetY = pbImage.Height - newHeight;
            imageOffset.X = Math.Min(0, Math.Max(maxOffsetX, imageOffset.X));
            imageOffset.Y = Math.Min(0, Math.Max(maxOffsetY, imageOffset.Y));

            // Neu zeichnen
            pbImage.Invalidate();

            // Focus goes back to the panel so that further wheel events reach this handler.
            panelMain.Focus();
        }




        /// <summary>
        /// Aktualisiert die Labels für die Bildgröße und die Rahmengröße.
        /// </summary>
        private void UpdateBildgroesseLabel()
        {
            Size displaySize = scaledImageSize.IsEmpty
                ? originalImage.Size
                : scaledImageSize;

            labelBildgroesse.Text = $"BildGröße: {displaySize.Width} x {displaySize.Height} px";
            labelRahmengroesse.Text = $"RahmenGröße: {pbImage.Width} x {pbImage.Height} px";
        }


        // ===================== UNDO/REDO & HILFSMETHODEN =====================
        private Rectangle NormalizeRect(Rectangle r)
        {
            int x = r.X;
            int y = r.Y;
            int width = r.Width;
            int height = r.Height;

            if (width < 0)
            {
                x += width;   // Startpunkt nach links ziehen
                width = -width;
            }
            if (height < 0)
            {
                y += height;  // Startpunkt nach oben ziehen
                height = -height;
            }

            return new Rectangle(x, y, width, height);
        }
        /// <summary>
        /// Speichert den aktuellen Bildzustand (Quelle) im Undo-Stack.
        /// </summary>
        private void PushUndoState()
        {
            // Each new edit clears the redo stack, so a redo is only possible right after an undo.
            if (originalImage != null)
            {
                // Cloned so later edits to originalImage do not change the stored state.
                undoStack.Push((Image)originalImage.Clone());
                redoStack.Clear();
            }
        }


        /// <summary>
        /// Wendet alle zwischengespeicherten Änderungen (Zoom, Verschiebung, Beschnitt)
        /// permanent auf das Basisbild an.
        /// </summary>
        private void ApplyEdits()
        {
            if (originalImage == null)
                return;

            PushUndoState();

            // Skalierungsverhältnis: Anzeigegröße -> Originalgröße
            Size displaySize = scaledImageSize.IsEmpty ? originalImage.Size : scaledImageSize;
            float ratioX = (float)originalImage.Width / displaySize.Width;
            float ratioY = (float)originalImage.Height / displaySize.Height;

            // Ausgangspunkt & Größe im Originalbild
            int srcX = (int)Math.Round(-imageOffset.X * ratioX);
            int srcY = (int)Math.Round(-imageOffset.Y * ratioY);

            int srcWidth = (int)Math.Round(pbImage.Width * ratioX);
            int srcHeight = (int)Math.Round(pbImage.Height * ratioY);

            // Beschnitt berücksichtigen
            if (cropRect != Rectangle.Empty)
            {
                srcX += (int)Math.Round(cropRect.X * ratioX);
                srcY += (int)Math.Round(cropRect.Y * ratioY);
                srcWidth = (int)Math.Round(cropRect.Width * ratioX);
                srcHeight = (int)Math.Round(cropRect.Height * ratioY);
            }

            // Rand-Check: srcX/srcY im gültigen Bereich
            if (srcX < 0)
            {
                srcWidth += srcX; // srcX ist negativ → verkleinert srcWidth
                srcX = 0;
            }
            if (srcY < 0)
            {
                srcHeight += srcY;
                srcY = 0;
            }
            // Rechte/Untere Kante prüfen
            if (srcX + srcWidth > originalImage.Width)
                srcWidth = originalImage.Width - srcX;
            if (srcY + srcHeight > originalImage.Height)
                srcHeight = originalImage.Height - srcY;
            // A region wholly outside the image leaves the image unchanged, but the undo snapshot
            // pushed above stays on the stack.
            if (srcWidth <= 0 || srcHeight <= 0)
                return;  // Nichts zu tun, wenn die Region völlig außerhalb ist


            // A positive offset leaves white margin at the left or top; a negative one is already
            // taken into the source rectangle, so the drawing starts at 0.
            int destX = (imageOffset.X < 0) ? 0 : imageOffset.X;
            int destY = (imageOffset.Y < 0) ? 0 : imageOffset.Y;
            int destWidth = (int)Math.Round(srcWidth / ratioX);
            int destHeight = (int)Math.Round(srcHeight / ratioY);
            Rectangle destRect = new Rectangle(destX, destY, destWidth, destHeight);

            // The result always has the picture box size, so the saved image matches the frame and
            // not the source.
            Bitmap resultBitmap = new Bitmap(pbImage.Width, pbImage.Height);
            using (Graphics g = Graphics.FromImage(resultBitmap))
            {
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(originalImage, destRect, new Rectangle(srcX, srcY, srcWidth, srcHeight), GraphicsUnit.Pixel);
            }

            // The result becomes the new base image, so every view state tied to the old image
            // (crop, offset, zoom) is reset below.
            pbImage.Image = resultBitmap;
            originalImage = resultBitmap;
            scaledImageSize = resultBitmap.Size;

            cropRect = Rectangle.Empty;
            imageOffset = Point.Empty;
            zoomFactor = 1.0m;

            // PictureBox neu zentrieren
            pbImage.Left = (panelMain.Width - resultBitmap.Width) / 2;
            pbImage.Top = (panelMain.Height - resultBitmap.Height) / 2;

            pbImage.Invalidate();
            UpdateBildgroesseLabel();
        }

        /// <summary>
        /// Macht die letzte Änderung am Bild rückgängig.
        /// </summary>
        private void Undo()
        {
            if (undoStack.Count > 0)
            {
                // Aktuellen Zustand in den Redo-Stack legen
                redoStack.Push((Image)originalImage.Clone());
                // Letzten Zustand wiederherstellen
                Image lastState = undoStack.Pop();
                originalImage = (Image)lastState.Clone();
                pbImage.Image = originalImage;
                // After an undo or redo the picture box takes the stored image's size, which drops
                // any frame size that was set.
                pbImage.Width = originalImage.Width;
                pbImage.Height = originalImage.Height;
                pbImage.Left = (panelMain.ClientSize.Width - pbImage.Width) / 2;
                pbImage.Top = (panelMain.ClientSize.Height - pbImage.Height) / 2;

                // Zustand zurücksetzen
                scaledImageSize = originalImage.Size;
                imageOffset = Point.Empty;
                cropRect = Rectangle.Empty;
                zoomFactor = 1.0m;
                pbImage.Invalidate();
                panelMain.Invalidate();
                UpdateBildgroesseLabel();
            }
        }

        /// <summary>
        /// Stellt den zuletzt rückgängig gemachten Zustand wieder her.
        /// </summary>
        private void Redo()
        {
            if (redoStack.Count > 0)
            {
                // Aktuellen Zustand in den Undo-Stack legen
                undoStack.Push((Image)originalImage.Clone());
                Image nextState = redoStack.Pop();
                originalImage = (Image)nextState.Clone();
                pbImage.Image = originalImage;
                pbImage.Width = originalImage.Width;
                pbImage.Height = originalImage.Height;
                pbImage.Left = (panelMain.ClientSize.Width - pbImage.Width) / 2;
                pbImage.Top = (panelMain.ClientSize.Height - pbImage.Height) / 2;
                scaledImageSize = originalImage.Size;
                imageOffset = Point.Empty;
                cropRect = Rectangle.Empty;
                zoomFactor = 1.0m;
                pbImage.Invalidate();
                panelMain.Invalidate();
                UpdateBildgroesseLabel();
            }
        }

        // ===================== BILDMANIPULATION =====================

        /// <summary>
        /// Skaliert das Originalbild um den angegebenen Faktor und setzt es in scaledImageSize ab.
        /// </summary>
        /// <param name="faktor">Skalierungsfaktor (z.B. 0.5 für halbe Größe oder 2.0 für doppelte Größe)</param>
        private void BildInBoxSkalieren(decimal faktor)
        {
            if (originalImage == null)
                return;

            int newWidth = (int)(originalImage.Width * faktor);
            int newHeight = (int)(originalImage.Height * faktor);

            if (newWidth < 1 || newHeight < 1)
                return;

            scaledImageSize = new Size(newWidth, newHeight);
            pbImage.Invalidate();
            UpdateBildgroesseLabel();
        }

        /// <summary>
        /// Ermittelt anhand der Mausposition, ob der Rahmen verschoben oder vergrößert werden soll.
        /// Wird ein Frame getroffen (z.B. Ecken), so werden die entsprechenden Resize-Modi gesetzt.
        /// </summary>
        /// <param name="p">Aktuelle Mausposition</param>
        /// <returns>Drag-Modus</returns>
        private DragMode GetDragMode(Point p)
        {
            // With no crop rectangle, nothing can be grabbed and a click starts a new crop.
            if (cropRect == Rectangle.Empty)
                return DragMode.None;
            Rectangle r = cropRect;
            // Bereiche für die vier Ecken-Anfasser
            Rectangle gripTopLeft = new Rectangle(r.Left - gripSize, r.Top - gripSize, gripSize * 2, gripSize * 2);
            Rectangle gripTopRight = new Rectangle(r.Right - gripSize, r.Top - gripSize, gripSize * 2, gripSize * 2);
            Rectangle gripBottomLeft = new Rectangle(r.Left - gripSize, r.Bottom - gripSize, gripSize * 2, gripSize * 2);
            Rectangle gripBottomRight = new Rectangle(r.Right - gripSize, r.Bottom - gripSize, gripSize * 2, gripSize * 2);

            // Corners are tested before edges, because a point near a corner also lies within
            // reach of two edges.
            if (gripTopLeft.Contains(p))
                return DragMode.ResizeTopLeft;
            if (gripTopRight.Contains(p))
                return DragMode.ResizeTopRight;
            if (gripBottomLeft.Contains(p))
                return DragMode.ResizeBottomLeft;
            if (gripBottomRight.Contains(p))
                return DragMode.ResizeBottomRight;

            // Kantenbereiche: linke Kante, rechte Kante, obere Kante, untere Kante
            if (Math.Abs(p.X - r.Left) <= gripSize)
                return DragMode.ResizeLeft;
            if (Math.Abs(p.X - r.Right) <= gripSize)
                return DragMode.ResizeRight;
            if (Math.Abs(p.Y - r.Top) <= gripSize)
                return DragMode.ResizeTop;
            if (Math.Abs(p.Y - r.Bottom) <= gripSize)
                return DragMode.ResizeBottom;

            // Falls der Punkt innerhalb des Rahmens liegt, wird dieser verschoben.
            if (r.Contains(p))
                return DragMode.Move;

            return DragMode.None;
        }

        /// <summary>
        /// Passt den Rahmen so an, dass das Seitenverhältnis erhalten bleibt,
        /// falls das Bild nicht gestreckt werden darf.
        /// </summary>
        /// <param name="r">Das Rechteck, das angepasst wird</param>
        /// <param name="mode">Aktueller Drag-Modus</param>
        private void KeepAspectRatio(ref Rectangle r, DragMode mode)
        {
            // The ratio is only locked while a corner grip is being dragged; MouseUp clears the
            // lock.
            if (!aspectRatioLocked)
                return;

            if (r.Width <= 0 || r.Height <= 0)
                return;

            float aspect = cropAspectRatio;

            switch (mode)
            {
                case DragMode.ResizeTopLeft:
                case DragMode.ResizeTopRight:
                case DragMode.ResizeBottomLeft:
                case DragMode.ResizeBottomRight:
                    // Whichever side is too long for the ratio is shortened, so the frame never
                    // grows past the mouse. Example: ratio 1.5 with 300x150 gives width 225.
                    // The corner opposite the dragged one stays where it is.
                    int rechts = r.Right, unten = r.Bottom;
                    if (r.Width > r.Height * aspect)
                    {
                        r.Width = (int)(r.Height * aspect);
                    }
                    else
                    {
                        r.Height = (int)(r.Width / aspect);
                    }
                    if (mode == DragMode.ResizeTopLeft || mode == DragMode.ResizeBottomLeft)
                        r.X = rechts - r.Width;
                    if (mode == DragMode.ResizeTopLeft || mode == DragMode.ResizeTopRight)
                        r.Y = unten - r.Height;
                    break;
                // Edge drags change one side only, so the ratio is not enforced for them.
                default:
                    break;
            }
        }

        // ===================== HILFSMETHODEN FÜR DIE ANZEIGE UND BESCHNITT =====================

        /// <summary>
        /// Lädt das (ggf. skalierte) Bild in pbImage ohne zusätzliche Transformation.
        /// </summary>
        private void LoadImage()
        {
            pbImage.Image = originalImage;
            pbImage.SizeMode = PictureBoxSizeMode.Normal;
            pbImage.Width = originalImage.Width;
            pbImage.Height = originalImage.Height;
            UpdateBildgroesseLabel();
        }
        /// <summary>
        /// Führt den Beschnitt des Bildes durch.
        /// Berücksichtigt Skalierung (scaledImageSize) und setzt Undo/Redo-State.
        /// </summary>
        private void Crop()
        {
            // Undo-Snapshot machen, um die Originalversion zu speichern
            PushUndoState();

            moveMode = false;
            if (cropRect != Rectangle.Empty && pbImage.Image != null)
            {
                // Anzeige-Größe
                Size displaySize = scaledImageSize.IsEmpty ? originalImage.Size : scaledImageSize;

                // Verhältnis: 3000x2000 → 900x600
                float ratioX = (float)displaySize.Width / originalImage.Width;   // 900 / 3000 = 0.3
                float ratioXVersatz = (float)originalImage.Width / displaySize.Width;
                float ratioY = (float)originalImage.Height / displaySize.Height;

                // Umrechnung auf Originalgröße
                int x = (int)((cropRect.X - imageOffset.X) * ratioXVersatz);
                int y = (int)((cropRect.Y - imageOffset.Y) * ratioY);
                int width = (int)(cropRect.Width * ratioXVersatz);
                int height = (int)(cropRect.Height * ratioY);

                // Negative Werte begrenzen
                Rectangle croppedArea = new Rectangle(
                    Math.Max(0, x), Math.Max(0, y),
                    Math.Min(originalImage.Width - Math.Max(0, x), width),
                    Math.Min(originalImage.Height - Math.Max(0, y), height)
                );

                Rectangle bildRahmen = new Rectangle(0, 0, originalImage.Width, originalImage.Height);

                // Crop-Bereich muss mindestens teilweise im Bild liegen
                if (!bildRahmen.IntersectsWith(croppedArea) || croppedArea.Width <= 0 || croppedArea.Height <= 0)
                {
                    cropRect = Rectangle.Empty;
                    pbImage.Invalidate();
                    return;
                }


                // Prüfung auf kleine Fehlklicks.
                if (croppedArea.Width < 5 || croppedArea.Height < 5)
                {
                    cropRect = Rectangle.Empty;
                    pbImage.Invalidate();
                    return; // Abbruch, weil Ausschnitt zu klein
                }



                if (croppedArea.Width > 0 && croppedArea.Height > 0)
                {
                    // The image is copied into a new Bitmap before drawing; the copy is disposed
                    // afterwards.
                    Bitmap originalKopie = new Bitmap(originalImage);
                    Bitmap croppedImage = new Bitmap(croppedArea.Width, croppedArea.Height);
                    using (Graphics g = Graphics.FromImage(croppedImage))
                    {
                        g.DrawImage(originalKopie, new Rectangle(0, 0, croppedImage.Width, croppedImage.Height), croppedArea, GraphicsUnit.Pixel);
                    }
                    originalKopie.Dispose();

                    pbImage.Image = croppedImage;
                    originalImage = croppedImage;


                    // Das PictureBox-Image wird mit der aktuellen Skalierung auf die Anzeige angepasst.
                    // So erscheint am Ende ausgeschnittene Bild auch wieder im gleichen Zoom als wäre es nicht Skaliert worden.
                    int newWidth = (int)(croppedImage.Width * ratioX);
                    int newHeight = (int)(croppedImage.Height * ratioX);
                    scaledImageSize = new Size(newWidth, newHeight);


                    // The offset centres the cropped image in the unchanged picture box; for an
                    // image larger than the box it becomes negative.
                    imageOffset = new Point((pbImage.Width - scaledImageSize.Width) / 2, (pbImage.Height - scaledImageSize.Height) / 2);

                    pbImage.Width = pbImage.Width;
                    pbImage.Height = pbImage.Height;
                    UpdateBildgroesseLabel();

                    // Den Auswahlrahmen ausblenden
                    cropRect = Rectangle.Empty;
                    pbImage.Invalidate();
                }

            }
        }


        /// <summary>
        /// Löscht den gewählten Bildrahmen.
        /// </summary>
        public void Löschen()
        {
            try
            {
                // Die Zeile wird hier aus der Datenbnk gelöscht.
                dbConn.DeleteRow("bildrahmen", $"RahmenID={rahmenID}");

                // Gewähltes Item ermitteln und aus der ComboBox entfernen
                var selectedItem = cobRahmengröße.SelectedItem as RahmenItem;
                if (selectedItem != null)
                    cobRahmengröße.Items.Remove(selectedItem);

                // Auswahl auf Index 0 ("Neu") setzen
                cobRahmengröße.SelectedIndex = 0;

                // Alle Felder im Bereich Bildrahmen leeren
                tbRahmenName.Text = "";
                tbWidth.Text = "";
                tbLength.Text = "";
                tbRatioWidth.Text = "";
                tbRatioHeight.Text = "";

                // Reset der ID, falls nötig
                rahmenID = 0;

                // Wiederherstellen der normalen Bildanzeige
                pbImage.Width = originalImage.Width;
                pbImage.Height = originalImage.Height;

                pbImage.Left = (panelMain.Width - pbImage.Width) / 2;
                pbImage.Top = (panelMain.Height - pbImage.Height) / 2;
                pbImage.Invalidate();
                UpdateBildgroesseLabel();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }


        private void EnableAllFrameControls(bool enable)
        {
            laGrößePixel.Enabled = enable;
            laGrößeVerhältnis.Enabled = enable;
            tbLength.Enabled = enable;
            tbRatioWidth.Enabled = enable;
            tbRatioHeight.Enabled = enable;
            tbWidth.Enabled = enable;
            tbRahmenName.Enabled = enable;
            buRahmenAnpassen.Enabled = enable;
            laRahmenname.Enabled = enable;
            // The save button depends only on a frame name being present, whatever enable is set
            // to.
            buSpeichern.Enabled = !string.IsNullOrEmpty(tbRahmenName.Text);
            buLöschen.Enabled = enable;
        }


        /// <summary>
        /// Skaliert pbImage (über Eigenschaften einstellbar) mit Faktor 'faktor'.
        /// </summary>
        /// <param name="faktor">Der Skalierungsfaktor.</param>
        private void PictureBoxRahmenAnpassenUndZentrieren(decimal faktor)
        {
            if (originalImage == null)
                return;

            this.Cursor = Cursors.Default;

            int newWidth = (int)(originalImage.Width * faktor);
            int newHeight = (int)(originalImage.Height * faktor);

            // Factors that would give a side under 1 pixel leave everything unchanged.
            if (newWidth < 1 || newHeight < 1)
                return;
            pbImage.Width = newWidth;
            pbImage.Height = newHeight;

            scaledImageSize = new Size(newWidth, newHeight);
            imageOffset = new Point(0, 0);

            pbImage.Left = (pbImage.Parent.Width - pbImage.Width) / 2;
            pbImage.Top = (pbImage.Parent.Height - pbImage.Height) / 2;
            pbImage.Invalidate();
            UpdateBildgroesseLabel();
        }


        // ===================== EVENT HANDLERS =====================

        private void main_Load(object sender, EventArgs e)
        {
            LoadImage();
        }



        private void buZuschneiden_Click(object sender, EventArgs e)
        {
            Crop();
        }

        private void buSkalieren_Click(object sender, EventArgs e)
        {
            // Sicherung: Aktuelles Bild in den Undo-Stack speichern
            PushUndoState();
            this.Cursor = Cursors.Default;

            moveMode = false;

            if (originalImage == null)
                return;

            // Menge für das Scalieren: 1/100 etwa Prozentsatz.
            decimal percent = numericUpDownScaleBild.Value / 100m;

            // This scales the shown bitmap and the box but leaves originalImage as it was, so
            // later edits start from the unscaled image; the paint handler draws originalImage in
            // scaledImageSize, so that size is set to the scaled one.
            int newWidth = (int)(originalImage.Width * percent);
            int newHeight = (int)(originalImage.Height * percent);
            if (newWidth < 1 || newHeight < 1)
                return;

            // Hier wird die Skaleierung auf die Originalgröße angewandt. Dadurch wird die möglichst nah liegt an dem Letztem Bild.
            Bitmap scaledBmp = new Bitmap(originalImage, new Size(newWidth, newHeight));

            pbImage.Image = scaledBmp;
            scaledImageSize = scaledBmp.Size;
            pbImage.Width = newWidth;
            pbImage.Height = newHeight;

            pbImage.Invalidate();
            UpdateBildgroesseLabel();
        }

        private void buBewegen_Click(object sender, EventArgs e)
        {
            // Vor dem Verschieben Zustand sichern
            PushUndoState();
            moveMode = true;
            this.Cursor = Cursors.SizeAll;
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (moveMode)
            {
                // Verschiebe das Bild im Move-Modus
                moving = true;
                lastMousePos = e.Location;
                return;
            }

            // Bestimme, ob der Klick auf einen Frame-Anfasser (Resize) oder auf den Rahmen (Move) erfolgte
            currentDragMode = GetDragMode(e.Location);

            if (currentDragMode != DragMode.None && cropRect != Rectangle.Empty)
            {
                // Beim Anpassen des Rahmens
                isResizingCrop = true;
                resizeStartPoint = e.Location;
                // Speichert das initiale Rechteck, in dem der Rahmen jetzt schon ist.
                initialCropRect = cropRect;

                // Wenn einer der vier Ecken-Anfasser angeklickt wurde, sperren wir das Seitenverhältnis
                if (currentDragMode == DragMode.ResizeTopLeft ||
                    currentDragMode == DragMode.ResizeTopRight ||
                    currentDragMode == DragMode.ResizeBottomLeft ||
                    currentDragMode == DragMode.ResizeBottomRight)
                {
                    // The ratio is taken from the frame before the drag. The shown flow never
                    // leaves the frame's height at 0 here, since sizes are held at 1 or more while
                    // resizing.
                    cropAspectRatio = (float)cropRect.Width / cropRect.Height;
                    aspectRatioLocked = true;

                }
            }
            else
            {
                // Neuer Beschnitt wird neu erstellt
                isDragging = true;
                startPoint = e.Location;
                // An empty rectangle at the click point is not Rectangle.Empty unless the click is
                // at 0,0, so a new crop counts as set from the first click.
                cropRect = new Rectangle(e.Location, Size.Empty);
                aspectRatioLocked = false;
            }
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // Cursor für die Anfasser je nach Mausposition setzen
            if (e.Button == MouseButtons.None)
            {
                DragMode mode = GetDragMode(e.Location);
                switch (mode)
                {
                    case DragMode.ResizeTopLeft:
                    case DragMode.ResizeBottomRight:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                    case DragMode.ResizeTopRight:
                    case DragMode.ResizeBottomLeft:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                    case DragMode.ResizeLeft:
                    case DragMode.ResizeRight:
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case DragMode.ResizeTop:
                    case DragMode.ResizeBottom:
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case DragMode.Move:
                        this.Cursor = Cursors.SizeAll;
                        break;
                    default:
                        this.Cursor = Cursors.Cross;
                        break;
                }
            }

            // In move mode every drag changes only the image offset; the crop frame stays put.
            if (moveMode && moving)
            {
                // Bildverschiebung im Move-Modus
                //Eine Mausbewegung auf der PicxtureBox wird hier im Move-Modus immer auf den Offset zugewiesen.
                imageOffset.X += e.X - lastMousePos.X;
                imageOffset.Y += e.Y - lastMousePos.Y;
                lastMousePos = e.Location;
                pbImage.Invalidate();
                return;
            }

            if (isResizingCrop && cropRect != Rectangle.Empty)
            {
                // Der Rahmen wird in Abhängigkeit der Mausbewegung auf die neue Fläche übertragen
                Rectangle tempRect = initialCropRect;
                int deltaX = e.X - resizeStartPoint.X;
                int deltaY = e.Y - resizeStartPoint.Y;

                switch (currentDragMode)
                {
                    case DragMode.ResizeLeft:
                        tempRect.X = tempRect.X + deltaX;
                        tempRect.Width = tempRect.Width - deltaX;
                        break;
                    case DragMode.ResizeRight:
                        tempRect.Width = tempRect.Width + deltaX;
                        break;
                    case DragMode.ResizeTop:
                        tempRect.Y = tempRect.Y + deltaY;
                        tempRect.Height = tempRect.Height - deltaY;
                        break;
                    case DragMode.ResizeBottom:
                        tempRect.Height = tempRect.Height + deltaY;
                        break;
                    case DragMode.ResizeTopLeft:
                        tempRect.X = tempRect.X + deltaX;
                        tempRect.Width = tempRect.Width - deltaX;
                        tempRect.Y = tempRect.Y + deltaY;
                        tempRect.Height = tempRect.Height - deltaY;
                        break;
                    case DragMode.ResizeTopRight:
                        tempRect.Width = tempRect.Width + deltaX;
                        tempRect.Y = tempRect.Y + deltaY;
                        tempRect.Height = tempRect.Height - deltaY;
                        break;
                    case DragMode.ResizeBottomLeft:
                        tempRect.X = tempRect.X + deltaX;
                        tempRect.Width = tempRect.Width - deltaX;
                        tempRect.Height = tempRect.Height + deltaY;
                        break;
                    case DragMode.ResizeBottomRight:
                        tempRect.Width = tempRect.Width + deltaX;
                        tempRect.Height = tempRect.Height + deltaY;
                        break;
                }
                KeepAspectRatio(ref tempRect, currentDragMode);
                // Width and height are held at 1 or more after the ratio step, so the frame never
                // inverts during resizing.
                if (tempRect.Width < 1) tempRect.Width = 1;
                if (tempRect.Height < 1) tempRect.Height = 1;
                cropRect = tempRect;
                pbImage.Invalidate();
            }
            else if (isDragging)
            {
                //Da die Maus evntl. im negativem Versatz ist, wird versucht alle Fälle abzufangen.
                Rectangle rawRect = new Rectangle(
                    startPoint.X,
                    startPoint.Y,
                    e.X - startPoint.X,
                    e.Y - startPoint.Y
                );

                // Hier wird über die Hilfsmethode überprüft, ob ein negativer Versatz des Crops vorliegt. Wenn ja, wird einfach der Startpunkt -bzw. die
                // ehemalige Endkoordinate- verkleinert. So wird der Crop als Ganzes gedreht und kann somit keinen negativen Versatz haben.
                cropRect = NormalizeRect(rawRect);
                pbImage.Invalidate();
            }
        }
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the mouse ends every drag state and also unlocks the aspect ratio.
            isDragging = false;
            isResizingCrop = false;
            moving = false;
            aspectRatioLocked = false;
            currentDragMode = DragMode.None;
        }

        private void pictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Crop();
        }



        /// <summary>
        /// In diesem Paint-Event wird das Bild mit der aktuellen Offset-Verschiebung gezeichnet
        /// und der Auswahlrahmen (Frame) mit halbtransparenter Abdunklung gezeichnet.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (originalImage != null)
            {
                // Hier wird die Größe der Anzeige der Bildbox bestimmt. Ohne Skalierung wird die Größe des Originalbildes verwendet,
                // sonst die Variable scaledImageSize.
                Size displaySize = scaledImageSize.IsEmpty ? originalImage.Size : scaledImageSize;

                // The image is drawn here with offset and display size, so pbImage.Image serves
                // only as a holder and is not used for scaling.
                e.Graphics.Clear(pbImage.BackColor);

                // Hier wird nun das Bild mit Versatz und Anzeigegröße gezeichnet.
                    e.Graphics.DrawImage(originalImage, new Rectangle(imageOffset, displaySize));
                

                // Hier wird der Rahmen gezeichnet und der Bereich abgedunkelt, der außerhalb des ausgewählten Rahmens liegt.
                if (cropRect != Rectangle.Empty && cropRect.Width > 0 && cropRect.Height > 0)
                {
                    using (Pen cropPen = new Pen(Color.Red, 2))
                    {
                        e.Graphics.DrawRectangle(cropPen, cropRect);
                    }
                    using (Brush overlayBrush = new SolidBrush(Color.FromArgb(60, Color.Black)))
                    {
                        // The darkened area is the whole box minus the crop rectangle.
                        using (Region bildRegion = new Region(new Rectangle(Point.Empty, pbImage.Size)))
                        {
                            bildRegion.Exclude(cropRect);
                            e.Graphics.FillRegion(overlayBrush, bildRegion);
                        }
                    }
                }

            }
        }

        private void buSkalierenBild_Click(object sender, EventArgs e)
        {
            // Vor dem Änderung vorher abspeichern
            PushUndoState();
            this.Cursor = Cursors.Default;

            decimal percent = numericUpDownScaleBild.Value / 100m;

            BildInBoxSkalieren(percent);
            UpdateBildgroesseLabel();
        }
        /// <summary>
        /// Event-Handler, wenn im cobRahmengröße etwas anderes gewählt wird.
        /// Abhängig von der Text im Combobox wird das Picturebox, dass für das Imagedesign verantwortlich ist,
        /// dann eine feste Breite zugewiesen.
        /// </summary>
        private void cobRahmengröße_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list mixes translated strings for the built-in entries with RahmenItem objects
            // from the database, so entries are matched first by text and then by type.
            if (cobRahmengröße.SelectedItem == null)
                return;

            string sel = cobRahmengröße.SelectedItem.ToString();

            // Built-in frames lock the frame controls; their sizes come from the constants, not
            // from the database.
            if (sel == WindowsControlLibrary.Globalization.Sprachtools.Translate("Personal"))
            {

                SetPersonalFrameSize();
                tbRahmenName.Text = "";
                EnableAllFrameControls(false);
                return;
            }
            else if (sel == WindowsControlLibrary.Globalization.Sprachtools.Translate("Artikel"))
            {
                SetArtikelFrameSize();
                tbRahmenName.Text = "";
                EnableAllFrameControls(false);
                return;
            }
            else if (sel == WindowsControlLibrary.Globalization.Sprachtools.Translate("Neu"))
            {
                EnableAllFrameControls(true);
                tbLength.Text = "";
                tbWidth.Text = "";
                tbRahmenName.Text = "";
                tbRatioHeight.Text = "";
                tbRatioWidth.Text = "";
                buLöschen.Enabled = false;
                // Reset der Bildanzeige
                pbImage.Width = originalImage.Width;
                pbImage.Height = originalImage.Height;
                rahmenID = 0;
                UpdateBildgroesseLabel();
            }
            else
            {
                RahmenItem item = cobRahmengröße.SelectedItem as RahmenItem;
                if (item != null)
                {
                    pbImage.Width = item.BreitePx;
                    pbImage.Height = item.HoehePx;
                    rahmenID = item.RahmenID;
                    tbRahmenName.Text = item.RahmenName;
                    tbWidth.Text = item.BreitePx.ToString();
                    tbLength.Text = item.HoehePx.ToString();
                    UpdateBildgroesseLabel();
                    buLöschen.Enabled = rahmenID > 0;
                }
            }
        }

        private void buPictureBoxAnpassen_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;

            decimal percent = numericUpDownScaleRahmen.Value / 100m;
            PictureBoxRahmenAnpassenUndZentrieren(percent);
        }

        /// <summary>
        /// Setzt die Bildbox (pbImage) entweder auf die eingegebenen Pixelmaße
        /// oder passt sie aufgrund des Rahmenverhältnisses (tbRatioWidth / tbRatioHeight)
        /// größtmöglich in den verfügbaren Platz (panelMain) ein und zentriert sie.
        /// </summary>
        private void buRahmenAnpassen_Click(object sender, EventArgs e)
        {
            // Standard-Cursor set
            this.Cursor = Cursors.Default;

            // 1) Fall: Pixel-Maße, falls  das Textfeld bereits Ganzzahlen enthält
            int widthPx, heightPx;
            // Pixel values take precedence: if both pixel fields hold numbers, the ratio fields
            // are ignored. This handler also runs on Enter and Leave of the four size boxes.
            if (int.TryParse(tbWidth.Text, out widthPx) &&
                int.TryParse(tbLength.Text, out heightPx))
            {
                // Pixel-Breite und -Höhe direkt übernehmen
                pbImage.Width = widthPx;
                pbImage.Height = heightPx;

                // Panel/Bild mittig setzen
                pbImage.Left = (panelMain.Width - widthPx) / 2;
                pbImage.Top = (panelMain.Height - heightPx) / 2;
                pbImage.Invalidate();
                UpdateBildgroesseLabel();
                return;
            }

            // 2) Fall: Verhältnis (z. B. 4:3), falls das Textfeld Ganzzahlen enthält
            int ratioW, ratioH;
            // Zero or negative ratio parts are ignored, which also avoids a division by zero.
            if (int.TryParse(tbRatioWidth.Text, out ratioW) &&
                int.TryParse(tbRatioHeight.Text, out ratioH) &&
                ratioW > 0 && ratioH > 0)
            {
                // Aktueller verfügbarer Bereich (panelMain) - größtmöglich einpassen
                float containerAspect = (float)panelMain.Width / panelMain.Height;
                // Benutzer-Verhältnis
                float desiredAspect = (float)ratioW / ratioH;

                int newWidth, newHeight;

                // Fits the largest box with the wanted ratio into the panel. Example: panel
                // 933x384 (ratio ≈ 2.43) and 4:3 gives height 384 and width 512.
                if (desiredAspect > containerAspect)
                {
                    newWidth = panelMain.Width;
                    newHeight = (int)(panelMain.Width / desiredAspect);
                }
                else
                {
                    newHeight = panelMain.Height;
                    newWidth = (int)(panelMain.Height * desiredAspect);
                }

                // PictureBox-Größe einstellen
                pbImage.Width = newWidth;
                pbImage.Height = newHeight;

                // Mittig
                pbImage.Left = (panelMain.Width - newWidth) / 2;
                pbImage.Top = (panelMain.Height - newHeight) / 2;
                pbImage.Invalidate();
                UpdateBildgroesseLabel();
            }
        }

        // ===================== PANEL-EVENT HANDLERS =====================

        /// <summary>
        /// Wird ausgelöst, wenn im Bewegen-Modus und bei MouseDown der Rahmen neu gesetzt wurde.
        /// </summary>
        private void panelMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Panel drawing only works while isResizingFrame is true; the shown code never sets it
            // to true.
            if (isResizingFrame)
            {
                // Beginn der Rahmenvergrößerung
                frameStartPoint = e.Location;
                // Startrechteck setzen
                frameRect = new Rectangle(e.Location, new Size(0, 0));
            }
        }


        /// <summary>
        /// Wird ausgelöst, wenn die Maus im markiert Panels bewegt wird.
        /// </summary>
        private void panelMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (isResizingFrame && e.Button == MouseButtons.Left)
            {
                // Berechne das neue Rechteck, in dem alle Eckpunkte beachtet werden.
                Rectangle newRect = new Rectangle(
                    Math.Min(frameStartPoint.X, e.X),
                    Math.Min(frameStartPoint.Y, e.Y),
                    Math.Abs(frameStartPoint.X - e.X),
                    Math.Abs(frameStartPoint.Y - e.Y)
                );
                frameRect = newRect;
                panelMain.Invalidate();
            }
        }

        /// <summary>
        /// Wird ausgelöst, wenn Panel losgelassen wird
        /// </summary>
        private void panelMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (isResizingFrame)
            {
                // Neues Rechteck der Bildbox zuordnen
                pbImage.Left = frameRect.X;
                pbImage.Top = frameRect.Y;
                pbImage.Width = frameRect.Width;
                pbImage.Height = frameRect.Height;

                // Resizing-Modus beenden
                isResizingFrame = false;
                panelMain.Invalidate();
                UpdateBildgroesseLabel();
            }
        }

        /// <summary>
        /// Zeichnet im Panel (Hintergrund) ein Rechteck, wenn der Rahmen verändert wird.
        /// </summary>
        private void panelMain_Paint(object sender, PaintEventArgs e)
        {
            if (isResizingFrame && frameRect != Rectangle.Empty)
            {
                // Es wird ein Blauer Rahmen zur Umkranzung gezeichnet, falls der Frame verändert wird.
                using (Pen pen = new Pen(Color.Blue, 2))
                {
                    e.Graphics.DrawRectangle(pen, frameRect);
                }
            }
        }
        /// <summary>
        /// Wendet beim Schließen die Änderungen auf das Bild an und passt es in den Rahmen ein.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            ApplyEdits();
            FitImageToFrame();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if (keyData == (Keys.Control | Keys.Z))
            {
                Undo();
                return true;
            }
            if (keyData == (Keys.Control | Keys.Y))
            {
                // Crop, zoom and offset are relative to the picture box, so ApplyEdits must run
                // before FitImageToFrame; the reverse order would fit the unedited image and then
                // cut the wrong region. ApplyEdits pushes an undo state, so closing adds one more
                // snapshot to the undo stack.
                Redo();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void FitImageToFrame()
        {
            if (originalImage == null || panelMain.Width == 0 || panelMain.Height == 0)
                return;

            int containerWidth = panelMain.ClientSize.Width;
            int containerHeight = panelMain.ClientSize.Height;

            float targetRatio = frameGrösseRatio;

            // Prüfen, ob tatsächlich ein Verhältnis gesetzt ist (z. B. 4/3).
            // Falls technisch 0 (kein Verhältnis hinterlegt), einfach so einpassen, wie es ist.
            if (targetRatio > 0f && Math.Abs((float)containerWidth / containerHeight - targetRatio) > 0.01f)
            {
                // Panel hat mehr "Landschaft" als targetRatio -> Breite ggf. reduzieren
                if ((float)containerWidth / containerHeight > targetRatio)
                {
                    containerWidth = (int)(containerHeight * targetRatio);
                }
                else
                {
                    // Panel hat mehr "Hochformat" -> Höhe ggf. reduzieren
                    containerHeight = (int)(containerWidth / targetRatio);
                }
            }

            // Originalbild
            int imgW = originalImage.Width;
            int imgH = originalImage.Height;


            // The smaller scale keeps the whole image inside the area with its own proportions.
            // Example: a 3000x2000 image in 900x600 gives a scale of 0.3.
            float scale = Math.Min((float)containerWidth / imgW, (float)containerHeight / imgH);
            // A zero scale is replaced by 1 so the image keeps its own size.
            if (scale <= 0) scale = 1f;

            // Ergebnis: Bildbreite & Bildhöhe in Pixeln
            int displayW = Math.Max(1, (int)Math.Round(imgW * scale));
            int displayH = Math.Max(1, (int)Math.Round(imgH * scale));



            // PictureBox an das Bild anpassen
            pbImage.Size = new Size(displayW, displayH);

            // Zentrieren im Panel
            pbImage.Left = (panelMain.ClientSize.Width - displayW) / 2;
            pbImage.Top = (panelMain.ClientSize.Height - displayH) / 2;

            // Offset zurücksetzen
            imageOffset = new Point(0, 0);
            scaledImageSize = new Size(displayW, displayH);

            // PictureBox auf Normal setzen
            pbImage.SizeMode = PictureBoxSizeMode.Normal;

            // Bild neu zuweisen, Zeichnen
            pbImage.Image = originalImage;
            pbImage.Invalidate();
        }
        private void buUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        private void buRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        /// <summary>
        /// Hier wird sichergestellt, dass das ComboBoxElement keinen anderen Cursor bekommt.
        /// </summary>
        private void cobRahmengröße_MouseHover(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void buSpeichern_Click(object sender, EventArgs e)
        {
            Speichern();
        }

        private void buLöschen_Click(object sender, EventArgs e)
        {
            Löschen();
        }

        private void SetPersonalFrameSize()
        {
            pbImage.Width = PersonalWidth;
            pbImage.Height = PersonalHeight;

            tbWidth.Text = PersonalWidth.ToString();
            tbLength.Text = PersonalHeight.ToString();

            // Für deine Bildgrößen-Anzeige
            labelRahmengroesse.Text = $"RahmenGröße: {PersonalWidth} x {PersonalHeight} px";
        }

        private void SetArtikelFrameSize()
        {
            pbImage.Width = ArtikelWidth;
            pbImage.Height = ArtikelHeight;
            pbImage.SizeMode = PictureBoxSizeMode.Zoom;

            tbWidth.Text = ArtikelWidth.ToString();
            tbLength.Text = ArtikelHeight.ToString();

            labelRahmengroesse.Text = $"RahmenGröße: {ArtikelWidth} x {ArtikelHeight} px";
        }
        /// <summary>
        /// Returns true or throws; it never returns false. Exactly one size type is allowed: both
        /// pixel fields or both ratio fields.
        /// </summary>
        private bool ValidateRahmenInputs()
        {
            // 1) Mindestens der Name muss vorhanden sein
            if (string.IsNullOrWhiteSpace(tbRahmenName.Text))
                throw new Exception("Bitte geben Sie einen Rahmennamen ein.");

            bool pixelOk = !string.IsNullOrWhiteSpace(tbWidth.Text);
            bool lenghtOk = !string.IsNullOrWhiteSpace(tbLength.Text);

            bool ratioHeightOk = !string.IsNullOrWhiteSpace(tbRatioHeight.Text);
            bool ratioWidthOk = !string.IsNullOrWhiteSpace(tbRatioWidth.Text);

            // Wenn KEIN Pixel UND KEIN Ratio, dann Fehler
            if (!pixelOk && !lenghtOk && !ratioHeightOk && !ratioWidthOk)
                throw new Exception("Bitte geben Sie entweder Pixelwerte oder ein Größenverhältnis ein.");

            // Prüfen, ob Pixel-Felder nur "halb ausgefüllt" sind:
            // Wenn user pixelOk = true, aber height leer => Fehler
            if (pixelOk != lenghtOk)
                throw new Exception("Bitte geben Sie sowohl Breite als auch Höhe in Pixeln an.");

            // Prüfen, ob Ratio-Felder nur "halb ausgefüllt" sind
            if (ratioHeightOk != ratioWidthOk)
                throw new Exception("Bitte geben Sie sowohl Breite als auch Höhe im Größenverhältnis an.");

            // Falls Pixel UND Ratio gleichzeitig belegt => Fehler
            if (pixelOk && lenghtOk && ratioHeightOk && ratioWidthOk)
                throw new Exception("Bitte geben Sie entweder Pixelwerte ODER ein Größenverhältnis an, nicht beides.");

            return true;
        }

        /// <summary>
        /// Insert and update run in one transaction; any exception rolls back and is passed on to
        /// VerweisManager, and the method returns false.
        /// </summary>
        protected bool Speichern()
        {
            try
            {
                // Eingaben prüfen, wirft Exception, wenn unvollständig/unplausibel
                bool inputsOk = ValidateRahmenInputs();
                if (!inputsOk)
                    return false; // Sollte nicht vorkommen, da wir werfen statt false zurückzugeben

                // Datenbanktransaktion starten
                dbConn.BeginTransaction();

                // 1) Breite/Höhe ermitteln
                int widthPixels = pbImage.Width;
                int heightPixels = pbImage.Height;

                // Falls Pixelfelder ausgefüllt sind, einfach direkt übernehmen
                if (int.TryParse(tbWidth.Text, out int widthTry))
                    widthPixels = widthTry;
                if (int.TryParse(tbLength.Text, out int heightTry))
                    heightPixels = heightTry;

                // 2) Parameter für DB
                ParameterArray parameters = new ParameterArray
        {
            new Parameter("aRahmenName", tbRahmenName.Text),
            new Parameter("BreitePx", widthPixels),
            new Parameter("HoehePx", heightPixels)
        };
                RahmenItem newItem = null;
                // 3) DB Insert/Update
                if (rahmenID > 0)
                {
                    dbConn.UpdateValues("bildrahmen", $"RahmenID={rahmenID}", (Parameter[])parameters);

                    // Update das bereits ausgewählte Item in der ComboBox (falls existiert)
                    RahmenItem existing = cobRahmengröße.SelectedItem as RahmenItem;
                    if (existing != null)
                    {
                        existing.RahmenName = tbRahmenName.Text;
                        existing.BreitePx = widthPixels;
                        existing.HoehePx = heightPixels;
                        newItem = existing;
                    }
                }
                else
                {
                    // Bei ID 0 handelt es sich um einen neuen Rahmen.
                    rahmenID = dbConn.InsertValues_ID("bildrahmen", (Parameter[])parameters);
                    // Neuer Eintrag in ComboBox
                    newItem = new RahmenItem
                    {
                        RahmenID = rahmenID,
                        RahmenName = tbRahmenName.Text,
                        BreitePx = widthPixels,
                        HoehePx = heightPixels
                    };
                    cobRahmengröße.Items.Add(newItem);
                }

                if (newItem != null)
                    cobRahmengröße.SelectedItem = newItem;

                tbRahmenName.Text = "";
                tbLength.Text = "";
                tbWidth.Text = "";
                tbRatioWidth.Text = "";
                tbRatioHeight.Text = "";

                // After saving, the selection goes back to "Neu", which clears the fields and
                // resets rahmenID before the commit.
                cobRahmengröße.SelectedIndex = 0;

                // Falls alles klappt, Commit
                dbConn.Commit();
                // rahmenID is reset after the commit so the next save creates a new frame.
                rahmenID = 0;

                return true;
            }
            catch (Exception ex)
            {
                // Fehlerfall: Rollback
                dbConn.Rollback();
                VerweisManager.SendeAusnahme(ex);
                return false;
            }
        }



        private void tbRahmenName_TextChanged(object sender, EventArgs e)
        {
            buSpeichern.Enabled = !string.IsNullOrEmpty(tbRahmenName.Text);
        }

        private void tbRahmenName_Leave(object sender, EventArgs e)
        {
            string input = tbRahmenName.Text.Trim();
            // Built-in names are rejected whatever their case, so a saved frame cannot share a
            // name with the translated built-in entries.
            if (StandardRahmenNames.Contains(input, StringComparer.OrdinalIgnoreCase))
            {
                tbRahmenName.Clear();
                MessageBox.Show("Der Rahmenname ist ein Standardname und kann nicht gespeichert werden.",
                                "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            buSpeichern.Enabled = !string.IsNullOrEmpty(tbRahmenName.Text);
        }

        private enum DragMode
        {
            None = 0,
            Move = 1,
            ResizeTopLeft = 2,
            ResizeTopRight = 3,
            ResizeBottomLeft = 4,
            ResizeBottomRight = 5,
            ResizeLeft = 6,
            ResizeRight = 7,
            ResizeTop = 8,
            ResizeBottom = 9,
        }
    }
}
