using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using DatabaseLibrary.JSON;
using WindowsControlLibrary.BaseControls.ListViewControl;
using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.Globalization;

namespace WindowsControlLibrary.SpecialControls
{
	/// <summary>
	/// Dialog, in dem die Einträge der Tabelle einer EditableComboBox bearbeitet werden: ein neuer Eintrag geht über
	/// FügehinzuText der ComboBox (mit ihren Prüfungen), ein gewählter wird umbenannt oder gelöscht. Die ComboBox
	/// wird nach jeder Änderung neu gefüllt.
	/// </summary>
	public class ComboContentEdit : Form
	{
		private readonly EditableComboBox combo;
		internal readonly ListBox lbEinträge = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof( Wertpaar.Wert ) };
		internal readonly TextBox tbText = new TextBox { Dock = DockStyle.Bottom };
		internal readonly Button buNeu, buSpeichern, buLöschen;

		public ComboContentEdit( EditableComboBox Combo )
		{
			combo = Combo;
			Text = Sprachtools.Translate( "Einträge bearbeiten: {0}", Combo.beschreibung );
			ClientSize = new Size( 320, 300 );
			StartPosition = FormStartPosition.CenterParent;
			var knöpfe = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			buNeu = Knopf( knöpfe, "Neu", Neu );
			buSpeichern = Knopf( knöpfe, "Speichern", Speichern );
			buLöschen = Knopf( knöpfe, "Löschen", Löschen );
			CancelButton = Knopf( knöpfe, "Schließen", Close );
			Controls.Add( lbEinträge );
			Controls.Add( tbText );
			Controls.Add( knöpfe );
			lbEinträge.SelectedIndexChanged += ( s, e ) => {
				if( lbEinträge.SelectedItem is Wertpaar eintrag ) {
					tbText.Text = eintrag.Wert;
					IsNew = false;
				}
			};
			IsNew = true;
		}

		/// <summary>
		/// Buchungstexte nach dem kolumbianischen Kontenrahmen (bSKR98eingestellt).
		/// </summary>
		public bool SKRKolumbienEingestellt { get; set; }

		/// <summary>
		/// Der bearbeitete Eintrag ist noch nicht gespeichert.
		/// </summary>
		public bool IsNew { get; set; }

		private Button Knopf( Control knöpfe, string text, Action klick )
		{
			var knopf = new Button { Text = Sprachtools.Translate( text ), AutoSize = true };
			knopf.Click += ( s, e ) => klick();
			knöpfe.Controls.Add( knopf );
			return knopf;
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			Laden();
		}

		/// <summary>
		/// Liest die Einträge (ID und Text in der Sprache des Benutzers) der Tabelle mit dem Filter der ComboBox.
		/// </summary>
		public void Laden()
		{
			lbEinträge.Items.Clear();
			string sql = "SELECT " + combo.AbfrageID + ", " + combo.Abfragespalte + " FROM " + combo.Tabelle + ( combo.Where == null ? "" : " " + combo.Where );
			Parameter[] p = new Parameter[0];
			if( combo.Tabelle == "buchungstext" ) {
				sql += ( combo.Where == null ? " WHERE" : " AND" ) + " bSKR98eingestellt=?";
				p = new[] { new Parameter( "bSKR98eingestellt", SKRKolumbienEingestellt ) };
			}
			var einträge = new List<Wertpaar>();
			using( DataReaderEx reader = combo.dbConn.getResultReaderEx( sql, p ) ) {
				while( reader.Read() ) {
					string text = reader.GetString( 1 );
					einträge.Add( new Wertpaar( reader.GetInt32( 0 ), combo.ZJsonSupport ? new ZJson( User.Current.IsoCode, text ).GetString() : text ) );
				}
			}
			lbEinträge.Items.AddRange( einträge.OrderBy( w => w.Wert ).ToArray() );
		}

		/// <summary>
		/// Beginnt einen neuen Eintrag; Speichern legt ihn an.
		/// </summary>
		public void Neu()
		{
			lbEinträge.ClearSelected();
			tbText.Text = "";
			IsNew = true;
			tbText.Focus();
		}

		/// <summary>
		/// Legt den neuen Eintrag über die ComboBox an oder benennt den gewählten um (bei ZJson nur den Text in der
		/// Sprache des Benutzers).
		/// </summary>
		public void Speichern()
		{
			string text = tbText.Text;
			if( IsNew ) {
				if( !combo.FügehinzuText( text ) )
					return;
			} else if( lbEinträge.SelectedItem is Wertpaar eintrag ) {
				object wert = text;
				if( combo.Tabelle == "steuersatz" && combo.AbfrageID == "StSatzID" )
					wert = Convert.ToDecimal( text );
				if( combo.ZJsonSupport ) {
					var json = new ZJson( User.Current.IsoCode, combo.dbConn.gettext( "SELECT " + combo.Abfragespalte + " FROM " + combo.Tabelle + " WHERE " + combo.AbfrageID + "=?", new Parameter( "ID", eintrag.Zahl ) ) );
					json.SetString( text );
					wert = json.JSON;
				}
				combo.dbConn.UpdateValues( combo.Tabelle, combo.AbfrageID + "=?", new[] { new Parameter( combo.Abfragespalte, wert ) }, new Parameter( combo.AbfrageID, eintrag.Zahl ) );
			}
			Geändert( text );
		}

		/// <summary>
		/// Löscht den gewählten Eintrag aus der Tabelle.
		/// </summary>
		public void Löschen()
		{
			if( lbEinträge.SelectedItem is Wertpaar eintrag ) {
				combo.dbConn.DeleteRow( combo.Tabelle, combo.AbfrageID + "=?", new Parameter( combo.AbfrageID, eintrag.Zahl ) );
				Geändert( null );
				Neu();
			}
		}

		private void Geändert( string auswahl )
		{
			// Die gemerkten Paare aus ID und Text gelten nach einer Änderung der Tabelle nicht mehr.
			if( EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey ) {
				EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = false;
				EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = true;
			}
			combo.FülleComboBox();
			Laden();
			lbEinträge.SelectedItem = lbEinträge.Items.Cast<Wertpaar>().FirstOrDefault( w => w.Wert == auswahl );
		}
	}
}
