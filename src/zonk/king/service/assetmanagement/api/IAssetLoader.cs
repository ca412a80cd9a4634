using System;

namespace com.telrania.zonk.king.service.assetmanagement.api
{
    /// <summary>
    /// Loaders are driven by calling Update repeatedly, and Complete is raised with the loaded
    /// result.
    /// </summary>
    public interface IAssetLoader
    {
        event Action<object> Complete;
        float Progress { get; }
        string Error { get; }

        /// <summary>
        /// The returned bool reports whether the load has finished.
        /// </summary>
        bool Update();
    }
}
