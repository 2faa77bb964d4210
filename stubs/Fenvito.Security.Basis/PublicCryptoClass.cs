// STAND-IN, not the real class: the in-house Fenvito.Security.Basis library is not part of this
// repository. The phrase that 002's HttpHelper passes in is encrypted in the code; this stand-in
// decodes nothing and holds no plain text: it hands the phrase back as it is, so the Basic
// Authorization header carries the encrypted phrase.
namespace Fenvito.Security.Basis
{
    public static class PublicCryptoClass
    {
        public static string DecryptStringBase64(string verschlüsselt) => verschlüsselt;
    }
}
