using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// A player's avatar; null clears the picture.
    /// </summary>
    [RequireComponent(typeof(RawImage))]
    public class UserImage : MonoBehaviour
    {
        public void SetTexture(Texture2D texture)
        {
            GetComponent<RawImage>().texture = texture;
        }
    }
}
