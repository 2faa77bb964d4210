/*
 * Declares a bool-returning callback and a contract that exposes it as OnPostLoading.
 */
namespace Shopware_6.Data.Interfaces
{
    public delegate bool PostLoading();

    public interface IObjectLoaderPostSupport
    {
        PostLoading OnPostLoading { get; }
    }
}
