/*
 * Shows a panel of localized explanation lines. The panel grows from a closed size with a DOTween
 * animation and shrinks back when hidden. A four-state machine guards this: Show runs only from
 * HIDDEN and Hide only from VISIBLE, while the tween completions move OPENING to VISIBLE and
 * CLOSING to HIDDEN. Show rebuilds the lines, sizes the panel to fit them, and lowers it if it
 * would pass MaxY. It returns that shift so the caller can scroll to match.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExplainController : MonoBehaviour {

    public Vector2 ClosedSize;
    public Vector2 OpenSize;

    public GameObject TextContainer;
    public Text TextPrefab;

    public float MaxY;

    RectTransform myTransform;
    private enum State { HIDDEN, OPENING, VISIBLE, CLOSING };

    State myState;
    
    public void Reset()
    {
        // A tween still opening or closing is stopped, so its completion can't change the state.
        transform.DOKill();
        myState = State.HIDDEN;
        gameObject.SetActive( false );
    }

    /// <summary>
    /// Returns 0 and does nothing unless the panel is hidden. The panel's top goes 25 above y,
    /// lowered by however far it would pass MaxY. With y 400, height 260 and MaxY 600 the offset is
    /// 400 + 25 + 260 - 600 = 85, so the panel is placed at 340.
    /// </summary>
    public float Show(float y, Explanation key)
    {
        if(myState != State.HIDDEN)
        {
            return 0;
        }
        // Lines from an earlier explanation are removed before the new ones are added.
        foreach(Transform child in TextContainer.transform)
        {
            Destroy(child.gameObject);
        }

        if ( myTransform == null )
        {
            myTransform = GetComponent<RectTransform>();
        }
        gameObject.SetActive( true );
        myState = State.OPENING;
        // The height is 30 per line plus 100, so two lines give 160.
        float height = SetText(key) + 100;
        float offset = Mathf.Max( y + 25 + height - MaxY, 0f );
        myTransform.anchoredPosition = new Vector2( myTransform.anchoredPosition.x, y + 25 - offset);
        myTransform.sizeDelta = ClosedSize;
        // Only the height follows the text; the width always opens to OpenSize.x.
        myTransform.DOSizeDelta(new Vector2( OpenSize.x, height ), 0.5f ).OnComplete( () =>
        {
            myState = State.VISIBLE;
        } );
        return offset;
    }

    /// <summary>
    /// Adds the lines for key from top to bottom and returns their total height. Some lines insert
    /// counts from the finger mode's settings, and an unhandled key gets a single placeholder line.
    /// </summary>
    private float SetText(Explanation key)
    {
        float y = 0;
        switch(key)
        {
            case Explanation.FingerThinks:
                y = PutText( LocalizationManager.GetLocalizedText( "FingerThinks" ), y );
                y = PutText( LocalizationManager.GetLocalizedText( "FingerExplain" ), y );
                break;
            case Explanation.FingerCalcs:
                y = PutText( LocalizationManager.GetLocalizedText( "FingerCalculates" ), y );
                y = PutText( LocalizationManager.GetLocalizedText( "MathExplain" ), y );
                break;
            case Explanation.NumberAttack:
                y = PutText( LocalizationManager.GetLocalizedText( "NumberAttack" ), y );
                y = PutText( LocalizationManager.GetLocalizedText( "AttackExplain" ), y );
                break;
            case Explanation.NumberDrop:
                y = PutText( LocalizationManager.GetLocalizedText( "NumberDrop" ), y );
                y = PutText( string.Format( LocalizationManager.GetLocalizedText( "NumberDropExplain1" ), GameInfo.Settings.finger.ballDrop.countRight ), y );
                y = PutText( string.Format( LocalizationManager.GetLocalizedText( "NumberDropExplain2" ), GameInfo.Settings.finger.ballDrop.dropCount ), y );
                break;
            case Explanation.GoldenBall:
                y = PutText( LocalizationManager.GetLocalizedText( "GoldBall" ), y );
                y = PutText( string.Format( LocalizationManager.GetLocalizedText( "GoldBallExplain1" ), GameInfo.Settings.finger.goldBall.countRight ), y );
                y = PutText( LocalizationManager.GetLocalizedText( "GoldBallExplain2" ), y );
                y = PutText( string.Format( LocalizationManager.GetLocalizedText( "GoldBallExplain3" ), GameInfo.Settings.finger.goldBall.dropCount ), y );
                break;
            default:
                y = PutText( "Unknown-" + key.ToString(), y );
                break;
        }
        return y;
    }

    /// <summary>
    /// Places a new line y below the container's top, right-aligned for right-to-left languages,
    /// and returns the position for the next line, 30 lower.
    /// </summary>
    private float PutText(string textString, float y)
    {
        Text myText = Instantiate( TextPrefab, TextContainer.transform );
        RectTransform otherTransform = myText.GetComponent<RectTransform>();
        otherTransform.anchoredPosition = new Vector2( 0, -y );
        myText.text = textString;
        myText.alignment = LocalizationManager.IsRTL() ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
        return y + 30;
    }

    /// <summary>
    /// Ignored unless the panel is fully open, so a Hide that arrives during opening is dropped and
    /// the panel stays up after its tween ends.
    /// </summary>
    public void Hide()
    {
        if(myState != State.VISIBLE)
        {
            return;
        }
        myState = State.CLOSING;
        myTransform.DOSizeDelta( ClosedSize, 0.25f ).OnComplete( () =>
        {
            myState = State.HIDDEN;
            gameObject.SetActive( false );
        } );
    }

    /// <summary>
    /// True while the panel is opening, visible or closing, so input stays held for the whole
    /// animation and not only while the text shows.
    /// </summary>
    public bool IsBlockingInput()
    {
        return myState != State.HIDDEN;
    }

    public bool IsVisible()
    {
        return myState == State.VISIBLE;
    }
}
