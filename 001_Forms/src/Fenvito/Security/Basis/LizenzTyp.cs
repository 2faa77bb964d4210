namespace Fenvito.Security.Basis
{
    /// <summary>
    /// Lizenzpflichtige Programmteile; ein Formular nennt seinen Typ (MdiBaseForm.Lizenz).
    /// </summary>
    public enum LizenzTyp
    {
        KIChatbot
    }
}
