/*
 * Maps an asset name to its path and to the name of its asset bundle.
 */
namespace com.telrania.dice.legends.view.common.components.api {
    public interface IAssetRegistry {
        string GetAssetPath(string assetName);
        string GetAssetBundle(string assetName);
    }
}
