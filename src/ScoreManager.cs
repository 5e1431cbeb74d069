/*
 * Shows a paged leaderboard inside a modal. Open picks the page size from the screen aspect,
 * clears the table and requests page 0. Next and Prev slide the current rows off sideways and
 * request the adjacent page, and the server reply fills the table through ShowPage. currentPage
 * changes when a request is sent, before its reply arrives.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DG.Tweening;
using Messages;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class ScoreManager : MonoBehaviour
{
  public ServerConnection ServerConnection;
  public ModalManager ModalManager;

  public RectTransform ScoreTable;
  public ScoreRow RowPrefab;

  public Button NextButton;
  public Button PrevButton;
  public GameObject NoConnection;
  public GameObject Buttons;

  int currentPage = 0;
  int rows = 10;

  void DeleteTable()
  {
    foreach (Transform child in ScoreTable)
      Destroy(child.gameObject);
  }


  void ShowPage(List<PlayerRanking> rankings)
  {
    var rowRect = RowPrefab.GetComponent<RectTransform>();

    // The local count caps the loop at the rows returned; for example, a page size of 15 with 7
    // rankings returned builds 7 rows.
    int rows = Math.Min(this.rows, rankings.Count);
    for (int i = 0; i < rows; i++) 
    {
      var player = rankings[i];
      var newRow = Instantiate(RowPrefab, ScoreTable);
      newRow.SetData(new ScoreEntry{ 
        rank = player.place.ToString(),
        player = player.name,
        score = player.score.ToString(),
      });

      // Each row starts 0.03 s after the one above it, so row 10 begins fading in at 0.3 s.
      newRow.AnimateIn(i * 0.03f);
      if(player.you)
        newRow.SetMark(true);

    }
  }

  void TransitionTable(int tdir)
  {
    // A direction of 0 leaves the rows in place.
    if(ScoreTable.childCount > 0)
    {
      if(tdir != 0)
      {
        foreach(var child in ScoreTable.GetComponentsInChildren<ScoreRow>())
        {
          var t = child.transform;
          // Moving rows out of ScoreTable lets new rows fill the table while the old ones slide
          // 1000 units and are destroyed when the 1 s tween ends.
          t.SetParent(transform);
          t.DOLocalMoveX(tdir * 1000, 1).OnComplete(() => {Destroy(child.gameObject);});
        }
      }
    }
  }

  void GetPage(int page)
  {
    currentPage = page;
    // Both buttons stay disabled until a reply arrives; on failure they stay disabled and their
    // container is hidden.
    PrevButton.interactable = NextButton.interactable = false;
    ServerConnection.GetRankings(page, rows, (resp) => {
      if(resp.Success) {
        NoConnection.SetActive(false);
        Buttons.SetActive(true);
        ShowPage(resp.Result.rankings);
        PrevButton.interactable = page > 0;
        // The last page index is one less than the page count.
        NextButton.interactable = page < resp.Result.pages - 1;
      }
      else {
        DeleteTable();
        NoConnection.SetActive(true);
        Buttons.SetActive(false);
        Debug.LogWarningFormat("Error getting rankings: {0}", resp.Error);
      }
    });
  }

  public void NextPage()
  {
    TransitionTable(-1);
    GetPage(currentPage + 1);
  }

  public void PrevPage()
  {
    TransitionTable(1);
    GetPage(currentPage - 1);
  }

  public void ReloadPage()
  {
    DeleteTable();
    GetPage(currentPage);
  }

  public void Open() 
  {
    if(ModalManager.IsModal()) return;

    // Screens narrower than 3:4 get 20 rows per page, others get 15.
    rows = Camera.main.aspect < 0.75f ? 20 : 15;
    DeleteTable();
    GetPage(0);
    ModalManager.ShowModal(gameObject);
  }
}
