/*
 * Shows a reusable confirmation dialog that runs an OK or a Cancel callback and can show a
 * checkbox bound to Mine.AlowInvitePlay. show stores the callbacks and takes a snapshot of the
 * invite flag. onCheckedInvitePlay flips the flag. hide calls Mine.setAlowInvitePlay only for
 * invite prompts whose flag changed. Both buttons then send MUpdateAlowInvitePlay, and Escape
 * counts as Cancel.
 */
using System.Collections;
using UnityEngine;

public class PopupConfirm : MonoBehaviour
{
    public UILabel lblContent;

    public GameObject CheckedInvitePlay;
    public UILabel LbHeader;

    public UISprite bgChecked;
    private EndCallback ActionWhenCancel;

    private EndCallback ActionWhenOk;
    /// <summary>
    /// Holds the flag value taken in show. hide compares against it to detect a change.
    /// </summary>
    private bool MineAlowInvitePlay { get; set; }
    private bool ConfirmInvitePlay { get; set; }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.onCancelClick();
        }
    }

    public void show(bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel = null)
    {
        LbHeader.text = "THÔNG BÁO";
        this.gameObject.SetActive(true);
        this.lblContent.text = message;
        this.ActionWhenOk = action_ok;
        this.ActionWhenCancel = action_cancel;
        if (this.CheckedInvitePlay != null)
        {
            // The checkbox appears only for invite prompts while the player currently allows
            // invites. A hidden bgChecked means unchecked.
            this.CheckedInvitePlay.SetActive(invite_play && Mine.AlowInvitePlay);
            this.bgChecked.gameObject.SetActive(false);
            this.ConfirmInvitePlay = invite_play;
            this.MineAlowInvitePlay = Mine.AlowInvitePlay;
        }
    }

    public IEnumerator WaitClose(float time)
    {
        yield return new WaitForSeconds(time);
        // After the delay this runs the cancel path, callback included, exactly as a click would.
        this.onCancelClick();
    }

    public void onAcceptClick()
    {
        // hide runs before the callback, so any Mine.setAlowInvitePlay call happens before
        // ActionWhenOk and before the update message.
        this.hide();
        if (ActionWhenOk != null)
        {
            ActionWhenOk();
        }

        MessageSender.MUpdateAlowInvitePlay(Mine.AlowInvitePlay);
    }

    public void onCancelClick()
    {
        this.hide();
        if (ActionWhenCancel != null)
        {
            ActionWhenCancel();
        }

        MessageSender.MUpdateAlowInvitePlay(Mine.AlowInvitePlay);
    }

    public void onCheckedInvitePlay()
    {
        bool visible = this.bgChecked.gameObject.activeSelf;
        visible = !visible;
        this.bgChecked.gameObject.SetActive(visible);
        // The flag is the inverse of the mark. Checking the box shows bgChecked and sets
        // AlowInvitePlay to false.
        Mine.AlowInvitePlay = !visible;
    }

    public void hide()
    {
        gameObject.SetActive(false);

        if (this.ConfirmInvitePlay && Mine.AlowInvitePlay != this.MineAlowInvitePlay)
        {
            Mine.setAlowInvitePlay(Mine.AlowInvitePlay);
        }
    }
}
