using System.Drawing;
using System.Windows.Forms;
using Forms.Hilfe;

namespace FormsExample
{
    /// <summary>
    /// Die Seite "KI-Chatbot": öffnet das Fenster FenvitoGPT (KIChatbotFormular). Es fragt den Server, den die
    /// App.config unter KIChatbotFormular.ServerUrl nennt: den Platzhalter-RAG-Server aus stubs/RagServer (README).
    /// </summary>
    public static class KIChatbot
    {
        public static Control Seite()
        {
            var öffnen = new Button { Name = "kiChatbotOeffnen", Text = "FenvitoGPT öffnen", AutoSize = true, Location = new Point(8, 8) };
            öffnen.Click += (s, e) => new KIChatbotFormular().Show();
            return öffnen;
        }
    }
}
