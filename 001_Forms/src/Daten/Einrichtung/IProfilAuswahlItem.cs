namespace Daten.Einrichtung
{
    /// <summary>
    /// Ein Profil, das in der ProfilAuswahlListView zur Auswahl steht.
    /// </summary>
    public interface IProfilAuswahlItem
    {
        int ProfilID { get; }
        string ProfilBezeichnung { get; }
        string ProfilBeschreibung { get; }
    }
}
