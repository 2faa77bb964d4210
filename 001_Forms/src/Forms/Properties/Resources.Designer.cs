namespace Forms.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Stark typisierte Ressourcen des Projekts (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("Forms.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap Lupe => (Bitmap)ResourceManager.GetObject("Lupe", Culture);

        internal static Bitmap Diskette_grau => (Bitmap)ResourceManager.GetObject("Diskette_grau", Culture);

        internal static Bitmap löschen => (Bitmap)ResourceManager.GetObject("löschen", Culture);
    }
}
