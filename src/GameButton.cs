/*
 * Moving number button: each unpaused frame it travels along its local y axis at the configured
 * ball speed, or in reverse during a rollback, and hides its sprites and text while below y -2.55.
 * Callers set its number, color, gold look and fade, and DeathCollider checks isRollingBack to
 * ignore it while it reverses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameButton : MonoBehaviour
{

    public SpriteRenderer colorRenderer;
    public SpriteRenderer maskRenderer;
    public Sprite goldTexture;
    public Text text;

    public float currentNumber;
    private float rollBackTime;
    private float rollBackSpeed;

    public float speedMod;

    public GameObject glitter;

    private bool gold;

    // Update is called once per frame
    void Update()
    {

        if (MainMenuManager.IsGamePaused())
            return;

        // rollBackTime is drained at rollBackSpeed times real time, so the reverse distance
        // depends only on the time given: time 2 at speed 4 ends after 0.5 seconds, having moved
        // ballSpeed * speedMod * 2 units back.
        if (rollBackTime > 0)
        {
            transform.Translate(
                0,
                GameInfo.Settings.finger.ballSpeed * Time.deltaTime * speedMod * -1 * rollBackSpeed,
                0
            );

            rollBackTime -= Time.deltaTime * rollBackSpeed;
        }
        else
        {
            transform.Translate(
                0,
                GameInfo.Settings.finger.ballSpeed * Time.deltaTime * speedMod,
                0
            );
        }

        if (transform.position.y < -2.55)
        {
            colorRenderer.enabled = false;
            maskRenderer.enabled = false;
            text.enabled = false;
        }
        else
        {
            colorRenderer.enabled = true;
            maskRenderer.enabled = true;
            text.enabled = true;

            if (gold)
            {
                glitter.SetActive(true);
            }
        }
    }

    public void SetColor(Color c)
    {
        colorRenderer.color = c;
    }

    public void SetNumber(int n)
    {
        currentNumber = n;
        text.text = n.ToString();
    }

    public void StartRollback(float time, float speed)
    {
        rollBackTime = time;
        rollBackSpeed = speed;
    }

    public bool isRollingBack()
    {
        return rollBackTime > 0;
    }

    public void MakeGold()
    {
        colorRenderer.sprite = goldTexture;
        colorRenderer.color = Color.white;
        // Glitter appears at once only at or above the visibility line; otherwise Update switches
        // it on when the button comes up.
        if (transform.position.y >= -2.55)
        {
            glitter.SetActive(true);
        }
        gold = true;
    }

    public void Fade(float duration)
    {
        colorRenderer.DOFade(0, duration);
        maskRenderer.DOFade(0, duration);
        text.DOFade(0, duration);

        gold = false;
        glitter.SetActive(false);
    }

    public static Color GenerateColor(float b, float s = 0.4f, float v = 1f)
    {
        // Maps b from 0..1 onto hues 0.1..0.7 and jumps over 0.25..0.45: b 0.5 gives 0.4, shifted
        // to 0.6.
        b = 0.1f + b * 0.6f;
        if (b > 0.25f) b += 0.2f;
        return Color.HSVToRGB(b, s, v);
    }
}
