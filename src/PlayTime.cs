/*
 * Records when the player first played and reports whether 24 hours have passed since then.
 */
using System;
using UnityEngine;

public class PlayTime : MonoBehaviour
{
    DateTime gameStartedDateTime;

    void Start()
    {
        if (!PlayerPrefs.HasKey("GameStartedDateTime"))
        {
            // The start time is written only if no start has been stored yet, and it is delayed 6
            // s.
            Invoke("OnUserStartsToPlayFirstTime", 6f);
        }
    }

    private void OnUserStartsToPlayFirstTime()
    {
        gameStartedDateTime = DateTime.Now;
        PlayerPrefs.SetString("GameStartedDateTime", gameStartedDateTime.ToBinary().ToString());
    }

    /// <summary>
    /// Expects the "GameStartedDateTime" key to exist, because Convert.ToInt64 cannot parse an
    /// empty string. The result is true only after strictly more than 24 hours.
    /// </summary>
    public bool First24HoursOver()
    {
        var startedTime = Convert.ToInt64(PlayerPrefs.GetString("GameStartedDateTime"));
        gameStartedDateTime = DateTime.FromBinary(startedTime);

        return (DateTime.Now - gameStartedDateTime).TotalHours > 24;
    }
}
