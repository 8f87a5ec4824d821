/*
 * Shows a room's name in upper case and a status icon whose width and colour come from GameConfigs
 * for each RoomStatus. The icon is hidden for EMPTY rooms, and a click runs the stored callback.
 */
using UnityEngine;

public class RoomItem : MonoBehaviour
{
    public UISprite Background;
    public UISprite iconStatus;
    public UILabel lblName;
    EndCallback ActionWhenClick;

    public void init(CRoomData room_data, EndCallback callback)
    {
        lblName.text = room_data.Name.ToUpper();
        setRoomStatus(room_data.Status);
        ActionWhenClick = callback;
    }

    public void setRoomStatus(RoomStatus status)
    {
        iconStatus.width = GameConfigs.RoomStateWidths[status];
        iconStatus.color = GameConfigs.RoomStateColors[status];
        iconStatus.gameObject.SetActive(status != RoomStatus.EMPTY);
    }

    void OnClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
    }
}
