/*
 * Combo box that lists the text column of a database table, maps the shown text to and from that
 * row's key column, and lets the user add unknown texts as new rows. SetzeInhalt stores the
 * connection, table and column names, then the list loads lazily through GesichertInitiert and
 * FülleComboBox, which most later calls go through first. LadeSelectedValueDBKey and
 * SetzeSelectedValueDBKey translate between text and key, backed by a static cache shared by every
 * instance. OnValidating checks the text after a selection change or on leaving, and can insert an
 * unknown text through OnHinzufügen and FügehinzuText, which then refill the list. With
 * ZJsonSupport the items are ZJson objects whose shown text depends on the current user's IsoCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Daten;
using DatabaseLibrary;
using DatabaseLibrary.Dal;
using DatabaseLibrary.Dal.Schema;
using DatabaseLibrary.JSON;
using WindowsControlLibrary.BaseControls;
using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.Globalization;
using WindowsControlLibrary.Misc;


namespace WindowsControlLibrary.SpecialControls
{
	public partial class EditableComboBox : FenvitoComboBox, IValidatableControl
	{
		/// <summary>
		/// One cached mapping between a key and its text, valid only for the same table, id column
		/// and text column; lookups match all three plus either the key or the text.
		/// </summary>
		internal struct SelectedValueDBKeyCache {
			internal int Id;
			internal string Table;
			internal string IdCol;
			internal string TextCol;
			internal string Text;
		}

		/// <summary>
		/// Static, so every EditableComboBox in the process shares it; null means caching is off.
		/// Entries are only appended, and setting the caching property to false drops the whole
		/// list.
		/// </summary>
		static List<SelectedValueDBKeyCache> l_SelectedValueDBKeyCache;
		/// <summary>
		/// Holds the edit dialog while ShowEditDialog runs, so FügehinzuText can reset its IsNew
		/// flag after an insert.
		/// </summary>
		ComboContentEdit cce;
		bool allowEmtpy = true;
		bool autoClear;
		/// <summary>
		/// Whether the table's key column auto-increments; refreshed by AutoInkTabelle and used by
		/// FügehinzuText to choose between an explicit id and a database-generated one.
		/// </summary>
		protected internal bool autoInc;
		bool bearbeitenErlauben = true;
		protected internal string beschreibung = string.Empty;
		/// <summary>
		/// True while FülleComboBox runs; it blocks nested fills and keeps OnSelectedIndexChanged
		/// from raising events or validating while Items change.
		/// </summary>
		bool fülltgerade;
		bool fragenObHinzufügen = true;
		bool hinzufügenerlauben = true;
		bool hinzufügenOhneFrage;
		bool id0_zulässig;
		/// <summary>
		/// False until the first fill after SetzeInhalt; GesichertInitiert fills only while it is
		/// false, and AutoClear resets it on every drop-down.
		/// </summary>
		protected bool initialisiert;
		/// <summary>
		/// Upper bound for numeric entries accepted in OnValidating; -1 turns the numeric range
		/// check off.
		/// </summary>
		public int Maxwert = -1;
		/// <summary>
		/// These field initializers create items without handlers so the property setters always
		/// have objects to enable or disable; the constructor replaces them with handler-bound
		/// items once a user is logged in.
		/// </summary>
		protected MenuItem miAusschneiden = new MenuItem(Sprachtools.Translate("Ausschneiden"));
		protected MenuItem miBearbeiten = new MenuItem(Sprachtools.Translate("Bearbeiten/NEU"));
		protected MenuItem miEinfügen = new MenuItem(Sprachtools.Translate("Einfügen"));
		protected MenuItem miLöschen = new MenuItem(Sprachtools.Translate("Löschen"));
		bool istFocused;
		bool istReadOnly;
		/// <summary>
		/// When true, delete, cut and edit stay enabled after a selection change only while
		/// SelectedText is non-empty.
		/// </summary>
		public bool LeerEintragGeschützt = false;
		bool skrKolumbienEingestellt = false;
		/// <summary>
		/// Key for the next insert when the table does not auto-increment, taken from
		/// NextAvailableID in FügehinzuText.
		/// </summary>
		protected internal int id;
		bool sortInt;
		/// <summary>
		/// Type-ahead buffer for OnKeyPress; together with letztesZeichen it decides between
		/// extending the prefix and cycling through entries starting with the same letter.
		/// </summary>
		string suchPuffer = string.Empty;
		char? letztesZeichen = null;
		bool zjsonSupport;

		public event EventHandler Bearbeiten;
		public event NeuerEintragEventHandler NeuerEintrag;

		public EditableComboBox()
		{
			InitializeComponent();
			// Without a current user the constructor stops here, so the context menu stays empty,
			// Sorted keeps its default and the key cache is not switched on.
			if( User.Current == null ) return;
			Sorted = true;
			miBearbeiten = new MenuItem(Sprachtools.Translate("Bearbeiten/NEU"), OnBearbeiten);
			miAusschneiden = new MenuItem(Sprachtools.Translate("Ausschneiden"), OnAusschneiden);
			miEinfügen = new MenuItem(Sprachtools.Translate("Einfügen"), OnEinfügen);
			miLöschen = new MenuItem(Sprachtools.Translate("Löschen"), OnLöschen);
			contextMenu1.MenuItems.Add(miBearbeiten);
			contextMenu1.MenuItems.Add(new MenuItem("-"));
			contextMenu1.MenuItems.Add(miAusschneiden);
			contextMenu1.MenuItems.Add(new MenuItem(Sprachtools.Translate("Kopieren"), OnKopieren));
			contextMenu1.MenuItems.Add(miEinfügen);
			contextMenu1.MenuItems.Add(miLöschen);
			ContextMenu = contextMenu1;
			// Switches the shared key cache on; it stays on for all instances until something sets
			// this property to false.
			CacheDataFromDB_GetSelectedValueDBKey = true;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true)]
		public ZJson SelectedZJsonItem {
			// With ZJsonSupport an empty or missing selection yields an empty ZJson in the user's
			// IsoCode; otherwise a ZJson item is returned as is and any other item is wrapped by
			// its ToString text.
			get {
				if( zjsonSupport ) {
					if( SelectedItem == null || SelectedItem.ToString() == "" ) {
						return new ZJson( User.Current.IsoCode, "" );
					}
				}
				return( SelectedItem as ZJson ) ?? new ZJson( User.Current.IsoCode, SelectedItem.ToString() );
			}
			set {
				SelectedItem = value;
			}
		}

		/// <summary>
		/// Parses every item text as an integer, and only when the table is "mahnstufe"; for any
		/// other table the list is empty. Convert.ToInt32 throws on an item text that is not a
		/// number.
		/// </summary>
		public List<int> Mahnstufen {
			get {
				List<int> ret = new List<int>();
				if( Tabelle == "mahnstufe" ) {
					foreach( object i in Items ) {
						ret.Add( Convert.ToInt32( i.ToString() ) );
					}
				}
				return ret;
			}
		}

		[DefaultValue( true )]
		public bool AllowEmpty {
			get {
				return allowEmtpy;
			}
			set {
				allowEmtpy = value;
			}
		}

		[DefaultValue( false )]
		public bool AutoClear {
			get {
				return autoClear;
			}
			set {
				autoClear = value;
			}
		}

		[DefaultValue( true )]
		public bool BearbeitenErlauben {
			get {
				return bearbeitenErlauben;
			}
			set {
				bearbeitenErlauben = value;
				miBearbeiten.Enabled = value;
			}
		}

		/// <summary>
		/// Reads as true exactly while the static list exists; setting true creates an empty list
		/// only when none exists, so existing entries survive repeated enabling.
		/// </summary>
		public static bool CacheDataFromDB_GetSelectedValueDBKey {
			get {
				return l_SelectedValueDBKeyCache != null;
			}
			set {
				if( value == false ) {
					l_SelectedValueDBKeyCache = null;
					return;
				}
				if( CacheDataFromDB_GetSelectedValueDBKey == false ) {
					l_SelectedValueDBKeyCache = new List<SelectedValueDBKeyCache>();
				}
			}
		}

		[DefaultValue( true )]
		public bool FragenObHinzufügen {
			get {
				return fragenObHinzufügen;
			}
			set {
				fragenObHinzufügen = value;
			}
		}

		[DefaultValue( true )]
		public bool HinzufügenErlauben {
			get {
				return hinzufügenerlauben;
			}
			set {
				hinzufügenerlauben = value;
				miBearbeiten.Enabled = value;
			}
		}

		[DefaultValue( false )]
		public bool HinzufügenOhneFrage {
			get {
				return hinzufügenOhneFrage;
			}
			set {
				hinzufügenOhneFrage = value;
			}
		}

		[DefaultValue( false )]
		public bool IsReadOnly {
			get {
				return istReadOnly;
			}
			set {
				istReadOnly = value;
				if( User.Current == null ) return;
				bool shouldBeEnabled = !istReadOnly;
				miBearbeiten.Enabled = shouldBeEnabled;
				miAusschneiden.Enabled = shouldBeEnabled;
				miEinfügen.Enabled = shouldBeEnabled;
				miLöschen.Enabled = shouldBeEnabled;
			}
		}

		[DefaultValue( false )]
		public bool SKRKolumbienEingestellt {
			get {
				return skrKolumbienEingestellt;
			}
			set {
				skrKolumbienEingestellt = value;
			}
		}

		[DefaultValue( false )]
		public bool ID0_zulässig {
			get {
				return( id0_zulässig );
			}
			set {
				id0_zulässig = value;
			}
		}

		[DefaultValue( false )]
		public bool SortInteger {
			get {
				return sortInt;
			}
			set {
				sortInt = value;
				if( value == true ) {
					Sorted = !value;
				}
			}
		}

		[DefaultValue( false )]
		public bool ZJsonSupport {
			get {
				return( zjsonSupport );
			}
			set {
				zjsonSupport = value;
				if( value == true ) {
					DropDownStyle = ComboBoxStyle.DropDownList; // needed to save SelectedItem zjson object
				}
			}
		}

		[DefaultValue( "" )]
		public override string Text {
			// With ZJsonSupport and a ZJson selected, the localized string for the user's IsoCode
			// is returned instead of the control's raw text.
			get {
				if( zjsonSupport ) {
					if( SelectedItem != null ) {
						ZJson json = SelectedItem as ZJson;
						if( json != null ) {
							return( json.GetString() );
						}
					}
				}
				return( base.Text );
			}
			// Loads the list first, then walks Items looking for the value: string items by
			// equality, ZJson items by their localized string; i doubles as the running index and
			// as the found marker -1. Example: Items "a","b" and value "b" skip index 0, match at
			// 1, select index 1. An item that is neither string nor ZJson ends the walk.
			set {
				GesichertInitiert();
				if( value == null ) value = "";
				int i = 0;
				foreach( object obj in Items ) {
					string _s = obj as string;
					if( _s != null ) {
						if( _s != value ) {
							i += 1;
							continue;
						}
						SelectedIndex = i;
						base.Text = value;
						i = -1;
						break;
					}
					ZJson _json = obj as ZJson;
					if( _json == null ) break;
					if( _json.GetString() == value ) {
						SelectedIndex = i;
						i = -1;
						break;
					}
					i += 1;
				}
				// No matching item: the text is written directly, and if the control did not take
				// it (base.Text differs afterwards), the selection is cleared.
				if( i > -1 ) {
					base.Text = value;
					if( base.Text != value ) {
						SelectedIndex = -1;
					}
				}
			}
		}

		#region "Private Methods"

		/// <summary>
		/// Resolves the table name to a table type, builds a throwaway instance with a single
		/// string argument and reads its AutoIncrement flag into autoInc; an unknown table counts
		/// as not auto-incrementing.
		/// </summary>
		public bool AutoInkTabelle()
		{
			Type _tableType = Support.GetTableType( Tabelle );
			if( _tableType == null ) {
				autoInc = false;
				return autoInc;
			}

			Table dummyInstance = (Table) Activator.CreateInstance( _tableType, new object[] { "tt" } );
			autoInc = dummyInstance.AutoIncrement;

			return autoInc;
		}

		/// <summary>
		/// True if the database already has a row whose text column equals Text. Tax rates compare
		/// as decimals, booking texts also match the SKR flag, and postdokumenttyp compares each
		/// stored value's ZJson ToString form in the user's IsoCode.
		/// </summary>
		bool DoppelteEinträgePrüfen(string Text)
		{
			// Prüfung, ob es schon einen Eintrag mit diesem Text gibt
			if( Tabelle == "steuersatz" && AbfrageID == "StSatzID" ) {
				return( dbConn.getSingleColumn( "SELECT " + Abfragespalte
				                                + " FROM " + Tabelle + " WHERE " + Abfragespalte + "=? LIMIT 1",
				                                new Parameter( "Text", Convert.ToDecimal( Text ) ) ).Count > 0 );
			}
			if( Tabelle == "buchungstext" ) {
				return( dbConn.getSingleColumn( "SELECT " + Abfragespalte
				                                + " FROM " + Tabelle + " WHERE " + Abfragespalte + "=? AND bSKR98eingestellt=? LIMIT 1",
				                                new Parameter( "Text", Text ),
				                                new Parameter( "bSKR98eingestellt", SKRKolumbienEingestellt ) ).Count > 0 );
			}
			if( Tabelle == "postdokumenttyp" ) {
				foreach( string i in dbConn.getSingleColumn( "SELECT aBezeichnung FROM postdokumenttyp" ).ZuListe<string>() ) {
					if( new ZJson( User.Current.IsoCode, i ).ToString() == Text ) {
						return true;
					}
				}
				return false;
			}
			// Generic case: the WhereSpalte/WhereWert filter of an id combo box and the Where
			// clause are added so the check covers the same rows the list shows.
			string query = "SELECT "
			               + Abfragespalte
			               + " FROM "
			               + Tabelle
			               + " WHERE "
			               + Abfragespalte + "=? ";
			// bestehender ComboBoxIndex ID muss unterschieden werden
			if( IDCombobox && !string.IsNullOrEmpty( WhereSpalte ) ) {
				// For "OrtID" only a space separates column and value, so WhereWert has to carry
				// its own operator there; other columns get " = ".
				query += "" +
					" AND " + WhereSpalte + ((WhereSpalte == "OrtID") ? " " : " = ") + WhereWert;
			}
			// Where is stored with its leading "WHERE " keyword (FülleComboBox appends it as is);
			// here those six characters are dropped and the rest is joined with AND.
			if( !string.IsNullOrEmpty( Where ) ) {
				// nur Where-Bedingung verwenden
				string _sWhere = " AND " + Where.Substring( @"WHERE ".Length );
				query += _sWhere;
			}

			query += " LIMIT 1";

			return( dbConn.getSingleColumn( query, new Parameter( "Text", Text ) ).Count > 0 );
		}

		/// <summary>
		/// Same check against the loaded Items by their ToString text, which also catches entries
		/// not yet written to the database.
		/// </summary>
		bool DoppelteEinträgePrüfenItems(string Text)
		{
			foreach( object i in Items ) {
				if( i.ToString() == Text ) return true;
			}
			return false;
		}

	#endregion

	#region "Public Methods"

		/// <summary>
		/// Adds NeuerText as a new entry and refills the list. If NeuerEintrag has subscribers,
		/// they do the insert and nothing is checked here; otherwise the text is validated, checked
		/// for duplicates and inserted directly. Returns false on a rejected Mahnstufe, a duplicate
		/// or a duplicate-entry exception from the database; other exceptions propagate.
		/// </summary>
		public virtual bool FügehinzuText(string NeuerText)
		{
			try {
				if( NeuerEintrag != null ) {
					NeuerEintragEventArgs args = new NeuerEintragEventArgs( NeuerText );
					NeuerEintrag( this, args );
					FülleComboBox();
				} else {
					if( Tabelle == "mahnstufe" ) {
						if( !MahnstufePrüfen( NeuerText, Mahnstufen ) ) {
							VerweisManager.SendeNachricht( Sprachtools.Translate( "Die Mahnstufe '{0}' ist unzulässig.", NeuerText ) );
							return false;
						}
					}

					// The non-short-circuit | runs both the database query and the Items scan
					// every time.
					if( DoppelteEinträgePrüfen( NeuerText ) | DoppelteEinträgePrüfenItems( NeuerText ) ) {
						VerweisManager.SendeNachricht_OBSOLETE( Sprachtools.Translate( "Das Feld '{0}' existiert schon.", NeuerText ), Sprachtools.Translate( "Achtung - Doppelter Eintrag" ), MessageBoxButtons.OK );
						return false;
					}
					// For tables without auto-increment the key is fetched before the insert and
					// kept in id.
					if( autoInc == false ) {
						id = dbConn.NextAvailableID( Tabelle, AbfrageID );
					}
					ParameterArray ps = new ParameterArray();
					if( Tabelle == "steuersatz" && AbfrageID == "StSatzID" ) {
						ps.Add( new Parameter( Abfragespalte, Convert.ToDecimal( NeuerText ) ) );
					} else if( Tabelle == "buchungstext" ) {
						ps.Add( new Parameter( "bSKR98eingestellt", SKRKolumbienEingestellt ) );
						ps.Add( new Parameter( Abfragespalte, NeuerText ) );
					} else {
						if( zjsonSupport ) {
							ZJson json = new ZJson( User.Current.IsoCode );
							json.SetString( NeuerText );
							ps.Add( new Parameter( Abfragespalte, json.JSON ) );
						} else {
							ps.Add( new Parameter( Abfragespalte, NeuerText ) );
						}
						if( IDCombobox && !string.IsNullOrEmpty( WhereSpalte ) ) {
							ps.Add( new Parameter( WhereSpalte, WhereWert ) );
						}
					}
					// The key column is put first in the parameter list: null for auto-increment
					// tables inserted with InsertValues_ID, otherwise the explicit id from
					// NextAvailableID.
					if( ps.Count > 0 ) {
						if( autoInc ) {
							ps.InsertFirst( new Parameter( AbfrageID, null ) );
							dbConn.InsertValues_ID( Tabelle, ps );
						} else {
							ps.InsertFirst( new Parameter( AbfrageID, id ) );
							dbConn.InsertValues( Tabelle, ps );
						}
					}
					FülleComboBox();
				}
				if( cce != null ) {
					cce.IsNew = false;
				}
				return true;
			} catch (DatabaseLibrary.Base.FenvitoDuplicateEntryException) {
				VerweisManager.SendeNachricht( Sprachtools.Translate( "Es existiert bereits ein Eintrag mit diesem Namen." ) );
				return false;
			}
		}

		/// <summary>
		/// Rebuilds Items from the database. An id combo box delegates to Laden, and the finally
		/// block still resets the guard after that early return. Otherwise it reads distinct text
		/// and key pairs, appending Where verbatim, and adds either plain strings or ZJson objects
		/// that carry the key from column 1.
		/// </summary>
		public virtual void FülleComboBox()
		{
			// Reentrancy guard: changing Items raises selection events that could call back
			// into filling; a nested call returns before the try, and the finally block always
			// releases the flag of the running fill, even when the query throws.
			if( fülltgerade ) return;
			try {
				fülltgerade = true;
				// Set before the query, so a failing query is not retried by GesichertInitiert
				// until initialisiert is reset.
				initialisiert = true;
				if( IDCombobox ) {
					Laden( false );
					return;
				}
				Items.Clear();
				string query = "SELECT DISTINCT " + Abfragespalte + "," + AbfrageID + " FROM " + Tabelle;
				if( Where != null ) {
					query += " " + Where;
				}
				using( DataReaderEx reader = dbConn.getResultReaderEx( query ) ) {
					// The list is pre-sized from the reader's row count and added with one
					// AddRange instead of one Items.Add per row.
					List<object> einträge = new List<object>( reader.Rows );
					IsoCode isoCode = User.Current.IsoCode;
					while( reader.Read() ) {
						string text = reader.GetString( 0 );
						if( zjsonSupport ) {
							einträge.Add( new ZJson( isoCode, text, reader.GetInt32( 1 ) ) );
						} else {
							einträge.Add( text );
						}
					}
					Items.AddRange( einträge.ToArray() );
				}
				openIdx = -2;
			} finally {
				fülltgerade = false;
			}
		}

		/// <summary>
		/// Fills only once after each SetzeInhalt and only when a table is set and a user is logged
		/// in; later calls do nothing until initialisiert is reset.
		/// </summary>
		public void GesichertInitiert()
		{
			if( !initialisiert && Tabelle != null && User.Current != null ) {
				FülleComboBox();
			}
		}

		/// <summary>
		/// Returns true when Text is non-empty but no key is found (key -1), or for an id combo box
		/// when the key is 0. For tax rates a text that does not parse as a decimal, which includes
		/// any text containing a period because the period is replaced by a letter first, shows a
		/// format message, refocuses the control and returns false.
		/// </summary>
		public bool Invalid()
		{
			if( Tabelle == "steuersatz" && AbfrageID == "StSatzID" ) {
				try {
					decimal.Parse( Text.Replace( ".", "a" ) );
				} catch( FormatException ) {
					VerweisManager.SendeNachricht( Sprachtools.Translate( "Die Eingabe hat das falsche Format!" ) );
					Focus();
					return false;
				}
			}
			int key = LadeSelectedValueDBKey();
			if( Text != "" ) {
				return key == -1 || IDCombobox && key == 0;
			}
			return false;
		}

		/// <summary>
		/// Returns the key for the current Text, or -1 for empty text or no match; an id combo box
		/// just returns SelectedID. Found keys are added to the shared cache, which is checked
		/// first.
		/// </summary>
		public int LadeSelectedValueDBKey()
		{
			if( IDCombobox ) return SelectedID;
			if( Text == "" ) return -1;
			if( CacheDataFromDB_GetSelectedValueDBKey ) {
				foreach( SelectedValueDBKeyCache eintrag in l_SelectedValueDBKeyCache ) {
					if( eintrag.Table == Tabelle && eintrag.TextCol == Abfragespalte && eintrag.IdCol == AbfrageID && eintrag.Text == Text ) {
						return eintrag.Id;
					}
				}
			}
			object result = null;
			string abfrage = "SELECT " + AbfrageID + " FROM " + Tabelle + " WHERE " + Abfragespalte;
			if( Tabelle == "steuersatz" && AbfrageID == "StSatzID" ) {
				result = dbConn.getScalar( abfrage + "=?", new Parameter( "Text", Convert.ToDecimal( Text ) ) );
			} else if( Tabelle == "buchungstext" ) {
				result = dbConn.getScalar( abfrage + "=? AND bSKR98eingestellt=? LIMIT 1", new Parameter( "Text", Text ),
					new Parameter( "bSKR98eingestellt", SKRKolumbienEingestellt ) );
			} else {
				// With ZJsonSupport a JSON text is first reduced to its localized string, then
				// searched with LIKE: first as the value of the user's IsoCode, e.g.
				// {%"<iso>":"Text"%}, then as the value of any language, and last by plain
				// equality.
				string suchText = Text;
				if( zjsonSupport && ZJson.IsJSON( suchText ) ) {
					suchText = new ZJson( User.Current.IsoCode, suchText ).GetString();
				}
				if( zjsonSupport ) {
					result = dbConn.getScalar( abfrage + " LIKE ? LIMIT 1",
						new Parameter( "Text", string.Format( "{{%\"{0}\":\"{1}\"%}}", User.Current.IsoCode, suchText ) ) );
					if( result == null ) {
						result = dbConn.gettext( abfrage + " LIKE ? LIMIT 1",
							new Parameter( "Text", string.Format( "{{%:\"{0}\"%}}", suchText ) ) );
					}
				}
				if( result == null ) {
					result = dbConn.getScalar( abfrage + "=? LIMIT 1", new Parameter( "Text", suchText ) );
				}
			}
			// A miss returns -1 without caching, so the next call queries the database again.
			if( result == null ) return -1;
			int key = Convert.ToInt32( result );
			if( CacheDataFromDB_GetSelectedValueDBKey ) {
				SelectedValueDBKeyCache eintrag = new SelectedValueDBKeyCache {
					Id = key,
					IdCol = AbfrageID,
					Text = Text,
					TextCol = Abfragespalte,
					Table = Tabelle
				};
				// Also refreshes autoInc for the current table.
				AutoInkTabelle();
				l_SelectedValueDBKeyCache.Add( eintrag );
			}
			return key;
		}

		public void SetzeInhalt(string Beschreibung, DbConnection DbConn, string Tabelle, string AbfrageID, string Abfragespalte)
		{
			SetzeInhalt( Beschreibung, DbConn, Tabelle, AbfrageID, Abfragespalte, null );
		}

		/// <summary>
		/// Where must start with "WHERE " because DoppelteEinträgePrüfen cuts off that prefix. The
		/// table name is lowercased so it matches the lowercase literals compared throughout. The
		/// check covers all three defined ComboBoxStyle values, so the list is filled right away
		/// whenever a user is logged in.
		/// </summary>
		public void SetzeInhalt(string Beschreibung, DbConnection DbConn, string Tabelle, string AbfrageID, string Abfragespalte, string Where)
		{
			this.Where = Where;
			beschreibung = Sprachtools.TranslateVar( Beschreibung );
			dbConn = DbConn;
			this.Tabelle = Tabelle.ToLower();
			AutoInkTabelle();
			this.AbfrageID = AbfrageID;
			this.Abfragespalte = Abfragespalte;
			initialisiert = false;
			if( DropDownStyle == ComboBoxStyle.Simple || DropDownStyle == ComboBoxStyle.DropDown || DropDownStyle == ComboBoxStyle.DropDownList ) {
				GesichertInitiert();
			}
		}

		/// <summary>
		/// Shows the text for key Wert. Key 0 clears the text unless ID0_zulässig is set. A cache
		/// hit ends the method only when its text is non-blank; otherwise the scan goes on and the
		/// database is asked.
		/// </summary>
		public void SetzeSelectedValueDBKey(int Wert)
		{
			if( User.Current == null ) return;
			GesichertInitiert();
			if( !id0_zulässig && Wert == 0 ) {
				Text = "";
				return;
			}
			if( CacheDataFromDB_GetSelectedValueDBKey ) {
				foreach( SelectedValueDBKeyCache eintrag in l_SelectedValueDBKeyCache ) {
					if( eintrag.Table == Tabelle && eintrag.TextCol == Abfragespalte && eintrag.IdCol == AbfrageID && eintrag.Id == Wert ) {
						Text = eintrag.Text;
						if( !string.IsNullOrWhiteSpace( Text ) && !string.IsNullOrWhiteSpace( eintrag.Text ) ) {
							return;
						}
					}
				}
			}
			string text = dbConn.gettext( "SELECT " + Abfragespalte + " FROM " + Tabelle + " WHERE " + AbfrageID + "=" + DbTools.ValueToDBValue( Wert ) );
			// Stored values that look like a JSON object are reduced to the localized string for
			// the user's IsoCode; with no row, text stays null, which the Text setter turns into
			// an empty string.
			if( zjsonSupport && text != null && text.StartsWith( "{" ) && text.EndsWith( "}" ) ) {
				text = new ZJson( User.Current.IsoCode, text ).GetString();
			}
			if( CacheDataFromDB_GetSelectedValueDBKey ) {
				SelectedValueDBKeyCache eintrag = new SelectedValueDBKeyCache {
					Id = Wert,
					IdCol = AbfrageID,
					Text = text,
					TextCol = Abfragespalte,
					Table = Tabelle
				};
				AutoInkTabelle();
				l_SelectedValueDBKeyCache.Add( eintrag );
			}
			Text = text;
		}

		/// <summary>
		/// With a Bearbeiten subscriber, that handler replaces the built-in dialog. Otherwise
		/// ComboContentEdit runs modally, the list is refilled and the previous selection is
		/// restored by position and then by text.
		/// </summary>
		public virtual void ShowEditDialog()
		{
			if( Bearbeiten != null ) {
				Bearbeiten( this, new EventArgs() );
				FülleComboBox();
				return;
			}
			int anzahlVorher = Items.Count;
			int index = SelectedIndex;
			string itemString = SelectedItem?.ToString() ?? "";
			using( cce = new ComboContentEdit( this ) ) {
				cce.SKRKolumbienEingestellt = SKRKolumbienEingestellt;
				cce.ShowDialog( this );
			}
			FülleComboBox();
			if( index == -1 ) return;
			FireDirtyOn = false;
			// Shifts the old index by the change in item count. Example: 5 items with index 3,
			// then 4 items after the dialog, gives index 2; Math.Max keeps the result at -1 or
			// above.
			if( anzahlVorher != Items.Count ) {
				index -= anzahlVorher - Items.Count;
			}
			SelectedIndex = Math.Max( index, -1 );
			// If the old text still exists but the shifted index points elsewhere, every index is
			// selected in turn until the old text is found; if the text is gone, the selection is
			// cleared.
			bool vorhanden = Items.Cast<object>().Any( item => item.ToString() == itemString );
			if( SelectedItem != null && vorhanden && SelectedItem.ToString() != itemString ) {
				for( index = 0; index < Items.Count; index++ ) {
					SelectedIndex = index;
					if( SelectedItem.ToString() == itemString ) break;
				}
			} else if( !vorhanden ) {
				SelectedIndex = -1;
			}
			FireDirtyOn = true;
		}

		/// <summary>
		/// Absteigende Selektion in der Combobox mit Buchstaben, wie in Word.
		/// </summary>
		/// <param name="prefix"></param>
		void SelectFirstMatch(string prefix)
		{
			// Gehe alle Einträge im Dropdown durch 
			for( int i = 0; i < Items.Count; i++ ) {
				// Compares the shown item text, ignoring case, and selects the first item that
				// starts with the prefix; no match leaves the selection unchanged.
				if( GetItemText( Items[i] ).StartsWith( prefix, StringComparison.OrdinalIgnoreCase ) ) {
					SelectedIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// Zyklische Selektion in der Combobox
		/// </summary>
		/// <param name="prefix"></param>
		void SelectNextMatch(string prefix)
		{
			// Starte beim aktuell ausgewählten Index,
			// gehe dann im Kreis weiter durch die Liste.
			int startIndex = SelectedIndex + 1;
			for( int i = 0; i < Items.Count; i++ ) {
				// Wraps around with the modulo. Example: 4 items with index 2 selected start at 3
				// and check 3, 0, 1, 2; with no selection the scan starts at 0.
				int currentIndex = ( startIndex + i ) % Items.Count;
				if( GetItemText( Items[currentIndex] ).StartsWith( prefix, StringComparison.OrdinalIgnoreCase ) ) {
					SelectedIndex = currentIndex;
					return; // nimm den ERSTEN Treffer im Kreis
				}
			}
		}

		protected void OnAusschneiden( object sender, EventArgs e )
		{
			if( !istReadOnly ) {
				// The text is copied before it is cleared; if the Text setter left a non-empty
				// text, the selection is cleared explicitly.
				Clipboard.SetDataObject( Text );
				Text = "";
				if( !string.IsNullOrEmpty( Text ) ) {
					SelectedIndex = -1;
				}
			}
		}

		protected void OnBearbeiten( object sender, EventArgs e )
		{
			if( BearbeitenErlauben ) {
				ShowEditDialog();
			}
		}

		protected override void OnDropDown( EventArgs e )
		{
			// With AutoClear every drop-down refills the list from the database.
			if( autoClear ) {
				initialisiert = false;
			}
			GesichertInitiert();
			base.OnDropDown( e );
		}

		/// <summary>
		/// Inserts the current Text only if it is neither an exact item nor already in the
		/// database, using the same tax rate decimal and booking text flag rules as the duplicate
		/// check.
		/// </summary>
		protected void OnHinzufügen(object sender, EventArgs e)
		{
			if (HinzufügenErlauben)
			{
				// Wenn der Text in der FindString-Liste gefunden wurde, gibt es den Eintrag schon
				if (FindStringExact(Text) >= 0)
				{
					return;
				}
				object result = null;
				if (Tabelle == "buchungstext")
				{
					result = dbConn.gettext("SELECT " + AbfrageID + " FROM " + Tabelle + " WHERE " + Abfragespalte + "=? AND bSKR98eingestellt=? LIMIT 1", new Parameter("Text", Text),
						new Parameter("bSKR98eingestellt", SKRKolumbienEingestellt));
				}
				else
				{
					result = dbConn.getScalar("SELECT " + AbfrageID + " FROM " + Tabelle + " WHERE " + Abfragespalte + "=?",
						Tabelle == "steuersatz" && AbfrageID == "StSatzID" ? new Parameter(Abfragespalte, Convert.ToDecimal(Text)) : new Parameter(Abfragespalte, Text));
				}
				if (result == null)
				{
					FügehinzuText(Text);
				}
			}
		}

		protected void OnEinfügen(object sender, EventArgs e)
		{
			if (!istReadOnly)
			{
				IDataObject iData = Clipboard.GetDataObject();
				// Only clipboard content available as a string is pasted; anything else leaves the
				// text unchanged.
				string text = iData.GetData(typeof(string)) as string;
				if (text != null)
				{
					Text = text;
				}
			}
		}

		protected void OnKopieren(object sender, EventArgs e)
		{
			Clipboard.SetDataObject(Text);
		}

		protected void OnLöschen(object sender, EventArgs e)
		{
			if (!istReadOnly)
			{
				Text = "";
				if (!string.IsNullOrEmpty(Text))
				{
					SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// Type-ahead while the list is open. Example with Apfel, Banane, Birne: "b" selects
		/// Banane, then "i" makes the buffer "bi" and selects Birne. Pressing "b" again with buffer
		/// "b" finds no "bb" entry and cycles to the next item starting with b. A letter that
		/// extends no match restarts the buffer with that letter.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			GesichertInitiert();

			// Nur reagieren wenn Liste aufgeklappt ist
			if( !DroppedDown ) {
				base.OnKeyPress( e );
				return;
			}

			// Alle Zeichen (Buchstaben und Zahlen) 
			if( !char.IsLetterOrDigit( e.KeyChar ) )
				return;

			char c = char.ToLowerInvariant( e.KeyChar );

			// Suchpuffer um Buchstaben erweitern
			string test = suchPuffer + c;

			bool found = false;

			// Gibt es einen Eintrag, der mit dem erweiterten Suchpuffer beginnt?
			foreach( var item in Items ) {
				if( GetItemText( item ).StartsWith( test, StringComparison.OrdinalIgnoreCase ) ) {
					found = true;
					break;
				}
			}

			// gefunden und nicht zyklisch
			if( found ) {
				suchPuffer = test;
				SelectFirstMatch( suchPuffer );
			} else {
				// Einzelner Buchstabe: prüfe, ob wiederholt zyklisch gesucht werden soll
				if( ( suchPuffer.Length == 1 ) && ( letztesZeichen == c ) ) {
					// gleicher Buchstabe wie zuletzt → zyklisch weiter suchen
					SelectNextMatch( c.ToString() );
				} else {
					// anderer Buchstabe → normale Suche starten
					suchPuffer = c.ToString();
					SelectFirstMatch( suchPuffer );
				}
			}

			// Aktuelles Zeichen merken
			letztesZeichen = c;

			// Key verbrauchen (damit C# die Combobox nicht doppelt verarbeitet)
			e.Handled = true;

			base.OnKeyPress( e );
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			// Enter drücken den die Combobox ausgeklappt ist, automatisch auswählen. 
			// Schließt die Combobox
			if( e.KeyCode == Keys.Return && DroppedDown ) {
				// Suchpuffer löschen
				suchPuffer = string.Empty;

				// Enter only clears the buffer and closes the list; the selection set by
				// type-ahead stays, and the key is swallowed so the combo box does not process it
				// again.
				if( DroppedDown ) {
					DroppedDown = false;
				}

				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}

			base.OnKeyDown( e );
		}

		/// <summary>
		/// While filling or with no table, neither SelectedIndexChanged is raised nor validation
		/// run. Otherwise istFocused forces OnValidating to run although the control still has
		/// focus, and delete, cut and edit are enabled only when not read-only and the empty entry
		/// is either unprotected or SelectedText is non-empty.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (!fülltgerade && !String.IsNullOrEmpty(Tabelle))
			{
				base.OnSelectedIndexChanged(e);
				istFocused = true;
				OnValidating(new System.ComponentModel.CancelEventArgs());
				miLöschen.Enabled = (!IsReadOnly && (!LeerEintragGeschützt || (LeerEintragGeschützt && !String.IsNullOrEmpty(SelectedText))));
				miBearbeiten.Enabled = miLöschen.Enabled;
				miAusschneiden.Enabled = miLöschen.Enabled;
			}
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Skips validation while the control keeps focus without a preceding selection change,
			// and without a logged-in user.
			if (Focused && !istFocused || User.Current == null)
			{
				return;
			}
			if (Tabelle == "selektionsvorgaben")
			{
				if (Text == Sprachtools.Translate("NEU") || Text == "")
				{
					return; // Wird in der Methode, in der dieses Steuerelement verwendet wird, speziell behandelt.
				}
			}
			// Reset here so the next validation while focused needs a new selection change.
			istFocused = false;
			if (Text == "" && !AllowEmpty)
			{
				e.Cancel = true;
				errorProvider1.SetError(this, Sprachtools.Translate("Sie müssen einen Wert eingeben"));
				return;
			}
			if (!Protected)
			{
				// Unknown text with FragenObHinzufügen: either added silently, or marked with an
				// error and then, if adding is allowed, checked against Maxwert or confirmed by
				// the user. Example with Maxwert 9: "12" is rejected and the validation cancelled,
				// "7" is added. Answering No cancels the validation.
				if (Invalid() && FragenObHinzufügen)
				{
					if (HinzufügenOhneFrage)
					{
						OnHinzufügen(this, null);
						errorProvider1.SetError(this, "");
					}
					else
					{
						errorProvider1.SetError(this, Sprachtools.Translate("Unbekannter Wert"));
						if (HinzufügenErlauben)
						{
							if (Maxwert >= 0)
							{
								int x;
								if (!int.TryParse(Text, out x))
								{
									VerweisManager.SendeNachricht_OBSOLETE(Sprachtools.Translate("Das Feld '{0}' enhält den unbekannten Eintrag '{1}'. Es sind nur Zahlen erlaubt.",
										beschreibung, Text), Sprachtools.S_Achtung, MessageBoxButtons.OK);
									e.Cancel = true;
									return;
								}
								if (x < 0 || x > Maxwert)
								{
									VerweisManager.SendeNachricht_OBSOLETE(Sprachtools.Translate("Das Feld '{0}' enhält den unbekannten Eintrag '{1}'. Es sind nur Zahlen von 0 bis {2} erlaubt.",
										beschreibung, Text, Maxwert), Sprachtools.S_Achtung, MessageBoxButtons.OK);
									e.Cancel = true;
									return;
								}
								OnHinzufügen(this, null);
								errorProvider1.SetError(this, "");
							}
							else if (VerweisManager.SendeNachricht_OBSOLETE(Sprachtools.Translate("Das Feld '{0}' enhält den unbekannten Eintrag '{1}'. Möchten Sie diesen Eintrag zur Liste hinzufügen?",
								beschreibung, Text), Sprachtools.S_Achtung, MessageBoxButtons.YesNo) == DialogResult.Yes)
							{
								OnHinzufügen(this, null);
								errorProvider1.SetError(this, "");
							}
							else
							{
								e.Cancel = true;
								return;
							}
						}
						else
						{
							// Adding not allowed: the message is shown but the validation is not
							// cancelled, and the error marker stays.
							VerweisManager.SendeNachricht_OBSOLETE(Sprachtools.Translate("Das Feld '{0}' enhält den unbekannten Eintrag '{1}'.",
								beschreibung, Text), Sprachtools.Translate("Achtung - Feldeintrag ändern"), MessageBoxButtons.OK);
						}
					}
				}
				else
				{
					errorProvider1.SetError(this, "");
				}
			}
			else
			{
				errorProvider1.SetError(this, "");
			}
			base.OnValidating(e);
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Protected controls ignore both shortcuts. The configured editor key opens editing
			// and Insert adds the current text; both report the key as handled.
			if (!Protected)
			{
				if (keyData == FenvitoTastenBelegung.GetKey(FenvitoKeyActions.EditorEntry))
				{
					OnBearbeiten(null, null);
					return true;
				}
				if (keyData == Keys.Insert)
				{
					OnHinzufügen(null, null);
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Accepts a non-negative integer at most one above the highest existing level. Example:
		/// levels 1 and 2 accept "3" but reject "4" since 4 - 2 &gt; 1; with no levels only 0 and 1
		/// pass.
		/// </summary>
		public static bool MahnstufePrüfen(string Mahnstufe, List<int> Mahnstufen)
		{
			if (string.IsNullOrEmpty(Mahnstufe))
			{
				return false;
			}
			int i;
			if (!int.TryParse(Mahnstufe, out i))
			{
				return false;
			}
			if (i < 0)
			{
				return false;
			}
			int max = Mahnstufen.Count == 0 ? 0 : Mahnstufen.Max();
			if (i - max > 1)
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
