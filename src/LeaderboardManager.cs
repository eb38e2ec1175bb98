/*
 * Shows the signed-in player's rank and score plus a ten-row table from the SCORES leaderboard,
 * and copies every label's text into string fields on GameSparksManager so a later instance can
 * restore them in Start. UpdatePlayerHighScore starts a polling coroutine that requests the
 * player's own entry, fills the rank and score labels and then calls UpdateLeaderboard.
 * UpdateLeaderboard picks a layout from playerCurrentRank. A rank of 10 or better fills all ten
 * rows from the top of the board. A worse rank fills rows 1–5 with the top five and rows 6–10 with
 * entries around the player. Every server reply arrives in a callback, so labels and the cached
 * copy change only when those replies come in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System.Collections;
using Random = UnityEngine.Random;

public class LeaderboardManager : MonoBehaviour{

    /// <summary>
    /// Label for the player's own rank. The poll callback checks that it exists before reading the
    /// rank, so without it the table is requested only after polling ends.
    /// </summary>
    public Text playerRank;             
    /// <summary>
    /// Label for the player's best score; filling it is the only thing that sets highScoreUpdated
    /// and ends polling.
    /// </summary>
    public Text playerScore;          
    /// <summary>
    /// Rows 1 to 10 each have a rank, name and score label; GameSparksManager has fields with the
    /// same names, and the load and save methods copy them one to one.
    /// </summary>
    public Text line1Rank;               
    public Text line1Name;              
    public Text line1Score;              
    public Text line2Rank;
    public Text line2Name;
    public Text line2Score;
    public Text line3Rank;
    public Text line3Name;
    public Text line3Score;
    public Text line4Rank;
    public Text line4Name;
    public Text line4Score;
    public Text line5Rank;
    public Text line5Name;
    public Text line5Score;
    public Text line6Rank;
    public Text line6Name;
    public Text line6Score;
    public Text line7Rank;
    public Text line7Name;
    public Text line7Score;
    public Text line8Rank;
    public Text line8Name;
    public Text line8Score;
    public Text line9Rank;
    public Text line9Name;
    public Text line9Score;
    public Text line10Rank;
    public Text line10Name;
    public Text line10Score;
    /// <summary>
    /// Set by UpdateLeaderboard and cleared at the start of each polling run, so the run can tell
    /// whether the table was already requested while it polled.
    /// </summary>
    bool leaderboardUpdated;
    /// <summary>
    /// Rank from the last successful poll, which UpdateLeaderboard uses to pick a layout; it starts
    /// at 1, so before any reply the full top-ten layout is used.
    /// </summary>
    int playerCurrentRank = 1;

    private void Start()
    {
        // Cached rows are restored only when the game is in MENU. In other states the labels keep
        // whatever they held until a fresh request fills them.
        if(GameManager.instance.gameState == GameManager.GameState.MENU)
        {
            LoadPlayerDataFromManager();
            LoadLeaderboardDataFromManager();
        } 
    }

    /// <summary>
    /// Copies the cached rank and score strings into the two labels and does nothing when no
    /// GameSparksManager exists. Any exception, for example from an unassigned label, is caught and
    /// dropped, and the assignment after the failing one is skipped.
    /// </summary>
    void LoadPlayerDataFromManager()
    {
        if(GameSparksManager.instance != null)
        {
            GameSparksManager manager = GameSparksManager.instance;

            try
            {
                 playerRank.text = manager.playerRank;
                 playerScore.text = manager.playerScore;
            }
            catch(Exception)
            {
                
            }
        }
    }

    /// <summary>
    /// Stores the labels' current text in the manager; it runs after each successful poll, so a
    /// reloaded scene can show the last rank and score.
    /// </summary>
    void SavePlayerDataToManager()
    {
        if(GameSparksManager.instance != null)
        {
            GameSparksManager manager = GameSparksManager.instance;

            try
            {
                 manager.playerRank = playerRank.text;
                 manager.playerScore = playerScore.text;
            }
            catch(Exception)
            {
                
            }
        }
    }

    /// <summary>
    /// Restores all thirty row labels from the manager's cache, starting with row 1. One try block
    /// covers every assignment, so an exception on any label leaves that label and all later rows
    /// with their previous text.
    /// </summary>
    void LoadLeaderboardDataFromManager()
    {
        if(GameSparksManager.instance != null)
        {
            GameSparksManager manager = GameSparksManager.instance;

            try
            {
                 line1Rank.text = manager.line1Rank;
                 line1Name.text = manager.line1Name;
                 line1Score.text = manager.line1Score;
                 line2Rank.text = manager.line2Rank;
                 line2Name.text = manager.line2Name;
                 line2Score.text = manager.line2Score;
                 line3Rank.text = manager.line3Rank;
                 line3Name.text = manager.line3Name;
                 line3Score.text = manager.line3Score;
                 line4Rank.text = manager.line4Rank;
                 line4Name.text = manager.line4Name;
                 line4Score.text = manager.line4Score;
                 line5Rank.text = manager.line5Rank;
                 line5Name.text = manager.line5Name;
                 line5Score.text = manager.line5Score;
                 line6Rank.text = manager.line6Rank;
                 line6Name.text = manager.line6Name;
                 line6Score.text = manager.line6Score;
                 line7Rank.text = manager.line7Rank;
                 line7Name.text = manager.line7Name;
                 line7Score.text = manager.line7Score;
                 line8Rank.text = manager.line8Rank;
                 line8Name.text = manager.line8Name;
                 line8Score.text = manager.line8Score;
                 line9Rank.text = manager.line9Rank;
                 line9Name.text = manager.line9Name;
                 line9Score.text = manager.line9Score;
                 line10Rank.text = manager.line10Rank;
                 line10Name.text = manager.line10Name;
                 line10Score.text = manager.line10Score;
            }
            catch(Exception)
            {
                
            }
        }
    }

    /// <summary>
    /// Stores all thirty row labels' text in the manager exactly as shown, including blanks or
    /// placeholder text, so the cache only matches real entries when it runs after a reply has
    /// filled the rows.
    /// </summary>
    void SaveLeaderboardToManager()
    {
        if(GameSparksManager.instance != null)
        {
            GameSparksManager manager = GameSparksManager.instance;

            try
            {
                 manager.line1Rank = line1Rank.text;
                 manager.line1Name = line1Name.text;
                 manager.line1Score = line1Score.text;
                 manager.line2Rank = line2Rank.text;
                 manager.line2Name = line2Name.text;
                 manager.line2Score = line2Score.text;
                 manager.line3Rank = line3Rank.text;
                 manager.line3Name = line3Name.text;
                 manager.line3Score = line3Score.text;
                 manager.line4Rank = line4Rank.text;
                 manager.line4Name = line4Name.text;
                 manager.line4Score = line4Score.text;
                 manager.line5Rank = line5Rank.text;
                 manager.line5Name = line5Name.text;
                 manager.line5Score = line5Score.text;
                 manager.line6Rank = line6Rank.text;
                 manager.line6Name = line6Name.text;
                 manager.line6Score = line6Score.text;
                 manager.line7Rank = line7Rank.text;
                 manager.line7Name = line7Name.text;
                 manager.line7Score = line7Score.text;
                 manager.line8Rank = line8Rank.text;
                 manager.line8Name = line8Name.text;
                 manager.line8Score = line8Score.text;
                 manager.line9Rank = line9Rank.text;
                 manager.line9Name = line9Name.text;
                 manager.line9Score = line9Score.text;
                 manager.line10Rank = line10Rank.text;
                 manager.line10Name = line10Name.text;
                 manager.line10Score = line10Score.text;
            }
            catch(Exception)
            {
                
            }
        }
    }

    /// <summary>
    /// Each call starts another polling coroutine, and runs started earlier keep going alongside
    /// it, sharing leaderboardUpdated and playerCurrentRank.
    /// </summary>
    public void UpdatePlayerHighScore()
    {
        StartCoroutine(UpdatingPlayerHighScore());
    }

    IEnumerator UpdatingPlayerHighScore()
    {
        // Local to this run and captured by the response callback, which is the only place that
        // sets it.
        bool highScoreUpdated = false;
        leaderboardUpdated = false;
        // Seconds to wait between polls. The score-submit callback may lower it to 0.5 or set it
        // back to 3, and the change applies to whichever wait starts after that reply arrives.
        float waitTime = 3f;
        // Polls until a score arrives, but only for signed-in players while in MENU or GAMEOVER.
        // highScoreUpdated and waitTime are set inside the response callback, so each pass sends a
        // request and then waits before checking them again.
        while ((GameManager.instance.gameState == GameManager.GameState.MENU || GameManager.instance.gameState == GameManager.GameState.GAMEOVER) 
            && !GameSparksManager.instance.anonymous && !highScoreUpdated)
        {
            var leaderBoards = new List<string> ();
            leaderBoards.Clear(); 
            leaderBoards.Add("SCORES"); 

             // The request is sent without waiting for its reply. If the reply takes longer than
             // waitTime, the loop can send a second request before the first is answered.
             new GetLeaderboardEntriesRequest().SetLeaderboards(leaderBoards).Send( ( response ) =>  
                { 
                    if ( !response.HasErrors ) 
                    {
                        try
                        {
                            // Unity's object test is false for an unassigned or destroyed label.
                            // With the label present, a reply holding rank 3 shows "3", sets
                            // playerCurrentRank to 3 and requests the top-ten layout.
                            if(playerRank) 
                            {
                                playerRank.text = ((int)response.BaseData.GetGSData("SCORES").GetNumber("rank")).ToString();
                                playerCurrentRank = (int)response.BaseData.GetGSData("SCORES").GetNumber("rank");
                                UpdateLeaderboard();
                            }
                            // Without playerScore the loop never ends this way; it keeps polling
                            // until the game state leaves MENU and GAMEOVER or the player becomes
                            // anonymous.
                            if(playerScore) 
                            {
                                playerScore.text = ((int)response.BaseData.GetGSData("SCORES").GetNumber("SCORE")).ToString();
                                highScoreUpdated = true;
                            }

                             SavePlayerDataToManager();
                        }
                        catch(Exception)
                        {
                            // Reached when reading the reply's SCORES entry or writing a label
                            // throws. For a signed-in player, a SUBMIT_SCORE event with score 0 is
                            // posted. If that succeeds, the next wait is 0.5 s instead of 3 s, so
                            // the following poll comes sooner.
                            if(!GameSparksManager.instance.anonymous)
                            {
                                new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SUBMIT_SCORE")
                                .SetEventAttribute("SCORE", 0)
                                .Send((eventResponse) => {
                                    if (!eventResponse.HasErrors) {
                                        waitTime = 0.5f;
                                    } else {
                                        waitTime = 3f;
                                        Debug.LogError("Error posting score 0... \n "+eventResponse.Errors.JSON.ToString());
                                    }
                                });
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Error retrieving score data... \n "+response.Errors.JSON.ToString());
                    }
                });
            // waitTime is read here, so a callback that changes it after this point affects only
            // the next wait.
            yield return new WaitForSeconds(waitTime);
        }

        // True when polling ended without UpdateLeaderboard having been called. This happens, for
        // instance, when the loop never started because the player is anonymous or the state was
        // neither MENU nor GAMEOVER; playerCurrentRank then still holds its earlier value.
        if(!leaderboardUpdated)
        {
            UpdateLeaderboard();
        }
    }

    /// <summary>
    /// Requests table rows and writes them into the labels. Rows are cleared only inside each
    /// success callback, so after a failed request the labels keep their previous text. The flag is
    /// set before any request, so the polling coroutine will not call this again once its loop
    /// ends.
    /// </summary>
    void UpdateLeaderboard()
    {
        leaderboardUpdated = true;
        // Ranks 1 through 10 use a single top-ten request, and rank 11 or worse uses the split
        // layout below; for example, rank 10 takes this branch and rank 11 the else branch.
        if(playerCurrentRank <= 10) {
            new GameSparks.Api.Requests.LeaderboardDataRequest()
                .SetLeaderboardShortCode("SCORES")
                .SetEntryCount(10)
                .Send((response) => {
                    if (!response.HasErrors) {
                        // Both halves are cleared because this reply fills all ten rows. Any row
                        // with no matching entry stays blank, except row 1, which keeps the
                        // placeholder from ClearLeaderboardTop.
                        ClearLeaderboardTop();
                        ClearLeaderboardBottom();
                        foreach (var entry in response.Data) 
                        {
                            // The row is chosen by the entry's rank, not its position in the
                            // reply. Ranks outside 1–10 match no case and are skipped, and when
                            // two entries share a rank the later one is shown.
                            int rank = (int) entry.Rank;
                            string userName = entry.UserName;
                            // The score shown is the string form of the SCORE value in the entry's
                            // JSON data.
                            string score = entry.JSONData["SCORE"].ToString();
                            switch(rank) {
                            case 1:
                                line1Rank.text = rank.ToString();
                                line1Name.text = userName;
                                line1Score.text = score;
                                break;
                            case 2:
                                line2Rank.text = rank.ToString();
                                line2Name.text = userName;
                                line2Score.text = score;
                                break;
                            case 3:
                                line3Rank.text = rank.ToString();
                                line3Name.text = userName;
                                line3Score.text = score;
                                break;
                            case 4:
                                line4Rank.text = rank.ToString();
                                line4Name.text = userName;
                                line4Score.text = score;
                                break;
                            case 5:
                                line5Rank.text = rank.ToString();
                                line5Name.text = userName;
                                line5Score.text = score;
                                break;
                            case 6:
                                line6Rank.text = rank.ToString();
                                line6Name.text = userName;
                                line6Score.text = score;
                                break;
                            case 7:
                                line7Rank.text = rank.ToString();
                                line7Name.text = userName;
                                line7Score.text = score;
                                break;
                            case 8:
                                line8Rank.text = rank.ToString();
                                line8Name.text = userName;
                                line8Score.text = score;
                                break;
                            case 9:
                                line9Rank.text = rank.ToString();
                                line9Name.text = userName;
                                line9Score.text = score;
                                break;
                            case 10:
                                line10Rank.text = rank.ToString();
                                line10Name.text = userName;
                                line10Score.text = score;
                                break;
                            }
                        }
                        SaveLeaderboardToManager();
                    }
                    else {
                        Debug.LogError("Error retrieving leaderboard data... \n "+response.Errors.JSON.ToString());
                    }
                });
        } else {
            // The top five go into rows 1–5 by rank. This reply clears only rows 1–5, so it cannot
            // blank rows already filled by the around-player reply, whichever of the two arrives
            // first.
            new GameSparks.Api.Requests.LeaderboardDataRequest()
                .SetLeaderboardShortCode("SCORES")
                .SetEntryCount(5)
                .Send((response) => {
                    if (!response.HasErrors) {
                        ClearLeaderboardTop();
                        foreach (var entry in response.Data) 
                        {
                            int rank = (int) entry.Rank;
                            string userName = entry.UserName;
                            string score = entry.JSONData["SCORE"].ToString();
                            switch(rank) {
                            case 1:
                                line1Rank.text = rank.ToString();
                                line1Name.text = userName;
                                line1Score.text = score;
                                break;
                            case 2:
                                line2Rank.text = rank.ToString();
                                line2Name.text = userName;
                                line2Score.text = score;
                                break;
                            case 3:
                                line3Rank.text = rank.ToString();
                                line3Name.text = userName;
                                line3Score.text = score;
                                break;
                            case 4:
                                line4Rank.text = rank.ToString();
                                line4Name.text = userName;
                                line4Score.text = score;
                                break;
                            case 5:
                                line5Rank.text = rank.ToString();
                                line5Name.text = userName;
                                line5Score.text = score;
                                break;
                            }
                        }
                        SaveLeaderboardToManager();
                    }
                    else {
                        Debug.LogError("Error retrieving leaderboard data... \n "+response.Errors.JSON.ToString());
                    }
                });
            // Entries around the player go into rows 6–10 in reply order, whatever their rank.
            // count starts at 6 and rises by one per entry, so a sixth or later entry reaches 11,
            // matches no case and is dropped. For example, a reply holding ranks 40 to 44 fills
            // rows 6 to 10 with 40, 41, 42, 43 and 44.
            new GameSparks.Api.Requests.AroundMeLeaderboardRequest()
                .SetEntryCount(4)
                .SetLeaderboardShortCode("SCORES")
                .Send((response) => {
                    if (!response.HasErrors) {
                        ClearLeaderboardBottom();
                        int count = 6;
                        foreach (var entry in response.Data) 
                        {
                            int rank = (int) entry.Rank;
                            string userName = entry.UserName;
                            string score = entry.JSONData["SCORE"].ToString();
                            switch(count) {
                            case 6:
                                line6Rank.text = rank.ToString();
                                line6Name.text = userName;
                                line6Score.text = score;
                                break;
                            case 7:
                                line7Rank.text = rank.ToString();
                                line7Name.text = userName;
                                line7Score.text = score;
                                break;
                            case 8:
                                line8Rank.text = rank.ToString();
                                line8Name.text = userName;
                                line8Score.text = score;
                                break;
                            case 9:
                                line9Rank.text = rank.ToString();
                                line9Name.text = userName;
                                line9Score.text = score;
                                break;
                            case 10:
                                line10Rank.text = rank.ToString();
                                line10Name.text = userName;
                                line10Score.text = score;
                                break;
                            }
                            count++;
                        }
                        // Each of the two replies saves all thirty labels, so whichever arrives
                        // last stores both halves as they stand at that moment.
                        SaveLeaderboardToManager();
                    }
                    else {
                        Debug.LogError("Error retrieving around player leaderboard data... \n "+response.Errors.JSON.ToString());
                    }
                });
        }

        // This runs when the requests are sent, not when they answer; each reply saves its rows
        // again once they are filled.
        SaveLeaderboardToManager();
    }

    /// <summary>
    /// Resets rows 1–5 before top entries are written. Row 1 shows rank 1, "updating..." and score
    /// 0 until an entry with rank 1 replaces it, and rows 2–5 go blank. Unlike the load and save
    /// methods, this logs an exception instead of dropping it, though later rows are still skipped.
    /// </summary>
    void ClearLeaderboardTop()
    {
        try
        {
            line1Rank.text = "1";
            line1Name.text = "updating...";
            line1Score.text = "0";
            line2Rank.text = string.Empty;
            line2Name.text = string.Empty;
            line2Score.text = string.Empty;
            line3Rank.text = string.Empty;
            line3Name.text = string.Empty;
            line3Score.text = string.Empty;
            line4Rank.text = string.Empty;
            line4Name.text = string.Empty;
            line4Score.text = string.Empty;
            line5Rank.text = string.Empty;
            line5Name.text = string.Empty;
            line5Score.text = string.Empty;
        }
        catch(Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Blanks rows 6–10; if an unassigned label throws, the exception is logged and the rest of
    /// this half keeps its old text.
    /// </summary>
    void ClearLeaderboardBottom()
    {
        try
        {
            line6Rank.text = string.Empty;
            line6Name.text = string.Empty;
            line6Score.text = string.Empty;
            line7Rank.text = string.Empty;
            line7Name.text = string.Empty;
            line7Score.text = string.Empty;
            line8Rank.text = string.Empty;
            line8Name.text = string.Empty;
            line8Score.text = string.Empty;
            line9Rank.text = string.Empty;
            line9Name.text = string.Empty;
            line9Score.text = string.Empty;
            line10Rank.text = string.Empty;
            line10Name.text = string.Empty;
            line10Score.text = string.Empty;
        }
        catch(Exception e)
        {
            Debug.LogException(e);
        }
    }
}
