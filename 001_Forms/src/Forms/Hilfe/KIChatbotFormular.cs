/*
 * Sends the typed question as JSON to a configured server and shows the server's answer, or an
 * error, in a read-only text box. The async click handler disables the send button while the
 * request runs and re-enables it in finally. A second click can't start another request until the
 * first finishes or fails. Any failure, including HTTP status, parsing or field casts, is shown in
 * the answer box instead of being thrown.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using WindowsControlLibrary.Benutzerverwaltung;

namespace Forms.Hilfe
{
    public partial class KIChatbotFormular : WindowsControlLibrary.Base.MdiBaseForm
    {
        /// <summary>
        /// One HttpClient is shared by every instance of this form. Its default headers are rebuilt
        /// on each send.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        // Server-URL (Einstellung "KIChatbotFormular.ServerUrl" in der App.config des Programms, sonst diese Adresse)
        private static readonly string ServerUrl = System.Configuration.ConfigurationManager.AppSettings["KIChatbotFormular.ServerUrl"] ?? "https://203.0.113.10:5002/ask";

        // API-Key
        private const string ApiKey = "YOUR_API_KEY";

        // Anzahl der Dokumente, die als Kontext für den RAG-Ansatz verwendet werden
        private const int DefaultK = 3;
        public KIChatbotFormular() : base(Fenvito.Security.Basis.LizenzTyp.KIChatbot, Rolle.Null)
        {
            InitializeComponent();
        }
        private async void btSenden_Click(object sender, EventArgs e)
        {
            string frage = tbFrage.Text.Trim();
            // The input is trimmed first. A question of only spaces shows a message box and sends
            // nothing.
            if (string.IsNullOrWhiteSpace(frage))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine Frage eingeben.");
                return;
            }

            // This placeholder is overwritten by the result or the error text once the await
            // finishes.
            tbAntwort.Text = "Warte auf Antwort vom RAG-Server...";

            btSenden.Enabled = false;
            try
            {
                // JSON-Request vorbereiten
                StringContent content = new StringContent(
                    new JObject { ["frage"] = frage, ["k"] = DefaultK }.ToString(), 
                    Encoding.UTF8, 
                    "application/json");

                // Setze den API-Key als Header
                HttpClient.DefaultRequestHeaders.Clear();
                // Clearing the headers first keeps a single X-API-Key value on the shared client
                // when Send is pressed repeatedly.
                HttpClient.DefaultRequestHeaders.Add("X-API-Key", ApiKey);

                HttpResponseMessage response = await HttpClient.PostAsync(ServerUrl, content);
                // A non-success status throws an HttpRequestException, which the first catch turns
                // into the "HTTP-Fehler" text.
                response.EnsureSuccessStatusCode();

                string jsonResponse = await response.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(jsonResponse);

                string result;
                // A missing field or a value that can't be cast ends in the general catch block.
                if ((bool)json["success"])
                {
                    string antwortRoh = (string)json["antwort"];
                    int retrievedDocs = (int)json["retrieved_docs"];

                    // For retrieved_docs 3 and antwort "X", this gives "Dokumente gefunden: 3", a
                    // line "---", then "X".
                    result = $"Dokumente gefunden: {retrievedDocs}\n---\n{antwortRoh}";
                }
                else
                {
                    string error = (string)json["error"];
                    result = $"Serverfehler (RAG): {error}";
                }
                tbAntwort.Text = result;
            }
            catch (HttpRequestException httpex)
            {
                tbAntwort.Text = $"HTTP-Fehler: {httpex.Message}";
            }
            catch (Exception ex)
            {
                // Innere Exception mit anzeigen
                tbAntwort.Text = $"Unerwarteter Fehler: {ex.Message}{(ex.InnerException != null ? " " + ex.InnerException.Message : "")}";
            }
            finally
            {
                // This runs on success and on every caught failure, so the button never stays
                // disabled.
                btSenden.Enabled = true;
            }
        }
    }
}
