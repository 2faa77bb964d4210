using System;
using System.Diagnostics;
using System.Windows.Forms;
using WindowsControlLibrary.Globalization;

namespace Daten
{
    /// <summary>
    /// Wohin eine Ausnahme gemeldet wird.
    /// </summary>
    public enum MessageOutput
    {
        /// <summary>Nur ins Protokoll (Trace).</summary>
        Protokoll,
        /// <summary>Ins Protokoll und als Meldungsfenster für den Benutzer.</summary>
        MessageBox
    }

    /// <summary>
    /// Meldet Nachrichten und Ausnahmen an den Benutzer und ins Protokoll (Trace). Wirft selbst nie, da es aus
    /// catch-Blöcken gerufen wird.
    /// </summary>
    public static class VerweisManager
    {
        /// <summary>
        /// Zeigt dem Benutzer einen Text (Text, Titel, Schaltflächen) und gibt die gedrückte Schaltfläche zurück.
        /// Läufe ohne Benutzer vor dem Bildschirm (Tests, CI) setzen hier eine Antwort ein, damit kein modales
        /// Fenster wartet.
        /// </summary>
        public static Func<string, string, MessageBoxButtons, DialogResult> Anzeigen { get; set; } = System.Windows.Forms.MessageBox.Show;

        public static void SendeAusnahme(Exception Ex, string ZusatzInfo = null, MessageOutput messageOutput = MessageOutput.Protokoll)
        {
            try
            {
                string text = ZusatzInfo == null ? Ex?.ToString() : ZusatzInfo + Environment.NewLine + Ex;
                Trace.TraceError(text);
                if (messageOutput == MessageOutput.MessageBox)
                    Anzeigen(ZusatzInfo == null ? Ex?.Message : ZusatzInfo + Environment.NewLine + Ex?.Message, Sprachtools.Translate("Fehler"), MessageBoxButtons.OK);
            }
            catch { }
        }

        public static void SendeNachricht(string Nachricht)
        {
            SendeNachricht_OBSOLETE(Nachricht, Sprachtools.Translate("Hinweis"), MessageBoxButtons.OK);
        }

        public static DialogResult SendeNachricht_OBSOLETE(string Text, string Titel, MessageBoxButtons Buttons)
        {
            try
            {
                Trace.TraceInformation(Titel + ": " + Text);
                return Anzeigen(Text, Titel, Buttons);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                return DialogResult.None;
            }
        }
    }
}
