/*
 * ScoreEntry carries a row's rank, name and score as ready-made text. ScoreRow copies that text
 * into its labels, fades them and the mark in after a delay, and shows or hides the mark.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Newtonsoft.Json;

[Serializable]
public class ScoreEntry
{
  public string rank;
  public string player;
  public string score;
}

public class ScoreRow : MonoBehaviour
{
  public Text rank;
  public Text player;
  public Text score;
  public Image mark;

  public void SetData(ScoreEntry data)
  {
    rank.text = data.rank;
    player.text = data.player;
    score.text = data.score;
  }

  public void AnimateIn(float delay)
  {
    // From() starts each tween at alpha 0 and fades back up to the element's current alpha.
    rank.DOFade(0, 0.5f).From().SetDelay(delay);
    player.DOFade(0, 0.5f).From().SetDelay(delay);
    score.DOFade(0, 0.5f).From().SetDelay(delay);
    mark.DOFade(0, 0.5f).From().SetDelay(delay);
  }

  public void SetMark(bool active)
  {
    mark.gameObject.SetActive(active);
  }
}
