/*
 * Controls one card sprite. show sets the face-down or face-up state and the click callback, and
 * the other methods animate the card through the TweenPosition, TweenScale and TweenRotation
 * components on the same object, which must all be present. A flip squeezes the card's width to
 * zero, swaps the sprite, then restores the width. Opened and Closed let each flip direction run
 * once until show resets them.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class CardItemController : MonoBehaviour
{
    public UISprite Background;
    public UILabel lblName;


    [HideInInspector]
    private string BackgroundSpriteName = "Back";

    public EndCallback ActionWhenClick { get; set; }

    public bool Opened { get; set; }

    public bool Closed { get; set; }

    public Vector3 ParentPosition { get; set; }

    /// <summary>
    /// Resets the transform to the origin with unit scale and no rotation, and disables all three
    /// tweens so none keeps moving a reused card.
    /// </summary>
    public void init()
    {
        gameObject.SetActive(true);
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);

        TweenPosition tween_position = gameObject.GetComponent<TweenPosition>();
        tween_position.enabled = false;

        TweenScale tween_scale = gameObject.GetComponent<TweenScale>();
        tween_scale.enabled = false;

        TweenRotation tween_rotation = gameObject.GetComponent<TweenRotation>();
        tween_rotation.enabled = false;
    }

    /// <summary>
    /// Sets the back sprite first, then the face sprite if open. sprite_name is stored either way
    /// for a later onOpenCard. The color resets to opaque white and Closed is cleared.
    /// </summary>
    public void show(string sprite_name = "", bool open = false, EndCallback callback = null, Vector3 parent_position = default(Vector3))
    {
        gameObject.SetActive(true);
        BackgroundSpriteName = sprite_name;
        Background.spriteName = "Back";
        Background.color = new Color32(255, 255, 255, 255);
        ActionWhenClick = callback;
        Opened = open;
        Closed = false;
        ParentPosition = parent_position;
        if (open)
        {
            Background.spriteName = sprite_name;
        }
        else
        {
            Background.spriteName = "Back";
        }
    }

    private void OnClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
    }

    /// <summary>
    /// Marks Opened even when the object is inactive; in that case no animation runs and the sprite
    /// stays unchanged. Later calls do nothing.
    /// </summary>
    public void onOpenCard(float duration, float delay = 0)
    {
        if (Opened)
        {
            return;
        }
        Opened = true;
        if (gameObject.activeSelf)
        {
            StartCoroutine(tweenRotateCard(true, duration, delay));
        }
    }

    /// <summary>
    /// Same pattern as onOpenCard: it marks Closed once and animates only while the object is
    /// active.
    /// </summary>
    public void onCloseCard(float duration)
    {
        if (Closed)
        {
            return;
        }
        Closed = true;
        if (gameObject.activeSelf)
        {
            StartCoroutine(tweenRotateCard(false, duration, 0));
        }
    }

    /// <summary>
    /// Takes delay plus twice duration in total. The first half squeezes x scale to 0, the sprite
    /// swaps while the card is edge-on, and the second half restores the scale captured before the
    /// flip. For example, duration 0.2 and delay 0.1 give 0.5 seconds.
    /// </summary>
    private IEnumerator tweenRotateCard(bool open, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        Vector3 current_scale = gameObject.transform.localScale;
        tweenScale(current_scale, new Vector3(0f, current_scale.y, current_scale.z), duration);
        yield return new WaitForSeconds(duration);
        if (open)
        {
            Background.spriteName = BackgroundSpriteName;
        }
        else
        {
            Background.spriteName = "Back";
        }
        tweenScale(new Vector3(0f, current_scale.y, current_scale.z), current_scale, duration);
    }

    /// <summary>
    /// Always starts from unit scale, so a card that is already scaled jumps to 1 first.
    /// </summary>
    public void onZoomIn(float duration)
    {
        tweenScale(Vector3.one, new Vector3(1.2f, 1.2f, 1f), duration);
    }

    /// <summary>
    /// Starts from the current scale, so a zoom that was interrupted shrinks back without a jump.
    /// </summary>
    public void onZoomOut(float duration)
    {
        Vector3 initial_scale = gameObject.transform.localScale;
        tweenScale(initial_scale, Vector3.one, duration);
    }

    private void tweenScale(Vector3 from, Vector3 to, float duration)
    {
        TweenScale tween_scale = gameObject.GetComponent<TweenScale>();
        tween_scale.ResetToBeginning();
        tween_scale.from.Set(from.x, from.y, from.z);
        tween_scale.to.Set(to.x, to.y, to.z);
        tween_scale.duration = duration;
        tween_scale.PlayForward();
    }

    /// <summary>
    /// Uses world coordinates unless world_space is false.
    /// </summary>
    public void onMoveCard(Vector3 from, Vector3 to, float duration = 0.15f, bool world_space = true)
    {
        TweenPosition tween_position = gameObject.GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.from.Set(from.x, from.y, from.z);
        tween_position.to.Set(to.x, to.y, to.z);
        tween_position.worldSpace = world_space;
        tween_position.duration = duration;
        tween_position.PlayForward();
    }

    /// <summary>
    /// Slides from the local origin to position and replays the rotation tween with its preset
    /// values. The duration is whatever the position tween already holds.
    /// </summary>
    public void onSortCard(Vector3 position)
    {
        TweenPosition tween_position = gameObject.GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.from.Set(0f, 0f, 0f);
        tween_position.worldSpace = false;
        tween_position.to.Set(position.x, position.y, position.z);
        tween_position.PlayForward();

        TweenRotation tween_rotation = gameObject.GetComponent<TweenRotation>();
        tween_rotation.ResetToBeginning();
        tween_rotation.PlayForward();
    }

    public virtual void onSortCardNotEffect(Vector3 position, Quaternion rotation)
    {
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = position;
        gameObject.transform.localRotation = rotation;
    }

    /// <summary>
    /// Raises a selected card to 0.06 world units above ParentPosition.y, or returns it to that y.
    /// x is kept and z is set to 0. ParentPosition comes from show.
    /// </summary>
    public void onSelectCard(bool selected)
    {
        Vector3 from = gameObject.transform.position;
        if (selected)
        {
            Vector3 to = new Vector3(from.x, ParentPosition.y + 0.06f, 0f);
            onMoveCard(from, to, 0.15f);
        }
        else
        {
            Vector3 to = new Vector3(from.x, ParentPosition.y, 0f);
            onMoveCard(from, to, 0.15f);
        }
    }

    /// <summary>
    /// Needs a UISprite on the same object.
    /// </summary>
    public void setDepth(int depth) 
    {
        gameObject.GetComponent<UISprite>().depth = depth;
    }

    public void showNameChooseCard(string name)
    {
        if (lblName != null)
        {
            lblName.gameObject.SetActive(true);
            lblName.text = name;
        }
    }
}
