using com.telrania.dice.legends.service.assetmanagement.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components.notification
{
  /// <summary>
  /// Loads the tournament's artwork into the notification once it knows its template.
  /// </summary>
  public class TournamentNotificationMediator : Mediator
  {
    [Inject]
    public TournamentNotification View { get; set; }

    [Inject]
    public IAssetProvider AssetProvider { get; set; }

    public override void OnRegister()
    {
      View.SettedUp += OnSettedUp;
      // The bar sets the notification up as it instantiates it, before this registers.
      if (View.GameTemplate != null) OnSettedUp();
    }

    public override void OnRemove()
    {
      View.SettedUp -= OnSettedUp;
    }

    private void OnSettedUp()
    {
      var template = View.GameTemplate;
      AssetProvider.LoadAsset<GameObject>(template.AssetName, template.BundleName, OnIconLoaded);
    }

    private void OnIconLoaded(GameObject iconPrefab)
    {
      // The notification may have timed out while the icon loaded.
      if (View != null) View.SetIcon(iconPrefab);
    }
  }
}
