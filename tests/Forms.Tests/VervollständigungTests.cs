using System;
using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using Forms._BaseControls.TextBox;
using Forms._BaseControls.VervollständigungsListBox;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// VervollständigungsListBox gegen MariaDB: Adressen "…@vlb.de" in mehreren der abgefragten Tabellen, nach jedem
    /// Test entfernt.
    /// </summary>
    public class VervollständigungTests : IDisposable
    {
        private readonly DbConnection db = Ui.Datenbank();

        public VervollständigungTests()
        {
            // One field holds two addresses in mixed case with a trailing ";".
            db.getScalar("INSERT INTO angehoerige (aEmail) VALUES ('Anna.Berg@vlb.de; max.berg@vlb.de;')");
            // The same address as Anna.Berg, but with a leading space and in lower case. It must
            // not show up as a second entry.
            db.getScalar("INSERT INTO personal (aEMail, aPrivEMail) VALUES (' anna.berg@vlb.de', 'zora@vlb.de')");
            // "0" and blank values must be left out of the addresses, as the last assert checks.
            db.getScalar("INSERT INTO user (aEmail) VALUES ('bernd@vlb.de'), ('0'), ('  ')");
            db.getScalar("INSERT INTO finanzaemter (EMAIL_Adresse_neuerDS) VALUES ('amt@vlb.de')");
            // 25 addresses, vlbkunde01…vlbkunde25.
            db.getScalar("INSERT INTO kunden (aEmail) SELECT CONCAT('vlbkunde', LPAD(seq, 2, '0'), '@vlb.de') FROM seq_1_to_25");
        }

        public void Dispose()
        {
            db.DeleteRow("personal", "aPrivEMail LIKE '%@vlb.de'");
            db.DeleteRow("finanzaemter", "EMAIL_Adresse_neuerDS LIKE '%@vlb.de'");
            db.DeleteRow("user", "aEmail LIKE '%@vlb.de' OR TRIM(aEmail) IN ('', '0')");
            foreach (string tabelle in new[] { "angehoerige", "kunden" })
                db.DeleteRow(tabelle, "aEmail LIKE '%@vlb.de%'");
        }

        [Fact]
        public void Vorschläge_ZumTeilNachDemLetztenSemikolon_UndDieWahlKommtInsItemTextBox()
        {
            Ui.Run(() =>
            {
                var itemTextBox = new ItemTextBox { Width = 400 };
                var liste = new VervollständigungsListBox { Control = itemTextBox, Top = 30, Visible = false };
                var form = Ui.Zeigen(itemTextBox);
                form.Controls.Add(liste);
                var lbEmails = Ui.Feld<ListBox>(liste, "lbEmails");

                liste.EmpfehlenEmailAdresse("bernd@vlb.de; berg@vlb");
                Assert.True(liste.Visible);
                Assert.Equal(new[] { "Anna.Berg@vlb.de", "max.berg@vlb.de" }, liste.Items.Cast<string>());

                // Getippt, dann in die Liste: das Angefangene wird beim Verlassen ein Item und von der Wahl ersetzt.
                itemTextBox.TextBoxText = "berg";
                itemTextBox.AddRemainingText();
                liste.FocusListBox();
                // Enter takes the selected first entry, and it replaces the "berg" item.
                Ui.Call(lbEmails, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new[] { "Anna.Berg@vlb.de" }, itemTextBox.Items);
                Assert.False(liste.Visible);

                liste.EmpfehlenEmailAdresse("vlbkunde");
                // Only 20 of the 25 matches are listed, in ascending order.
                Assert.Equal(20, liste.Items.Count);
                Assert.Equal("vlbkunde20@vlb.de", liste.Items[19]);
                itemTextBox.AddItem("vlbk");
                lbEmails.SelectedIndex = 2;
                // A click on row 2 takes vlbkunde03 in place of the "vlbk" item.
                Ui.Call(lbEmails, "OnClick", EventArgs.Empty);
                itemTextBox.AddItem("zora@");
                liste.EmpfehlenEmailAdresse("zora@");
                lbEmails.SelectedIndex = 0;
                // F2 accepts the selection just as Enter does.
                Ui.Call(lbEmails, "OnKeyDown", new KeyEventArgs(Keys.F2));
                Assert.Equal(new[] { "Anna.Berg@vlb.de", "vlbkunde03@vlb.de", "zora@vlb.de" }, itemTextBox.Items);

                // Nothing follows the last ";", so there is nothing to suggest and the list hides.
                liste.EmpfehlenEmailAdresse("x@y.de; ");
                Assert.False(liste.Visible);
                form.Close();
            });
        }

        [Fact]
        public void Adressen_AusAllenTabellen_AmSemikolonGeteilt_OhneDubletten_Sortiert()
        {
            var adressen = Ui.Run(() => new VervollständigungsListBox().LadeEmailAdressenAusDatenbank());
            // The sort ignores case: "amt" comes before "Anna", though ordinal order would put "A"
            // first.
            Assert.Equal(new[] { "amt@vlb.de", "Anna.Berg@vlb.de", "bernd@vlb.de", "max.berg@vlb.de" }
                .Concat(Enumerable.Range(1, 25).Select(n => $"vlbkunde{n:00}@vlb.de")).Concat(new[] { "zora@vlb.de" }), adressen.Where(a => a.EndsWith("@vlb.de")));
            Assert.DoesNotContain(adressen, a => a.Trim() == "" || a == "0");
        }
    }
}
