/*
 * User states on the gifts screen: Sa, NoPermissions and General. Sa is the first member, so it is
 * the default value.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using com.telrania.zonk.king.model.lobby.api;

namespace com.telrania.dice.legends.view.gifts {
    public enum GiftUserState {
        Sa,
        NoPermissions,
        General
    }
}
