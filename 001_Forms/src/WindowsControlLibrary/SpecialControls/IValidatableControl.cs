using System;

namespace WindowsControlLibrary.SpecialControls
{
    /// <summary>
    /// Ein Steuerelement, das seine Eingabe selbst prüft (beim Verlassen, OnValidating).
    /// </summary>
    public interface IValidatableControl
    {
    }

    public delegate void NeuerEintragEventHandler(object sender, NeuerEintragEventArgs e);

    /// <summary>
    /// Ein neuer Eintrag wurde hinzugefügt.
    /// </summary>
    public class NeuerEintragEventArgs : EventArgs
    {
        public NeuerEintragEventArgs(string NeuerText)
        {
            this.NeuerText = NeuerText;
        }

        public string NeuerText { get; }
    }
}
