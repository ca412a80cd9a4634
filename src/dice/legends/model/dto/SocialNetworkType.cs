/*
 * Social networks an account can be linked to; each member has an explicit number, with NONE as 0,
 * so reordering the declarations would not change the values.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum SocialNetworkType {
        NONE = 0,
        GOOGLE_PLAY_GAME = 1,
        FACEBOOK = 2
    }
}
