/*
 * Tests KIChatbotFormular end to end against a separate RAG server process on the local machine.
 * StarteRagServer reads the form's private ServerUrl, starts the server DLL with dotnet on that
 * port, optionally with an API key, and waits until a TCP connection succeeds. Fragen opens the
 * form with a question, clicks send, waits for the send button to be enabled again and returns the
 * answer text, and it kills the server afterwards in every case. The last test starts no server: a
 * blank question must only raise a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Forms.Hilfe;
using WindowsControlLibrary.BaseControls;
using Xunit;

namespace Forms.Tests
{
    public class KIChatbotFormularTests
    {
        /// <summary>
        /// Startet den Platzhalter-RAG-Server (stubs/RagServer, mit der Projektmappe gebaut) auf dem Port, den die
        /// App.config der Tests dem Formular nennt, und wartet, bis er Verbindungen annimmt.
        /// </summary>
        private static Process StarteRagServer(string apiKey = null)
        {
            // Reading the form's private static ServerUrl makes the server listen on the same port
            // the form will call.
            var url = new Uri((string)typeof(KIChatbotFormular).GetField("ServerUrl", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            Assert.Equal("127.0.0.1", url.Host);
            string basis = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            // The name of the folder that holds the test output folder is reused as the build
            // folder name under stubs/RagServer/bin.
            string dll = Path.Combine(basis, "../../../../../stubs/RagServer/bin", Path.GetFileName(Path.GetDirectoryName(basis)), "net10.0/RagServer.dll");
            Assert.True(File.Exists(dll), dll + " fehlt: dotnet build stubs/RagServer");
            var server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --Port={url.Port}" + (apiKey == null ? "" : " --ApiKey=" + apiKey)) { UseShellExecute = false });
            // Tries to connect every 100 ms. The SocketException is swallowed only while less than
            // 30 seconds have passed and the server is still running; otherwise it escapes and
            // fails the test.
            for (var uhr = Stopwatch.StartNew(); ; Thread.Sleep(100))
            {
                try
                {
                    // The probe connection is closed at once by the using block, and the server is
                    // returned as soon as it accepts.
                    using (new TcpClient("127.0.0.1", url.Port))
                        return server;
                }
                catch (SocketException) when (uhr.Elapsed.TotalSeconds < 30 && !server.HasExited) { }
            }
        }

        private static KIChatbotFormular Öffnen(string frage)
        {
            var form = new KIChatbotFormular { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
            form.Show();
            // tbFrage is a private field of the form, filled here directly.
            Ui.Feld<FenvitoTextBox>(form, "tbFrage").Text = frage;
            return form;
        }

        /// <summary>
        /// Startet den Platzhalter-Server mit dem API-Key, stellt die Frage im Formular, drückt Senden und gibt
        /// zurück, was danach im Antwortfeld steht.
        /// </summary>
        private static string Fragen(string frage, string apiKey = null)
        {
            using (var server = StarteRagServer(apiKey))
            {
                try
                {
                    var form = Ui.Run(() => Öffnen(frage));
                    var senden = Ui.Feld<FenvitoButton>(form, "btSenden");
                    Ui.Run(() => senden.PerformClick());
                    // The send button turning enabled again marks the end of the request. After 30
                    // seconds the answer is read anyway, and the assertions decide.
                    for (var uhr = Stopwatch.StartNew(); !Ui.Run(() => senden.Enabled) && uhr.Elapsed.TotalSeconds < 30;)
                        Thread.Sleep(50);
                    return Ui.Run(() =>
                    {
                        string antwort = Ui.Feld<FenvitoTextBox>(form, "tbAntwort").Text;
                        form.Close();
                        return antwort;
                    });
                }
                finally { server.Kill(); server.WaitForExit(); }
            }
        }

        [Fact]
        public void Senden_ZeigtDieAntwortDesRagServersMitDerAnzahlDerDokumente()
        {
            string antwort = Fragen("Wie ändere ich mein Passwort?");
            // The answer opens with the count of documents found and a --- separator line,
            // followed by the text.
            Assert.StartsWith("Dokumente gefunden: 1\n---\n", antwort);
            Assert.Contains("Passwort ändern: Ihr Passwort ändern Sie unter Einstellungen > Benutzer.", antwort);
        }

        [Fact]
        public void Senden_MitAbgewiesenemApiKey_ZeigtDenHttpFehler()
        {
            // When the server is started with a different key, the form's request is refused and
            // the answer shows HTTP-Fehler with 401.
            string antwort = Fragen("Wie ändere ich mein Passwort?", "ein-anderer-Schluessel");
            Assert.StartsWith("HTTP-Fehler:", antwort);
            Assert.Contains("401", antwort);
        }

        [Fact]
        public void Senden_OhneFrage_ZeigtDenHinweis_UndFragtNicht()
        {
            // Der Hinweis ist ein modales Meldungsfenster (unter Mono die Form MessageBoxForm, Text im Feld
            // msgbox_text): der Klick wird nur eingereiht, der Test liest das Fenster und schließt es selbst. Was offen
            // bleibt, schließt finally, damit die folgenden Tests nicht hinter dem Fenster auf dem UI-Thread warten.
            var form = Ui.Run(() => Öffnen("   "));
            Form meldung = null;
            try
            {
                Ui.Run(() => form.BeginInvoke((Action)(() => Ui.Feld<FenvitoButton>(form, "btSenden").PerformClick())));
                // Looks for the message box form by type name every 50 ms for up to 30 seconds.
                for (var uhr = Stopwatch.StartNew(); meldung == null && uhr.Elapsed.TotalSeconds < 30; Thread.Sleep(50))
                    meldung = Ui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"));
                Assert.NotNull(meldung);
                Assert.Equal("Bitte eine Frage eingeben.", Ui.Run(() => Ui.Feld<string>(meldung, "msgbox_text")));
                Ui.Run(() => meldung.Close());
                // The answer field stays empty, so no answer was written.
                Assert.Equal("", Ui.Run(() => Ui.Feld<FenvitoTextBox>(form, "tbAntwort").Text));
            }
            finally
            {
                Ui.Run(() =>
                {
                    if (meldung != null && meldung.Visible)
                        meldung.Close();
                    form.Close();
                });
            }
        }
    }
}
