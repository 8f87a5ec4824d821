/*
 * Switches between a loaded avatar texture and a default sprite, so exactly one of the two is
 * visible.
 */
using UnityEngine;

public class CAvatar : MonoBehaviour
{
    public UITexture Avatar;
    public UISprite AvatarDefault;

    public void init()
    {
        Avatar.gameObject.SetActive(false);
        AvatarDefault.gameObject.SetActive(true);
    }

    public void show(Texture2D texture_data = null)
    {
        // Null shows the default sprite; a non-null texture is shown and sized to its pixels by
        // MakePixelPerfect.
        Avatar.gameObject.SetActive(texture_data != null);
        AvatarDefault.gameObject.SetActive(texture_data == null);                       
        Avatar.material.mainTexture = texture_data;        
        Avatar.MakePixelPerfect();
    }
}
