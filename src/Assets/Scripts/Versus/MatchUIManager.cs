/*
 * Plays the in-match announcements as coroutines: a round number, then a fight call, and at match
 * end a winner banner. Each announcement shows exactly one of its three panels and plays the
 * mask's Opening animation. MatchBegin and MatchEnd chain these with serialized delays, so a
 * caller that yields on them waits for the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchUIManager : Singleton<MatchUIManager>
{
    [SerializeField] Animation UIMaskAnimation;

    [SerializeField] GameObject roundCount;
    [SerializeField] Text roundCountText;

    [SerializeField] GameObject fightAnnoucement;

    [SerializeField] GameObject playerWinAnnouncement;
    [SerializeField] Text playerWinAnnouncementText;

    [SerializeField] float startDelay;
    [SerializeField] float waitToFightDelay;
    [SerializeField] float waitToRestartDelay;

    public MatchUIManager() { }
    /// <summary>
    /// Rounds are counted from zero, so 0 shows "ROUND 1".
    /// </summary>
    public void SetRoundCount(int i) { roundCountText.text = "ROUND " + (i + 1); }
    /// <summary>
    /// Players are counted from zero, so 0 shows "PLAYER 1 WINS !".
    /// </summary>
    public void SetPlayerWin(int i) { playerWinAnnouncementText.text = "PLAYER " + (i + 1) + " WINS !"; }

    public IEnumerator MatchBegin()
    {
        // The sequence is: wait startDelay, show the round, wait waitToFightDelay, then show the
        // fight call.
        yield return new WaitForSeconds(startDelay);
        yield return ShowRoundCount();
        yield return new WaitForSeconds(waitToFightDelay);
        yield return ShowFightAnnouncement();
    }

    public IEnumerator MatchEnd()
    {
        yield return ShowPlayerWin();
        // The pause after the winner banner ends the coroutine, so a caller that yields on it
        // restarts only afterwards.
        yield return new WaitForSeconds(waitToRestartDelay);
    }

    IEnumerator ShowRoundCount()
    {
        roundCount.SetActive(true);
        fightAnnoucement.SetActive(false);
        playerWinAnnouncement.SetActive(false);

        yield return StartCoroutine(Animate());
    }

    IEnumerator ShowFightAnnouncement()
    {
        roundCount.SetActive(false);
        fightAnnoucement.SetActive(true);
        playerWinAnnouncement.SetActive(false);

        yield return StartCoroutine(Animate());
    }

    IEnumerator ShowPlayerWin()
    {
        roundCount.SetActive(false);
        fightAnnoucement.SetActive(false);
        playerWinAnnouncement.SetActive(true);

        yield return StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        UIMaskAnimation.Play("Opening");
        // The wait uses the length of the Animation's default clip, which is not necessarily the
        // Opening clip played above.
        yield return new WaitForSeconds(UIMaskAnimation.clip.averageDuration);
    }


}
