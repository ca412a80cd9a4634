/*
 * Keys for persistent storage: login type, guest token, the selected guest and five guest slots,
 * config path, Facebook login data, a merge flag, the asset bundle manifest, sound and music mute,
 * and tutorial progress.
 */
namespace com.telrania.dice.legends.service.persistentstorageproxy.impl
{
    public enum DataKey {
        ActiveLoginType,
        GuestAuthToken,
        SelectedGuest,
        Guest1,
        Guest2,
        Guest3,
        Guest4,
        Guest5,
        ConfigPath,
        FacebookLoginData,
        IsAlreadyMerged,
        AssetBundleManifest,
        MuteSound,
        MuteMusic,
        PassTutorial,
        TutorialState
    }
}
