/*
 * Points the overlay canvas at the scene camera that renders the UI layer, then creates and starts
 * the overlay context.
 */
using System.Linq;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay
{
  [RequireComponent(typeof(Canvas))]
  public class OverlayContextView : ContextView
  {
    protected void Awake()
    {
      // FirstOrDefault returns null when no camera's culling mask includes the UI layer.
      Camera overlayCamera = FindObjectsOfType<Camera>()
        .FirstOrDefault(c => (c.cullingMask & (1 << LayerMask.NameToLayer("UI"))) > 0);
      GetComponent<Canvas>().worldCamera = overlayCamera;

      context = new OverlayContext(this, true);
      context.Start();
    }
  }
}
