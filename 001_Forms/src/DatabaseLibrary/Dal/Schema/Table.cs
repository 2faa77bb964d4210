/*
 * Schema classes that fix, per table, whether the ID column is AUTO_INCREMENT: Buchungstext and
 * Postdokumenttyp pass true, while Steuersatz and Mahnstufe pass false, so rows of the latter need
 * an ID from the caller, for example from NextAvailableID.
 */
namespace DatabaseLibrary.Dal.Schema {
    /// <summary>
    /// Schema-Klasse einer Tabelle (wie in schema.sql).
    /// </summary>
    public abstract class Table {
        protected Table(string alias, bool autoIncrement) {
            // The flag is set once here; each subclass chooses it through the constant it passes
            // to this constructor.
            AutoIncrement = autoIncrement;
        }

        /// <summary>
        /// Ob die ID-Spalte AUTO_INCREMENT ist.
        /// </summary>
        public bool AutoIncrement { get; }
    }

    public class Steuersatz : Table {
        public Steuersatz(string alias) : base(alias, false) {
        }
    }

    public class Buchungstext : Table {
        public Buchungstext(string alias) : base(alias, true) {
        }
    }

    public class Postdokumenttyp : Table {
        public Postdokumenttyp(string alias) : base(alias, true) {
        }
    }

    public class Mahnstufe : Table {
        public Mahnstufe(string alias) : base(alias, false) {
        }
    }
}
